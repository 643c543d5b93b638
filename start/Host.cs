using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// The console of the start program: loads a scene and runs one command line at a time against
	/// the engine stand-in, returning what the command printed. Tests drive the same class.
	/// </summary>
	public class Host
	{
		const int SettleFrames = 3;
		const int MaxSettleFrames = 900;

		StringWriter output;

		/// <summary>True once the game called Application.Quit or the user typed quit.</summary>
		public bool Quitting { get { return Engine.QuitRequested; } }

		/// <summary>Registers the scenes and prefabs; the Account object is pointed at serverAddress.</summary>
		public Host(string serverAddress)
		{
			Scenes.ServerAddress = serverAddress;
			Scenes.RegisterAll();
		}

		/// <summary>Loads the scene and runs frames until the game is idle.</summary>
		public string Start(string scene)
		{
			return Capture(() =>
			{
				Engine.LoadLevelNow(scene);
				Settle(SettleFrames);
			});
		}

		/// <summary>Runs one command line and returns what it printed.</summary>
		public string Run(string line)
		{
			return Capture(() => Execute(line.Trim()));
		}

		/// <summary>Ends the run as the engine ends an application: OnApplicationQuit, then the preferences are written.</summary>
		public string Shutdown()
		{
			return Capture(() =>
			{
				Engine.SendToAll("OnApplicationQuit");
				PlayerPrefs.Save();
			});
		}

		string Capture(Action action)
		{
			TextWriter before = Engine.Out;
			output = new StringWriter();
			Engine.Out = output;
			try { action(); }
			catch (Exception e) { output.WriteLine("[exception] " + e); }
			finally { Engine.Out = before; }
			return output.ToString();
		}

		void Print(string text) { output.WriteLine(text); }

		void Execute(string line)
		{
			if (line.Length == 0) return;
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string command = words[0].ToLowerInvariant();
			string rest = line.Substring(words[0].Length).Trim();
			switch (command)
			{
				case "show": Show(); break;
				case "click": Click(rest); break;
				case "type": TypeText(words.Length > 1 ? words[1] : "", words.Length > 2 ? rest.Substring(words[1].Length).Trim() : ""); break;
				case "submit": Submit(rest); break;
				case "key": Key(rest, 0); break;
				case "hold": Key(words.Length > 1 ? words[1] : "", words.Length > 2 ? Number(words[2]) : 1f); break;
				case "touch": Touch(words); break;
				case "drag": Drag(words); break;
				case "pinch": Pinch(words); break;
				case "wait": Engine.Run(words.Length > 1 ? Number(words[1]) : 1f); Settle(0); break;
				case "find": Find(rest); break;
				case "quit": case "exit": Engine.QuitRequested = true; break;
				default:
					Print("unknown command: " + command);
					Print("commands: show, click NAME, type NAME TEXT, submit NAME, key KEY, hold KEY SECONDS, touch X Y [SECONDS], drag X1 Y1 X2 Y2 SECONDS, pinch X Y FROM TO SECONDS, wait SECONDS, find NAME, quit");
					break;
			}
		}

		static float Number(string s)
		{
			return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		// ---------- frames ----------

		/// <summary>Runs at least min frames, then more until no level is loading and no server call is pending.</summary>
		void Settle(int min)
		{
			for (int i = 0; i < min && !Engine.QuitRequested; i++)
				Frame();
			// Scripts see the end of a server call in the frame after it.
			bool waited = false;
			for (int i = 0; i < MaxSettleFrames && !Engine.QuitRequested && Busy(); i++, waited = true)
				Frame();
			if (waited && !Engine.QuitRequested)
				Frame();
		}

		/// <summary>One frame; server calls are real HTTP, so virtual time waits for their answers.</summary>
		static void Frame()
		{
			System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
			while (WWW.requestsInFlight > 0 && watch.ElapsedMilliseconds < 10000)
				System.Threading.Thread.Sleep(1);
			Engine.Step();
		}

		static bool Busy()
		{
			return Application.isLoadingLevel || Server.handlingRoutines || WWW.requestsInFlight > 0;
		}

		// ---------- objects ----------

		/// <summary>All live objects in hierarchy order (roots by creation, then children depth first).</summary>
		static IEnumerable<GameObject> Hierarchy()
		{
			foreach (GameObject root in Engine.SceneObjects.Where(g => g.transform.parent == null))
				foreach (GameObject go in Walk(root.transform))
					yield return go;
		}

		static IEnumerable<GameObject> Walk(Transform t)
		{
			yield return t.gameObject;
			for (int i = 0; i < t.childCount; i++)
				foreach (GameObject go in Walk(t.GetChild(i)))
					yield return go;
		}

		static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent)
				path = t.name + "/" + path;
			return path;
		}

		static bool Matches(GameObject go, string name)
		{
			if (go.name == name || go.name == name + "(Clone)") return true;
			string path = PathOf(go);
			return path == name || path.EndsWith("/" + name);
		}

		static bool Clickable(GameObject go)
		{
			return go.GetComponent<UIButton>() != null || go.GetComponent<UIToggle>() != null
				|| go.GetComponent<UIButtonMessage>() != null || go.GetComponent<Collider>() != null;
		}

		/// <summary>The active object of that name or path ending, preferring one that takes clicks.</summary>
		static GameObject FindActive(string name, bool clickable)
		{
			List<GameObject> found = Hierarchy().Where(g => g.activeInHierarchy && Matches(g, name)).ToList();
			if (clickable)
			{
				GameObject c = found.FirstOrDefault(Clickable);
				if (c != null) return c;
			}
			return found.FirstOrDefault();
		}

		/// <summary>Screen position of a widget: UI roots sit at the screen centre with one unit a pixel.</summary>
		static string ScreenPos(GameObject go)
		{
			Vector3 p = go.transform.position;
			UIRoot root = go.GetComponentInParent<UIRoot>();
			if (root != null)
				p = root.transform.InverseTransformPoint(p);
			return "(" + Mathf.RoundToInt(Screen.width / 2f + p.x) + "," + Mathf.RoundToInt(Screen.height / 2f + p.y) + ")";
		}

		static string Quote(string s)
		{
			return "\"" + (s ?? "").Replace("\n", "\\n") + "\"";
		}

		// ---------- show ----------

		void Show()
		{
			Print("scene " + Application.loadedLevelName);
			var inControl = new HashSet<GameObject>();
			// 3D tank models first, left to right as the camera sees them.
			Camera cam = Camera.main;
			foreach (GameObject go in Hierarchy().Where(g => g.activeInHierarchy && g.GetComponent<Tank>() != null)
				.OrderBy(g => cam == null ? 0f : cam.WorldToScreenPoint(g.transform.position).x).ToList())
			{
				Print("tank " + PathOf(go) + " " + ModelPos(go) + TankState(go) + Quote(Skin(go)));
				// Its parts are not listed; the labels over it (names, hit numbers) are.
				inControl.UnionWith(Walk(go.transform).Where(g => g.GetComponent<UILabel>() == null));
			}
			foreach (GameObject go in Hierarchy())
			{
				if (!go.activeInHierarchy) continue;
				if (inControl.Contains(go)) continue;
				// NGUI draws no widget of a disabled panel.
				UIPanel panel = go.GetComponentInParent<UIPanel>();
				if (panel != null && !panel.enabled) continue;
				string line = Describe(go);
				if (line == null) continue;
				Print(line);
				if (!line.StartsWith("label "))
					foreach (GameObject child in Walk(go.transform).Skip(1)) inControl.Add(child);
			}
			foreach (GUI.Entry e in GUI.Recorded)
				Print("gui " + e.kind.ToLowerInvariant() + " (" + Mathf.RoundToInt(e.rect.x) + "," + Mathf.RoundToInt(e.rect.y) + ") " + Quote(e.text));

			string Describe(GameObject go)
			{
				string where = PathOf(go) + " " + ScreenPos(go);
				UIInput input = go.GetComponent<UIInput>();
				if (input != null && input.enabled) return "input " + where + " " + Quote(input.value);
				UIToggle toggle = go.GetComponent<UIToggle>();
				if (toggle != null && toggle.enabled) return "toggle " + where + " " + (toggle.value ? "on" : "off") + " " + Quote(Text(go));
				UISlider slider = go.GetComponent<UISlider>();
				if (slider != null && slider.enabled) return "slider " + where + " " + slider.value.ToString("0.00", CultureInfo.InvariantCulture);
				UIPopupList popup = go.GetComponent<UIPopupList>();
				if (popup != null && popup.enabled) return "popup " + where + " " + Quote(popup.value);
				UIButton button = go.GetComponent<UIButton>();
				if (button != null || go.GetComponent<UIButtonMessage>() != null) return "button " + where + " " + Quote(Text(go)) + (button != null && !button.isEnabled ? " disabled" : "");
				UILabel label = go.GetComponent<UILabel>();
				if (label != null && label.isVisible && !string.IsNullOrEmpty(label.text)) return "label " + where + " " + Quote(label.text);
				return null;
			}
		}

		/// <summary>Screen position of a 3D model as the main camera sees it.</summary>
		static string ModelPos(GameObject go)
		{
			Camera cam = Camera.main;
			if (cam == null) return "";
			Vector3 p = cam.WorldToScreenPoint(go.transform.position);
			return p.z <= 0 ? "(behind) " : "(" + Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(p.y) + ") ";
		}

		/// <summary>A garage tank's state: owned, buyable (for sale) or locked.</summary>
		static string TankState(GameObject go)
		{
			TankInfo info = go.GetComponent<TankInfo>();
			if (info == null) return "";
			return !info.Locked ? "owned " : info.Buy ? "buyable " : "locked ";
		}

		/// <summary>The material of a tank's body, as skins and the locked colours set it.</summary>
		static string Skin(GameObject go)
		{
			Renderer body = go.GetComponentsInChildren<Renderer>().FirstOrDefault(r => r.name == "body");
			return body == null || body.sharedMaterial == null ? "" : body.sharedMaterial.name;
		}

		/// <summary>The text of the first active label on or under a control.</summary>
		static string Text(GameObject go)
		{
			foreach (GameObject g in Walk(go.transform))
			{
				UILabel l = g.GetComponent<UILabel>();
				if (l != null && g.activeInHierarchy && l.enabled && !string.IsNullOrEmpty(l.text)) return l.text;
			}
			return "";
		}

		// ---------- input ----------

		void Click(string name)
		{
			GameObject go = FindActive(name, true);
			if (go == null)
			{
				foreach (GUI.Entry e in GUI.Recorded)
					if (e.kind == "Button" && e.text.Trim() == name)
					{
						GUI.PendingClick = e.text;
						Settle(SettleFrames);
						return;
					}
				Print("no active object " + name);
				return;
			}
			Collider collider = go.GetComponent<Collider>();
			if (collider != null && !collider.enabled)
			{
				Print(PathOf(go) + " is disabled");
				return;
			}
			// As NGUI's camera notifies the object under the finger.
			UICamera.hoveredObject = go;
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			UICamera.hoveredObject = null;
			Settle(SettleFrames);
		}

		UIInput FindInput(string name)
		{
			GameObject go = Hierarchy().FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<UIInput>() != null && Matches(g, name));
			if (go == null) Print("no active input " + name);
			return go == null ? null : go.GetComponent<UIInput>();
		}

		/// <summary>Sets the value of an input, picks an item of a popup list, or moves a slider.</summary>
		void TypeText(string name, string text)
		{
			GameObject go = Hierarchy().FirstOrDefault(g => g.activeInHierarchy && Matches(g, name)
				&& (g.GetComponent<UIPopupList>() != null || g.GetComponent<UISlider>() != null));
			if (go != null && go.GetComponent<UIPopupList>() != null)
				go.GetComponent<UIPopupList>().value = text;
			else if (go != null)
				go.GetComponent<UISlider>().value = Number(text);
			else
			{
				UIInput input = FindInput(name);
				if (input == null) return;
				input.value = text;
			}
			Settle(1);
		}

		void Submit(string name)
		{
			UIInput input = FindInput(name);
			if (input == null) return;
			input.Submit();
			Settle(SettleFrames);
		}

		void Key(string name, float seconds)
		{
			KeyCode key;
			if (!Enum.TryParse(name, true, out key))
			{
				Print("no key " + name);
				return;
			}
			Input.SetKey(key, true);
			Engine.Step();
			if (seconds > 0) Engine.Run(seconds);
			Input.SetKey(key, false);
			Engine.Step();
			Settle(SettleFrames);
		}

		void Touch(string[] words)
		{
			if (words.Length < 3) { Print("touch X Y [SECONDS]"); return; }
			Input.SetTouch(0, new Vector2(Number(words[1]), Number(words[2])));
			Engine.Step();
			if (words.Length > 3) Engine.Run(Number(words[3]));
			Input.SetTouch(0, null);
			Engine.Step();
			Settle(SettleFrames);
		}

		void Drag(string[] words)
		{
			if (words.Length < 6) { Print("drag X1 Y1 X2 Y2 SECONDS"); return; }
			Vector2 from = new Vector2(Number(words[1]), Number(words[2]));
			Vector2 to = new Vector2(Number(words[3]), Number(words[4]));
			int frames = Math.Max(1, (int)Math.Round(Number(words[5]) / Engine.FrameTime));
			Input.SetTouch(0, from);
			Engine.Step();
			for (int i = 1; i <= frames && !Engine.QuitRequested; i++)
			{
				Input.SetTouch(0, Vector2.Lerp(from, to, (float)i / frames));
				Engine.Step();
			}
			Input.SetTouch(0, null);
			Engine.Step();
			Settle(SettleFrames);
		}

		/// <summary>Two fingers side by side around X Y (the first lands a frame before the second), their distance going from FROM to TO pixels.</summary>
		void Pinch(string[] words)
		{
			if (words.Length < 6) { Print("pinch X Y FROM TO SECONDS"); return; }
			Vector2 centre = new Vector2(Number(words[1]), Number(words[2]));
			float from = Number(words[3]), to = Number(words[4]);
			int frames = Math.Max(1, (int)Math.Round(Number(words[5]) / Engine.FrameTime));
			Input.SetTouch(0, centre - new Vector2(from / 2, 0));
			Engine.Step();
			for (int i = 0; i <= frames && !Engine.QuitRequested; i++)
			{
				Vector2 half = new Vector2(Mathf.Lerp(from, to, (float)i / frames) / 2, 0);
				Input.SetTouch(0, centre - half);
				Input.SetTouch(1, centre + half);
				Engine.Step();
			}
			Input.SetTouch(0, null);
			Input.SetTouch(1, null);
			Engine.Step();
			Settle(SettleFrames);
		}

		// ---------- find ----------

		static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(UnityEngine.Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(object) };

		void Find(string name)
		{
			// Every active object of that name (a match has the BotDummy and the tank "Player"), else an inactive one.
			List<GameObject> found = Hierarchy().Where(g => g.activeInHierarchy && Matches(g, name)).ToList();
			if (found.Count == 0) found.AddRange(Hierarchy().Where(g => Matches(g, name)).Take(1));
			Type type = found.Count == 0 ? typeof(Account).Assembly.GetTypes().FirstOrDefault(x => x.Name == name && x.IsAbstract && x.IsSealed) : null;
			if (type != null) { FindStatic(type); return; }
			if (found.Count == 0) { Print("no object " + name); return; }
			foreach (GameObject go in found) FindOne(go);
		}

		void FindOne(GameObject go)
		{
			Print(PathOf(go) + (go.activeInHierarchy ? "" : " (inactive)") + " position " + go.transform.position);
			if (go.transform.childCount > 0)
				Print("  children: " + string.Join(", ", Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).name)));
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is Transform) continue;
				Behaviour b = c as Behaviour;
				Print("  " + c.GetType().Name + (b != null && !b.enabled ? " (disabled)" : ""));
				for (Type t = c.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
						Print("    " + f.Name + " = " + Format(f.GetValue(c)));
					foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					{
						if (!p.CanRead || p.GetIndexParameters().Length > 0) continue;
						object v;
						try { v = p.GetValue(c, null); }
						catch { continue; }
						Print("    " + p.Name + " = " + Format(v));
					}
					// Getters the game reads state through (Account.GetLoggedIn, GetPlayerMoney, ...).
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
						if (m.Name.StartsWith("Get") && m.GetParameters().Length == 0 && !m.IsSpecialName && (m.ReturnType.IsPrimitive || m.ReturnType.IsEnum || m.ReturnType == typeof(string)))
							Print("    " + m.Name + "() = " + Format(m.Invoke(c, null)));
				}
			}
		}

		/// <summary>The public static state of a static class (find PhotonNetwork).</summary>
		void FindStatic(Type type)
		{
			Print(type.Name + " (static)");
			foreach (PropertyInfo p in type.GetProperties(BindingFlags.Static | BindingFlags.Public))
			{
				object v;
				try { v = p.GetValue(null, null); }
				catch { continue; }
				Print("    " + p.Name + " = " + Format(v));
			}
		}

		static string Format(object v, int depth = 0)
		{
			if (v is UnityEngine.Object)
			{
				UnityEngine.Object o = (UnityEngine.Object)v;
				return o == null ? "null" : o.GetType().Name + " " + Quote(o.name);
			}
			if (v == null) return "null";
			if (v is string) return Quote((string)v);
			if (v is float) return ((float)v).ToString("0.###", CultureInfo.InvariantCulture);
			if (v is IFormattable) return ((IFormattable)v).ToString(null, CultureInfo.InvariantCulture);
			if (v is IEnumerable && depth == 0)
			{
				List<string> items = ((IEnumerable)v).Cast<object>().Select(x => Format(x, 1)).ToList();
				return "[" + string.Join(", ", items.Take(20)) + (items.Count > 20 ? ", ... " + items.Count + " in all" : "") + "]";
			}
			return v.ToString();
		}
	}
}
