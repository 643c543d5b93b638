using UnityEngine;

namespace Start
{
	public partial class MainMenuScene
	{
		/// <summary>
		/// The HUD layout editor the settings panel opens: EditingPanel with the fire, zoom, move and
		/// radar widgets (tag UIEdit, EditingAttributes limits as fractions of the screen) anchored to
		/// a full-screen widget, and its save and default buttons.
		/// </summary>
		void BuildEditPanel()
		{
			Transform panel = Ui.Obj("EditPanel", root, 0, 0, false).transform;
			panelManager.editPanel = panel.gameObject;
			EditingPanel editor = panel.gameObject.AddComponent<EditingPanel>();
			editor.settingsPanel = panelManager.settingsPanel.GetComponent<SettingsPanel>();
			editor.HUDCamera = uiCamera.GetComponent<Camera>();
			Ui.Label(panel, "Title", 0, 260, "EditControls");
			BackButton(panel);
			editor.saveButton = Ui.Button(panel, "SaveButton", -120, -300, "Save", editor, "SavePreset").gameObject;
			editor.defaultButton = Ui.Button(panel, "DefaultButton", 120, -300, "Default", editor, "LoadDefaultPreset").gameObject;

			editor.parentWidget = Ui.Obj("Layout", panel).AddComponent<UIWidget>();
			editor.parentWidget.SetDimensions(Screen.width, Screen.height);
			editor.fireButton = EditWidget(editor.parentWidget, "FireButton", "Fire", editButtons.Fire);
			editor.zoomButton = EditWidget(editor.parentWidget, "ZoomButton", "Zoom", editButtons.Zoom);
			editor.moveButton = EditWidget(editor.parentWidget, "MoveButton", "Move", editButtons.Move);
			editor.radarButton = EditWidget(editor.parentWidget, "RadarButton", "Radar", editButtons.Radar);
		}

		/// <summary>A widget the editor moves and resizes: anchored on all sides to the layout, its collider following its size.</summary>
		static UIWidget EditWidget(UIWidget layout, string name, string key, editButtons button)
		{
			GameObject go = Ui.Control(name, layout.transform, 0, 0, 100, 100);
			go.tag = "UIEdit";
			UIWidget w = go.GetComponent<UIWidget>();
			w.autoResizeBoxCollider = true;
			w.leftAnchor.target = w.rightAnchor.target = w.bottomAnchor.target = w.topAnchor.target = layout.transform;
			Ui.Label(go.transform, "Label", 0, 0, key);
			EditingAttributes attr = go.AddComponent<EditingAttributes>();
			attr.button = button;
			attr.parentWidget = layout;
			attr.usePercents = true;
			attr.minSize = new Vector2(0.05f, 0.1f);
			attr.maxSize = new Vector2(0.25f, 0.45f);
			return w;
		}
	}
}
