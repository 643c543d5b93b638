using UnityEngine;

namespace Start
{
	/// <summary>
	/// The online parts: the prefabs the match instantiates over Photon (LobbyPlayer, the scene
	/// spawns spawn2 and DeathMatchSpawn2 the master client puts in place of the map's), the Photon
	/// region toggles of the settings panel, the room chat of the match HUD, and the scene "Online"
	/// (ServerHandler with PhotonStats: connect, join or create a room, load level "1").
	/// </summary>
	public static class OnlineScene
	{
		/// <summary>The room chat's scene view id (Game's own view takes 999 at its Awake).</summary>
		const int ChatViewId = 998;

		public static void RegisterAll()
		{
			Engine.RegisterScene("Online", Build);
			Engine.RegisterPrefab("LobbyPlayer", LobbyPlayerPrefab);
			Engine.RegisterPrefab("spawn2", () => SpawnPrefab("spawn2", "spawn"));
			Engine.RegisterPrefab("DeathMatchSpawn2", () => SpawnPrefab("DeathMatchSpawn2", "DeathMatchSpawn"));
		}

		static void Build()
		{
			Prefabs.AccountObject();
			Ui.Obj("ServerHandler", null).AddComponent<ServerHandler>();
			Ui.Obj("PhotonStats", null).AddComponent<PhotonStats>();
		}

		/// <summary>Each player's lobby object: its view streams the LobbyPlayer.</summary>
		static GameObject LobbyPlayerPrefab()
		{
			GameObject go = new GameObject("LobbyPlayer");
			Observe(go.AddComponent<PhotonView>(), go.AddComponent<LobbyPlayer>());
			return go;
		}

		/// <summary>A spawn point owned by the room; its editor mesh is removed by Game.</summary>
		static GameObject SpawnPrefab(string name, string tag)
		{
			GameObject go = new GameObject(name);
			go.tag = tag;
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			Observe(go.AddComponent<PhotonView>(), go.AddComponent<Spawn>());
			return go;
		}

		public static void Observe(PhotonView view, Component observed)
		{
			view.observed = observed;
			view.synchronization = ViewSynchronization.ReliableDeltaCompressed;
		}

		/// <summary>
		/// The room chat in the HUD's chat window: the typing box is the input with Chat and its
		/// scene view, its submit calls Chat.OnSubmit; the lines show in the window's text list.
		/// </summary>
		public static void RoomChat(ChatWindowHandler window)
		{
			GameObject typing = window.typingAreaBox.gameObject;
			UIInput input = typing.AddComponent<UIInput>();
			input.label = Ui.Label(typing.transform, "Label", 0, 0, "=");
			typing.AddComponent<PhotonView>().viewID = ChatViewId;
			Chat chat = typing.AddComponent<Chat>();
			input.onSubmit.Add(new EventDelegate(chat, "OnSubmit"));
			UITextList list = window.clippingPanel.gameObject.AddComponent<UITextList>();
			list.textLabel = Ui.Label(window.clippingPanel.transform, "Lines", 0, 40, "=");
			chat.textList = list;
		}
	}

	public partial class MainMenuScene
	{
		/// <summary>The region row under the settings tabs: radio toggles whose click selects the region.</summary>
		void BuildRegionSelection(Transform settings)
		{
			GameObject go = Ui.Obj("Region", settings, 0, -250);
			SelectPhotonRegion region = go.AddComponent<SelectPhotonRegion>();
			Ui.Label(go.transform, "Title", -300, 0, "Region");
			region.toggleEU = RegionToggle(go.transform, "EU", -100, region, "SetRegionEU");
			region.toggleUS = RegionToggle(go.transform, "US", 50, region, "SetRegionUS");
			region.toggleASIA = RegionToggle(go.transform, "Asia", 200, region, "SetRegionASIA");
		}

		static UIToggle RegionToggle(Transform parent, string name, float x, SelectPhotonRegion region, string method)
		{
			UIToggle toggle = Ui.Toggle(parent, name, x, 0, "=" + name, null, null, 9);
			Ui.OnClick(toggle.gameObject.AddComponent<UIButton>(), region, method);
			return toggle;
		}
	}
}
