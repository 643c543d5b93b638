// Stands in for PUN 1.x's Photon.MonoBehaviour and PhotonView, and for the engine's [RPC] attribute that
// PUN 1.x marks its remote procedures with. A view's id is ownerId * 1000 + subId as in PUN; a view
// registers itself with PhotonNetwork when it awakes or gets an id, and RPCs reach the [RPC] methods
// of its GameObject for the targets that are in this process (the local player).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute
	{
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView
		{
			get { return PhotonView.Get(this); }
		}
	}
}

public class PhotonView : Photon.MonoBehaviour
{
	public int ownerId;
	public int subId;
	public int group;
	public int instantiationId;
	public Component observed;
	public ViewSynchronization synchronization;
	internal object[] instantiationDataField;
	bool didAwake;

	static readonly Dictionary<string, MethodInfo[]> rpcMethods = new Dictionary<string, MethodInfo[]>();

	public int viewID
	{
		get { return ownerId * PhotonNetwork.MAX_VIEW_IDS + subId; }
		set
		{
			if (didAwake)
			{
				PhotonNetwork.UnregisterView(this);
			}
			ownerId = value / PhotonNetwork.MAX_VIEW_IDS;
			subId = value % PhotonNetwork.MAX_VIEW_IDS;
			if (didAwake)
			{
				PhotonNetwork.RegisterView(this);
			}
		}
	}

	public bool isSceneView
	{
		get { return ownerId == 0; }
	}

	public PhotonPlayer owner
	{
		get { return PhotonPlayer.Find(ownerId); }
	}

	public bool isMine
	{
		get { return ownerId == PhotonNetwork.player.ID || (isSceneView && PhotonNetwork.isMasterClient); }
	}

	public object[] instantiationData
	{
		get { return instantiationDataField; }
		set { instantiationDataField = value; }
	}

	internal void SetIdentity(int id, int instantiation, int viewGroup, object[] data)
	{
		ownerId = id / PhotonNetwork.MAX_VIEW_IDS;
		subId = id % PhotonNetwork.MAX_VIEW_IDS;
		instantiationId = instantiation;
		group = viewGroup;
		instantiationDataField = data;
	}

	void Awake()
	{
		didAwake = true;
		PhotonNetwork.RegisterView(this);
	}

	void OnDestroy()
	{
		PhotonNetwork.UnregisterView(this);
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, target, parameters);
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, targetPlayer, parameters);
	}

	public static PhotonView Get(Component component)
	{
		return component.GetComponent<PhotonView>();
	}

	public static PhotonView Get(GameObject gameObj)
	{
		return gameObj.GetComponent<PhotonView>();
	}

	public static PhotonView Find(int viewID)
	{
		return PhotonNetwork.GetView(viewID);
	}

	/// <summary>The methods of that name marked [RPC] that a component of this type has, public or not.</summary>
	internal static MethodInfo[] RpcMethods(Type type, string name)
	{
		string key = type.FullName + "::" + name;
		MethodInfo[] found;
		if (!rpcMethods.TryGetValue(key, out found))
		{
			found = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.Where(m => m.Name == name && m.IsDefined(typeof(UnityEngine.RPC), true)).ToArray();
			rpcMethods[key] = found;
		}
		return found;
	}

	public override string ToString()
	{
		return string.Format("View ({0}) on {1} {2}", viewID, gameObject != null ? gameObject.name : "GO==null", isSceneView ? "(scene)" : string.Empty);
	}
}
