// Stands in for NGUI's UIRoot: the top of a UI hierarchy. It scales itself to 2 / activeHeight,
// so the whole UI is 2 units tall and an orthographic UI camera of size 1 under it shows it
// across the screen; one UI unit is one pixel times pixelSizeAdjustment.
using UnityEngine;
using System.Collections.Generic;

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
	public bool adjustByDPI = false;
	public bool shrinkPortraitUI = false;

	/// <summary>The height of the screen in UI units.</summary>
	public int activeHeight
	{
		get
		{
			if (scalingStyle == Scaling.FixedSize || (scalingStyle == Scaling.FixedSizeOnMobiles && Application.isMobilePlatform))
				return manualHeight;
			int height = Mathf.Max(2, Screen.height);
			if (height < minimumHeight) return minimumHeight;
			if (height > maximumHeight) return maximumHeight;
			return height;
		}
	}

	/// <summary>UI units per screen pixel.</summary>
	public float pixelSizeAdjustment { get { return GetPixelSizeAdjustment(Screen.height); } }

	public float GetPixelSizeAdjustment (int height)
	{
		height = Mathf.Max(2, height);
		if (scalingStyle == Scaling.FixedSize || (scalingStyle == Scaling.FixedSizeOnMobiles && Application.isMobilePlatform))
			return (float)manualHeight / height;
		if (height < minimumHeight) return (float)minimumHeight / height;
		if (height > maximumHeight) return (float)maximumHeight / height;
		return 1f;
	}

	public static float GetPixelSizeAdjustment (GameObject go)
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(go);
		return (root != null) ? root.pixelSizeAdjustment : 1f;
	}

	public static void Broadcast (string funcName)
	{
		foreach (UIRoot root in list.ToArray())
			if (root != null) root.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
	}

	public static void Broadcast (string funcName, object param)
	{
		foreach (UIRoot root in list.ToArray())
			if (root != null) root.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
	}

	protected virtual void Awake () { UpdateScale(); }
	protected virtual void OnEnable () { if (!list.Contains(this)) list.Add(this); }
	protected virtual void OnDisable () { list.Remove(this); }
	protected virtual void Start () { UpdateScale(); }
	void Update () { UpdateScale(); }

	public void UpdateScale ()
	{
		float calcActiveHeight = activeHeight;
		if (calcActiveHeight > 0f)
		{
			float size = 2f / calcActiveHeight;
			Vector3 ls = transform.localScale;
			if (!(Mathf.Abs(ls.x - size) <= float.Epsilon) || !(Mathf.Abs(ls.y - size) <= float.Epsilon) || !(Mathf.Abs(ls.z - size) <= float.Epsilon))
				transform.localScale = new Vector3(size, size, size);
		}
	}
}
