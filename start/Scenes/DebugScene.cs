using UnityEngine;

namespace Start
{
	/// <summary>
	/// The Debug scene: the game's test screens for its developers (dotnet run --project start -- Debug).
	/// The store test and Photon readout draw with OnGUI; the event demo answers keys R, A and T; an NGUI
	/// button carries a ScreenACommands to ScreenAHandler.Open.
	/// </summary>
	public static class DebugScene
	{
		public static void Build()
		{
			Ui.Obj("IAPTest", null).AddComponent<IAPTest>();
			Ui.Obj("PhotonStats", null).AddComponent<PhotonStats>();
			// The handler registers its queries in Awake, before the listener queries in OnEnable.
			Ui.Obj("TestEventHandler", null).AddComponent<TestEventHandler>();
			Ui.Obj("TestListener", null).AddComponent<TestListener>();

			Transform root = Ui.Obj("UI Root", null).transform;
			root.gameObject.AddComponent<UIRoot>();
			Ui.Camera("Camera", root, -1);
			ScreenAHandler handler = Ui.Obj("ScreenAHandler", root).AddComponent<ScreenAHandler>();
			UIButton button = Ui.Button(root, "PageA1Button", 0, -200, "=Page A1", handler, "Open");
			button.gameObject.AddComponent<ScreenACommands>().command = ScreenACommand.openPageA1;
		}
	}
}
