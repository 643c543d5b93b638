using System.Collections.Generic;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// Small builders for scene objects and NGUI widgets. Positions are pixels from the screen
	/// centre under the UI root (scale 1), so the console can print screen positions from them.
	/// Texts given as keys get a UILocalizeExtended, as the game's labels do.
	/// </summary>
	public static class Ui
	{
		public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				go.transform.parent = parent;
				go.layer = parent.gameObject.layer;
			}
			go.transform.localPosition = new Vector3(x, y, 0);
			if (!active)
				go.SetActive(false);
			return go;
		}

		/// <summary>
		/// An object that takes touches, as NGUI's controls are: a background sprite of the given
		/// size and a box collider over it.
		/// </summary>
		public static GameObject Control(string name, Transform parent, float x, float y, int width, int height, bool active = true)
		{
			GameObject go = Obj(name, parent, x, y, active);
			UISprite background = go.AddComponent<UISprite>();
			background.width = width;
			background.height = height;
			background.depth = Depth;
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(width, height, 1);
			return go;
		}

		/// <summary>Sets a field of a component, private ones too, as a scene file holds its serialized fields.</summary>
		public static void Set(object target, string field, object value)
		{
			for (System.Type t = target.GetType(); t != null; t = t.BaseType)
			{
				System.Reflection.FieldInfo f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
				if (f != null)
				{
					f.SetValue(target, value);
					return;
				}
			}
			throw new System.ArgumentException(target.GetType().Name + " has no field " + field);
		}

		/// <summary>Widget depth given to what is built next (pop-ups build above the scene).</summary>
		public static int Depth = 1;

		/// <summary>A label showing the translation of key (or plain text when key starts with '=').</summary>
		public static UILabel Label(Transform parent, string name, float x, float y, string key, bool active = true)
		{
			GameObject go = Obj(name, parent, x, y, active);
			UILabel label = go.AddComponent<UILabel>();
			label.depth = Depth + 1;
			SetText(label, key);
			return label;
		}

		public static void SetText(UILabel label, string key)
		{
			if (key == null)
				return;
			if (key.StartsWith("="))
			{
				label.text = key.Substring(1);
				return;
			}
			label.text = key;
			UILocalizeExtended loc = label.gameObject.AddComponent<UILocalizeExtended>();
			loc.keys = new List<string> { key };
			loc.textField = "{0}";
		}

		public static UISprite Sprite(Transform parent, string name, float x, float y, string sprite = "", bool active = true)
		{
			UISprite s = Obj(name, parent, x, y, active).AddComponent<UISprite>();
			s.depth = Depth;
			s.spriteName = sprite;
			return s;
		}

		/// <summary>A button with a child label; its onClick calls method on target (if given).</summary>
		public static UIButton Button(Transform parent, string name, float x, float y, string key, MonoBehaviour target = null, string method = null, bool active = true)
		{
			GameObject go = Control(name, parent, x, y, 200, 60, active);
			UIButton button = go.AddComponent<UIButton>();
			if (key != null)
				Label(go.transform, "Label", 0, 0, key);
			if (target != null)
				OnClick(button, target, method);
			return button;
		}

		public static void OnClick(UIButton button, MonoBehaviour target, string method)
		{
			button.onClick.Add(new EventDelegate(target, method));
		}

		/// <summary>A button whose click sends method to target through UIButtonMessage (with the button as argument).</summary>
		public static UIButtonMessage MessageButton(Transform parent, string name, float x, float y, string key, GameObject target, string method)
		{
			UIButton button = Button(parent, name, x, y, key);
			UIButtonMessage msg = button.gameObject.AddComponent<UIButtonMessage>();
			msg.target = target;
			msg.functionName = method;
			msg.trigger = UIButtonMessage.Trigger.OnClick;
			return msg;
		}

		public static UIToggle Toggle(Transform parent, string name, float x, float y, string key, MonoBehaviour target = null, string method = null, int group = 0)
		{
			GameObject go = Control(name, parent, x, y, 40, 40);
			UIToggle toggle = go.AddComponent<UIToggle>();
			toggle.group = group;
			if (key != null)
				Label(go.transform, "Label", 40, 0, key);
			if (target != null)
				toggle.onChange.Add(new EventDelegate(target, method));
			return toggle;
		}

		public static UISlider Slider(Transform parent, string name, float x, float y, float value, MonoBehaviour target = null, string method = null)
		{
			GameObject go = Control(name, parent, x, y, 250, 30);
			UISlider slider = go.AddComponent<UISlider>();
			slider.value = value;
			if (target != null)
				slider.onChange.Add(new EventDelegate(target, method));
			return slider;
		}

		public static UIProgressBar ProgressBar(Transform parent, string name, float x, float y)
		{
			return Obj(name, parent, x, y).AddComponent<UIProgressBar>();
		}

		/// <summary>A camera that shows the UI root it sits under across the screen, with NGUI's event handling.</summary>
		public static UICamera Camera(string name, Transform root, int cullingMask)
		{
			GameObject go = Obj(name, root);
			Camera cam = go.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 1f;
			cam.cullingMask = cullingMask;
			return go.AddComponent<UICamera>();
		}

		/// <summary>The layer of pop-ups, seen by the notification camera only.</summary>
		public const int NotificationLayer = 9;

		public static UIInput Input(Transform parent, string name, float x, float y, string hintKey = null)
		{
			GameObject go = Control(name, parent, x, y, 300, 50);
			UIInput input = go.AddComponent<UIInput>();
			UILabel label = Label(go.transform, "Label", 0, 0, null);
			input.label = label;
			if (hintKey != null)
				Label(go.transform, "Hint", -200, 0, hintKey);
			return input;
		}

		/// <summary>A MessageFade with its label and background, as LoginPanel and TankManager use for warnings.</summary>
		public static MessageFade Warning(Transform parent, string name, float x, float y)
		{
			GameObject go = Obj(name, parent, x, y);
			MessageFade fade = go.AddComponent<MessageFade>();
			fade.messageBG = Sprite(go.transform, "Background", 0, 0);
			fade.messageLabel = Label(go.transform, "Message", 0, 0, "=");
			fade.warningColor = new Color(0.8f, 0.2f, 0.2f);
			fade.infoColor = new Color(0.2f, 0.6f, 0.2f);
			return fade;
		}
	}
}
