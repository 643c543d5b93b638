using System.Collections.Generic;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// Prefabs the game asks for by name (Resources.Load, PhotonNetwork.Instantiate) and the objects
	/// the scenes share, built from the game's classes.
	/// </summary>
	public static class Prefabs
	{
		/// <summary>The tanks of the single-player garage (TankManager.singleplayerTanks).</summary>
		public static readonly string[] SingleplayerTanks = { "T-70", "Panzer IV", "IS-1" };

		/// <summary>Every tank model the game loads by name (the catalogue's tanks), with its Tank class.</summary>
		public static readonly Dictionary<string, string> TankModels = new Dictionary<string, string>
		{
			{ "MKVI", "LightTank" }, { "T-70", "LightTank" }, { "M5_Stuart", "LightTank" }, { "Crusader", "LightTank" }, { "M24_Chaffee", "LightTank" },
			{ "M15_42", "MediumTank" }, { "M4_Sherman", "MediumTank3" }, { "Panzer IV", "MediumTank4" }, { "T-34", "MediumTank5" }, { "Panther", "MediumTank5" },
			{ "KV-1", "HeavyTank" }, { "Churchill", "HeavyTank" }, { "IS-1", "HeavyTank" }, { "Tiger", "HeavyTank" }, { "IS-2", "HeavyTank" },
		};

		/// <summary>Names of the clips the code plays: menu sounds, match music, engine sounds per class prefix.</summary>
		public static readonly string[] SoundClips =
		{
			"Menu_Confirm", "Menu_ItemBought", "Menu_ok01", "SuccesSound01",
			"Ran - Tank Battle One Loop", "Ran - Tank Battle Two Loop",
			"LT_EngStationary01", "LT_EngRunning01", "LT_EngDies01", "LT_EngRev01", "LT_EngRev02", "LT_EngRev03",
			"Medium_EngStationary01", "Medium_EngRunning01", "Medium_EngDies01", "Medium_EngRev01", "Medium_EngRev02", "Medium_EngRev03",
			"Heavy_EngStationary01", "Heavy_EngRunning01", "Heavy_EngDies01", "Heavy_EngRev01", "Heavy_EngRev02", "Heavy_EngRev03",
		};

		const int PopUpDepth = 100;

		public static void RegisterAll()
		{
			Engine.RegisterPrefab("SoundManager", SoundManagerPrefab);
			Engine.RegisterPrefab("ErrorPopUp", () => ErrorPopUpPrefab<ErrorScript>("ErrorPopUp", "Close"));
			// The modal one cannot be dismissed unless allowed; its button may open an address.
			Engine.RegisterPrefab("ModalErrorPopUp", () => ErrorPopUpPrefab<ModalErrorScript>("ModalErrorPopUp", "OnButton"));
			SocialScene.RegisterPrefabs();
			foreach (KeyValuePair<string, string> tank in TankModels)
			{
				string name = tank.Key, tankClass = tank.Value;
				Engine.RegisterPrefab(name, () => TankModel(name, tankClass));
			}
		}

		/// <summary>
		/// The Account object with its Server, kept across loads: the one already alive, or a new one
		/// pointed at the account server.
		/// </summary>
		public static Account AccountObject()
		{
			Account account = Object.FindObjectOfType<Account>();
			if (account != null)
				return account;
			GameObject go = new GameObject("Account");
			account = go.AddComponent<Account>();
			account.accountServerAddress = Scenes.ServerAddress;
			account.skins = new[] { MaterialNamed("Default"), MaterialNamed("Premium1"), MaterialNamed("Premium2") };
			account.blackSkin = MaterialNamed("Black");
			account.greySkin = MaterialNamed("Greyscale");
			go.AddComponent<Server>();
			Object.DontDestroyOnLoad(go);
			return account;
		}

		/// <summary>A blank material with the name the game tells it by.</summary>
		internal static Material MaterialNamed(string name)
		{
			Material m = new Material(Shader.Find("Diffuse"));
			m.name = name;
			return m;
		}

		static GameObject SoundManagerPrefab()
		{
			GameObject go = new GameObject("SoundManager");
			go.AddComponent<SoundManager>();
			SoundRepository repository = go.AddComponent<SoundRepository>();
			repository.soundEffectList = new List<AudioClip>();
			foreach (string clip in SoundClips)
				repository.soundEffectList.Add(AudioClip.Create(clip, 44100, 1, 44100, false, false));
			return go;
		}

		/// <summary>The pop-up Account.CreateErrorPopUp shows: a message and a button that calls method on its script.</summary>
		static GameObject ErrorPopUpPrefab<T>(string name, string method) where T : MonoBehaviour
		{
			GameObject go = new GameObject(name);
			go.layer = Ui.NotificationLayer;
			go.AddComponent<UIWidget>().depth = PopUpDepth;
			Ui.Depth = PopUpDepth;
			T error = go.AddComponent<T>();
			// Account writes the message into the first label.
			Ui.Label(go.transform, "Message", 0, 30, "=");
			Ui.Sprite(go.transform, "Background", 0, 0);
			Ui.Button(go.transform, "OkButton", 0, -90, "OK", error, method);
			Ui.Depth = 1;
			return go;
		}

		/// <summary>
		/// A tank model: the Tank of its class on the root and the parts the game finds by name (body
		/// with its collider, turret, cannon and their LODs, fire point, tracks with MoveTrack, shadow),
		/// with blank materials.
		/// </summary>
		static GameObject TankModel(string name, string tankClass)
		{
			GameObject go = new GameObject(name);
			go.AddComponent(tankClass);
			TankPart("body", go.transform).AddComponent<BoxCollider>().size = new Vector3(3, 1.5f, 5);
			Transform turret = TankPart("turret", go.transform, 0, 1).transform;
			Transform cannon = TankPart("cannon", turret, 0, 0, 1.5f).transform;
			Ui.Obj("Firepoint", cannon).transform.localPosition = new Vector3(0, 0, 2);
			foreach (string part in new[] { "turretLOD1", "turretLOD2", "cannonLOD1", "cannonLOD2", "TankShadow" })
				TankPart(part, go.transform);
			foreach (string part in new[] { "Lefttrack", "Righttrack", "LefttrackLOD", "RighttrackLOD" })
				TankPart(part, go.transform, part.StartsWith("Left") ? -1.2f : 1.2f).AddComponent<MoveTrack>();
			// In a match a living tank's parts are triggers that shells hit; the wreck makes body and turret solid.
			go.transform.Find("body").GetComponent<BoxCollider>().isTrigger = true;
			HitBox(turret, new Vector3(2, 0.8f, 2.5f));
			HitBox(cannon, new Vector3(0.4f, 0.4f, 2));
			// The tracks reach past the body at its sides, front and back.
			HitBox(go.transform.Find("Lefttrack"), new Vector3(0.8f, 1, 5.6f));
			HitBox(go.transform.Find("Righttrack"), new Vector3(0.8f, 1, 5.6f));
			return go;
		}

		static void HitBox(Transform part, Vector3 size)
		{
			BoxCollider box = part.gameObject.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = size;
		}

		static GameObject TankPart(string name, Transform parent, float x = 0, float y = 0, float z = 0)
		{
			GameObject part = Ui.Obj(name, parent);
			part.transform.localPosition = new Vector3(x, y, z);
			// Skins paint every part but the tracks and the shadow, which keep their own.
			part.AddComponent<MeshRenderer>().sharedMaterial = MaterialNamed(name.Contains("track") || name == "TankShadow" ? name : "Default");
			return part;
		}
	}
}
