using UnityEngine;

namespace Start
{
	/// <summary>The garage's parts of the MainMenu scene that its panels share.</summary>
	public partial class MainMenuScene
	{
		/// <summary>
		/// The garage camera (the main camera while the garage shows) with CameraMovement and its
		/// views: the start view in front of the slider's centre and one view a class, each looking
		/// at the centre.
		/// </summary>
		CameraMovement GarageViews(GameObject tankCamera)
		{
			tankCamera.tag = "MainCamera";
			CameraMovement view = tankCamera.AddComponent<CameraMovement>();
			view.panelManager = panelManager;
			view.startTrans = GarageView("StartView", 0, 1.5f, -8);
			view.lightTrans = GarageView("LightView", -4, 1.5f, -7);
			view.mediumTrans = GarageView("MediumView", 0, 3, -6);
			view.heavyTrans = GarageView("HeavyView", 4, 1.5f, -7);
			tankCamera.transform.position = view.startTrans.position;
			return view;
		}

		Transform GarageView(string name, float x, float y, float z)
		{
			Transform t = Ui.Obj(name, garageWorld.transform).transform;
			t.position = new Vector3(x, y, z);
			t.LookAt(Vector3.zero);
			return t;
		}

		/// <summary>A TankPanel on a garage panel: while it shows, the slider stands and the tank camera draws on top.</summary>
		TankPanel GaragePanel(GameObject panel, TankManager tm)
		{
			TankPanel tankPanel = panel.AddComponent<TankPanel>();
			tankPanel.tm = tm;
			tankPanel.track = tm.track;
			tankPanel.UICamera = tm.UICamera;
			tankPanel.TankCamera = tm.TankCamera;
			return tankPanel;
		}

		/// <summary>A +/- button of the upgrade screen: its UpgradeAttribute tells TankManager.UpgradeTank the stat and the direction.</summary>
		static void UpgradeButton(UIButton button, TankManager tm, UpgradeSkills skill, bool up)
		{
			UpgradeAttribute attribute = button.gameObject.AddComponent<UpgradeAttribute>();
			attribute.skill = skill;
			attribute.up = up;
			Ui.OnClick(button, tm, "UpgradeTank");
		}
	}
}
