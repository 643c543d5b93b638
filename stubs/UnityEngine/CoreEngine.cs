// Stand-in for the engine's (UnityEngine) runtime: the frame loop with the engine's lifecycle messages and
// coroutines (class Engine, the host's entry points), scenes and prefabs, Time, Input fed by the host,
// Screen, Application, Resources, PlayerPrefs in a text file, Debug, and the attributes and enums the game uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host side of the stand-in engine: runs frames, holds scenes, prefabs and the objects.</summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		public static TextWriter Out = Console.Out;
		public static bool QuitRequested;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Behaviour> deferred = new List<Behaviour>();
		static int deferDepth, assetDepth, order;
		static float fixedAccumulator;
		internal static string pendingLevel;
		internal static bool pendingAdditive;
		internal static AsyncOperation pendingOperation;

		public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(o => !o.destroyed).ToArray(); } }

		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = build;
		}
		public static void RegisterPrefab(string name, Func<GameObject> build) { prefabBuilders[name] = build; prefabs.Remove(name); }
		public static bool HasScene(string name) { return scenes.ContainsKey(name); }
		internal static int SceneIndex(string name) { return sceneOrder.IndexOf(name); }
		internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }

		/// <summary>The registered prefab asset, built once; it stays out of the scene and gets no lifecycle calls.</summary>
		public static GameObject LoadPrefab(string name)
		{
			GameObject go;
			if (prefabs.TryGetValue(name, out go) && go != null) return go;
			Func<GameObject> build;
			if (!prefabBuilders.TryGetValue(name, out build)) return null;
			assetDepth++;
			try { go = build(); }
			finally { assetDepth--; }
			if (go != null) go.name = name;
			prefabs[name] = go;
			return go;
		}

		/// <summary>Runs a builder as the engine loads a scene file: Awake and OnEnable come after it has finished.</summary>
		public static void Build(Action build)
		{
			deferDepth++;
			try { build(); }
			finally { deferDepth--; }
			if (deferDepth == 0) FlushDeferred();
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); deferred.Clear();
			prefabs.Clear();
			pendingLevel = null; pendingOperation = null; QuitRequested = false;
			Application.loadedLevelName = ""; Application.loadedLevel = -1;
			Time.Reset(); Input.Reset(); Physics.Reset(); Random.seed = 12345; Object.nextId = 1;
		}

		internal static void Register(GameObject go)
		{
			go.order = order++;
			if (assetDepth > 0) { go.isAsset = true; return; }
			objects.Add(go);
		}

		internal static Type FindType(string name, bool required = true)
		{
			foreach (Assembly a in new[] { typeof(Engine).Assembly, Assembly.GetEntryAssembly() })
			{
				if (a == null) continue;
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			if (required) throw new ArgumentException("No component type named " + name);
			return null;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform) && go.transform != null) return go.transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectRef = go;
			go.components.Add(c);
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { req.m_Type0, req.m_Type1 })
					if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
			Behaviour b = c as Behaviour;
			if (b != null && !go.isAsset)
			{
				if (deferDepth > 0) deferred.Add(b);
				else if (go.activeInHierarchy) { Awake(b); if (b.enabledValue) Enable(b); }
			}
			return c;
		}

		static void FlushDeferred()
		{
			while (deferred.Count > 0)
			{
				Behaviour[] list = deferred.ToArray();
				deferred.Clear();
				foreach (Behaviour b in list)
				{
					if (b.destroyed || !b.gameObjectRef.activeInHierarchy) continue;
					Awake(b);
					if (b.enabledValue && !b.enableCalled && b.gameObjectRef.activeInHierarchy) Enable(b);
				}
			}
		}

		static void Awake(Behaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			if (b is MonoBehaviour) Invoke(b, "Awake");
		}
		static void Enable(Behaviour b)
		{
			if (b.enableCalled || b.destroyed) return;
			b.enableCalled = true;
			if (b is MonoBehaviour) Invoke(b, "OnEnable");
		}
		static void Disable(Behaviour b)
		{
			if (!b.enableCalled) return;
			b.enableCalled = false;
			if (b is MonoBehaviour) Invoke(b, "OnDisable");
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (go.isAsset) return;
			foreach (Transform t in go.transform.AllDescendants().ToArray())
			{
				GameObject g = t.gameObject;
				if (g != go && !g.activeSelfValue) continue;
				foreach (Component c in g.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b == null || b.destroyed) continue;
					if (nowActive)
					{
						if (deferDepth > 0) { if (!deferred.Contains(b)) deferred.Add(b); continue; }
						if (!g.activeInHierarchy) continue;
						Awake(b);
						if (b.enabledValue && g.activeInHierarchy) Enable(b);
					}
					else
					{
						Disable(b);
						if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, x => true);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.gameObjectRef == null || b.gameObjectRef.isAsset || !b.awoken || !b.gameObjectRef.activeInHierarchy) return;
			if (b.enabledValue) Enable(b); else Disable(b);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.transform.parent != null && !go.transform.parent.destroyed) go.transform.parent.children.Remove(go.transform);
				foreach (Transform t in go.transform.AllDescendants().Reverse().ToArray())
				{
					foreach (Component c in t.gameObject.components.ToArray()) DestroyComponent(c);
					t.gameObject.destroyed = true;
				}
				objects.RemoveAll(o => o.destroyed);
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			if (comp != null) { DestroyComponent(comp); comp.gameObjectRef.components.Remove(comp); return; }
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				Disable(b);
				if (b.awoken && b is MonoBehaviour) Invoke(b, "OnDestroy");
				if (b is MonoBehaviour) { StopCoroutines((MonoBehaviour)b, x => true); CancelInvoke((MonoBehaviour)b, null); }
			}
			c.destroyed = true;
		}

		// ---------- message calls by reflection ----------

		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition() || SameSignature(x, m)))
						list.Add(m);
			found = list.ToArray();
			methodCache[key] = found;
			return found;
		}

		static bool SameSignature(MethodInfo a, MethodInfo b)
		{
			return a.GetParameters().Select(p => p.ParameterType).SequenceEqual(b.GetParameters().Select(p => p.ParameterType));
		}

		internal static object Call(object target, string method, object[] args)
		{
			object result;
			TryCall(target, method, args, out result);
			return result;
		}

		static bool TryCall(object target, string method, object[] args, out object result)
		{
			result = null;
			foreach (MethodInfo m in Methods(target.GetType(), method))
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] callArgs;
				if (ps.Length == args.Length && ps.Zip(args, (p, a) => a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a) || IsConvertible(a, p.ParameterType)).All(x => x))
					callArgs = args.Select((a, i) => a != null && !ps[i].ParameterType.IsInstanceOfType(a) ? Convert.ChangeType(a, ps[i].ParameterType) : a).ToArray();
				else if (ps.Length == 0 && args.Length <= 1)
					callArgs = new object[0];
				else continue;
				try { result = m.Invoke(target, callArgs); }
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
					return true;
				}
				return true;
			}
			return false;
		}

		static bool IsConvertible(object a, Type t) { return a is IConvertible && (t.IsPrimitive || t == typeof(string)) && !(a is string && t != typeof(string)); }

		/// <summary>Calls a message method of that name, whatever its access, as the engine does; an IEnumerator
		/// result on a MonoBehaviour runs as a coroutine. False when the target has no such method.</summary>
		public static bool Invoke(object target, string method, params object[] args)
		{
			object result;
			if (!TryCall(target, method, args ?? new object[0], out result)) return false;
			MonoBehaviour mb = target as MonoBehaviour;
			if (result is IEnumerator && mb != null) StartCoroutine(mb, (IEnumerator)result, method);
			return true;
		}

		public static void SendToAll(string method, params object[] args)
		{
			foreach (GameObject go in SceneObjects)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed) Invoke(c, method, args);
			}
		}

		// ---------- coroutines and invokes ----------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName = null)
		{
			if (routine == null) return null;
			var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
			co.stack.Push(routine);
			if (owner.gameObjectRef == null || !owner.gameObjectRef.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.finished = true;
				return co;
			}
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToArray())
			{
				c.finished = true;
				coroutines.Remove(c);
			}
		}

		static bool Ready(Coroutine co)
		{
			object w = co.waitFor;
			if (w == null) return true;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt;
			if (w is Coroutine) return ((Coroutine)w).finished;
			PropertyInfo done = w.GetType().GetProperty("isDone");
			if (done != null) return (bool)done.GetValue(w, null);
			return true;
		}

		static void Advance(Coroutine co)
		{
			while (!co.finished)
			{
				if (co.owner.destroyed || co.owner.gameObjectRef == null || !co.owner.gameObjectRef.activeInHierarchy) { Finish(co); return; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(co); return; }
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				co.waitFor = y;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); co.waitFor = null; continue; }
				if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				co.frame = Time.frameCount;
				return;
			}
		}

		static void Finish(Coroutine co) { co.finished = true; coroutines.Remove(co); }

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.finished || (co.waitFor is WaitForEndOfFrame) != endOfFrame) continue;
				if (!endOfFrame && co.frame == Time.frameCount) continue;
				if (Ready(co)) { co.waitFor = null; Advance(co); }
			}
		}

		class InvokeEntry { public MonoBehaviour owner; public string method; public float at, repeat; }

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + delay, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || Time.time < i.at) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
				Invoke(i.owner, i.method);
			}
		}

		// ---------- the frame ----------

		static IEnumerable<MonoBehaviour> Running()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				// By index, not a copy per object (a match has hundreds): components are appended during a
				// frame, and only DestroyImmediate of a single component removes one at once.
				List<Component> components = go.components;
				for (int i = 0; i < components.Count; i++)
				{
					MonoBehaviour m = components[i] as MonoBehaviour;
					if (m != null && !m.destroyed && m.enabledValue && m.awoken && go.activeInHierarchy) yield return m;
				}
			}
		}

		/// <summary>Runs one frame of virtual time.</summary>
		public static void Step()
		{
			Time.Advance(FrameTime);
			Input.NextFrame();
			foreach (MonoBehaviour m in Running())
				if (!m.started && m.enableCalled) { m.started = true; Invoke(m, "Start"); }
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				foreach (MonoBehaviour m in Running()) if (m.started) Invoke(m, "FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			foreach (MonoBehaviour m in Running())
			{
				if (!m.started) { m.started = true; Invoke(m, "Start"); }
				if (m.enabledValue && !m.destroyed && m.gameObjectRef.activeInHierarchy) Invoke(m, "Update");
			}
			RunInvokes();
			RunCoroutines(false);
			foreach (MonoBehaviour m in Running()) if (m.started) Invoke(m, "LateUpdate");
			// OnGUI runs once per frame between BeginFrame and EndFrame, while Unity calls it
			// several times a frame, once per GUI event.
			GUI.BeginFrame();
			foreach (MonoBehaviour m in Running()) if (m.started) Invoke(m, "OnGUI");
			GUI.EndFrame();
			RunCoroutines(true);
			foreach (var d in pendingDestroy.ToArray())
				if (Time.time >= d.Value) { pendingDestroy.Remove(d); DestroyNow(d.Key); }
			if (pendingLevel != null) LoadPendingLevel();
		}

		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		internal static void RequestLevel(string name, bool additive, AsyncOperation op)
		{
			if (!scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered."); return; }
			pendingLevel = name; pendingAdditive = additive; pendingOperation = op;
		}

		/// <summary>Loads a level at once (the host's first scene).</summary>
		public static void LoadLevelNow(string name, bool additive = false)
		{
			RequestLevel(name, additive, null);
			if (pendingLevel != null) LoadPendingLevel();
		}

		static void LoadPendingLevel()
		{
			string name = pendingLevel;
			bool additive = pendingAdditive;
			AsyncOperation op = pendingOperation;
			pendingLevel = null; pendingOperation = null;
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.transform.parent == null && !go.persistent) DestroyNow(go);
				foreach (var d in pendingDestroy.ToArray()) if (d.Key == null) pendingDestroy.Remove(d);
				Application.loadedLevelName = name;
				Application.loadedLevel = SceneIndex(name);
				Time.LevelLoaded();
			}
			Build(scenes[name]);
			if (op != null) op.Complete();
			SendToAll("OnLevelWasLoaded", SceneIndex(name));
			// A level added while this one loaded (LoadLevelAdditive in an Awake) is there before any Start.
			if (pendingLevel != null && pendingAdditive) LoadPendingLevel();
		}

		// ---------- Instantiate ----------

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = null;
			deferDepth++;
			try
			{
				copy = CopyHierarchy(source.transform, null, map).gameObject;
				copy.name = source.name + "(Clone)";
				foreach (var pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			}
			finally { deferDepth--; }
			if (deferDepth == 0) FlushDeferred();
			return original is GameObject ? (Object)copy : (Object)map[original];
		}

		static Transform CopyHierarchy(Transform src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.gameObject.name);
			go.activeSelfValue = src.gameObject.activeSelfValue;
			go.tag = src.gameObject.tag; go.layer = src.gameObject.layer;
			map[src.gameObject] = go;
			map[src] = go.transform;
			if (parent != null) { go.transform.parentValue = parent; parent.children.Add(go.transform); }
			go.transform.localPosition = src.localPosition; go.transform.localRotation = src.localRotation; go.transform.localScale = src.localScale;
			foreach (Component c in src.gameObject.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObjectRef = go;
				go.components.Add(n);
				map[c] = n;
				Behaviour b = n as Behaviour;
				if (b != null)
				{
					b.enabledValue = ((Behaviour)c).enabledValue;
					if (!go.isAsset) deferred.Add(b);
				}
			}
			foreach (Transform child in src.children) CopyHierarchy(child, go.transform, map);
			return go.transform;
		}

		static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(object) };

		/// <summary>
		/// Every instance field of the component's own classes is copied, private and
		/// non-serialized ones included, with references into the copied hierarchy remapped;
		/// Unity's Instantiate copies only serialized fields and leaves the rest at their initial
		/// values.
		/// </summary>
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			Delegate d = v as Delegate;
			if (d != null)
				return d.Target != null && d.GetInvocationList().Length == 1 && map.TryGetValue(d.Target, out mapped) ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : v;
			if (v is Object) return v;
			if (depth > 8) return v;
			Type t = v.GetType();
			if (t.IsValueType) return v;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				if (a.Rank == 1) for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) l.Add(CopyValue(o, map, depth + 1));
				return l;
			}
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(Dictionary<,>) || t.GetGenericTypeDefinition() == typeof(HashSet<>)))
				return Activator.CreateInstance(t, v);
			if (t.IsSerializable && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object n = Activator.CreateInstance(t, true);
				map[v] = n;
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
				return n;
			}
			return v;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	/// <summary>
	/// Ready treats WaitForFixedUpdate as ready at once, so the coroutine resumes with the ordinary
	/// ones after Update on the next frame, not after FixedUpdate as in Unity.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float resumeAt;
		internal int frame;
		internal bool finished;
	}
	public class AsyncOperation : YieldInstruction
	{
		bool done;
		public bool isDone { get { return done; } }
		/// <summary>
		/// progress is only 0 or 1 here, because a level loads in one step at the end of a frame;
		/// Unity also reports values in between.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public int priority { get; set; }
		/// <summary>
		/// allowSceneActivation and priority are kept but never read. The level loads either way,
		/// while Unity holds the load until activation is allowed.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
		internal void Complete() { done = true; }
	}

	public static class Time
	{
		static float timeValue, levelStart, unscaled, scale = 1f, dt;
		static int frames;
		public static float time { get { return timeValue; } }
		public static float deltaTime { get { return dt; } }
		/// <summary>
		/// This is always FrameTime, not a measured frame time as in Unity.
		/// </summary>
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		/// <summary>
		/// This is plain deltaTime, with none of Unity's smoothing.
		/// </summary>
		public static float smoothDeltaTime { get { return dt; } }
		public static float unscaledTime { get { return unscaled; } }
		/// <summary>
		/// This counts virtual frames and equals unscaledTime; Unity reads the wall clock, but here
		/// a stalled host does not move it.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaled; } }
		public static float timeSinceLevelLoad { get { return timeValue - levelStart; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		/// <summary>
		/// This is simply time, not the start of the last fixed step as in Unity.
		/// </summary>
		public static float fixedTime { get { return timeValue; } }
		/// <summary>
		/// maximumDeltaTime is stored but never read; Unity uses it to cap deltaTime.
		/// </summary>
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static int frameCount { get { return frames; } }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
		internal static void Advance(float frame)
		{
			frames++;
			unscaled += frame;
			dt = frame * scale;
			timeValue += dt;
		}
		internal static void LevelLoaded() { levelStart = timeValue; }
		internal static void Reset() { timeValue = levelStart = unscaled = dt = 0; scale = 1f; frames = 0; fixedDeltaTime = 0.02f; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Input, fed by the host frame by frame (SetKey, SetMouseButton, SetTouch).</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>(), frameKeys = new HashSet<KeyCode>(), frameBefore = new HashSet<KeyCode>();
		static readonly Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();
		static readonly Dictionary<int, Vector2> fingersBefore = new Dictionary<int, Vector2>();
		static Touch[] touchList = new Touch[0];
		static Vector3 mouse, mouseBefore, mouseHost;
		static readonly bool[] mouseHeld = new bool[3], mouseBeforeHeld = new bool[3], mouseNow = new bool[3];

		public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
		public static void SetMouseButton(int button, bool down) { mouseHeld[button] = down; }
		public static void SetMousePosition(Vector3 p) { mouseHost = p; }
		/// <summary>Puts a finger down at a screen position, or lifts it (null).</summary>
		public static void SetTouch(int fingerId, Vector2? position)
		{
			if (position.HasValue) fingers[fingerId] = position.Value; else fingers.Remove(fingerId);
		}

		internal static void Reset()
		{
			held.Clear(); heldBefore.Clear(); frameKeys.Clear(); frameBefore.Clear(); fingers.Clear(); fingersBefore.Clear();
			touchList = new Touch[0];
			for (int i = 0; i < 3; i++) mouseHeld[i] = mouseBeforeHeld[i] = mouseNow[i] = false;
		}

		internal static void NextFrame()
		{
			frameBefore.Clear(); frameBefore.UnionWith(frameKeys);
			frameKeys.Clear(); frameKeys.UnionWith(held);
			var list = new List<Touch>();
			foreach (var f in fingers)
			{
				Vector2 before;
				bool had = fingersBefore.TryGetValue(f.Key, out before);
				Vector2 delta = had ? f.Value - before : Vector2.zero;
				// tapCount is always 1 here; Unity counts quick repeated taps.
				list.Add(new Touch { fingerId = f.Key, position = f.Value, deltaPosition = delta, deltaTime = Time.deltaTime, tapCount = 1,
					phase = !had ? TouchPhase.Began : delta.sqrMagnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary });
			}
			foreach (var f in fingersBefore)
				if (!fingers.ContainsKey(f.Key))
					list.Add(new Touch { fingerId = f.Key, position = f.Value, deltaTime = Time.deltaTime, tapCount = 1, phase = TouchPhase.Ended });
			touchList = list.OrderBy(t => t.fingerId).ToArray();
			fingersBefore.Clear();
			foreach (var f in fingers) fingersBefore[f.Key] = f.Value;
			mouseBefore = mouse;
			Touch? first = touchList.Length > 0 ? touchList[0] : (Touch?)null;
			mouse = first.HasValue ? (Vector3)first.Value.position : mouseHost;
			for (int i = 0; i < 3; i++)
			{
				mouseBeforeHeld[i] = mouseNow[i];
				mouseNow[i] = mouseHeld[i] || i == 0 && first.HasValue && first.Value.phase != TouchPhase.Ended;
			}
		}

		public static bool GetKey(KeyCode key) { return frameKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return frameKeys.Contains(key) && !frameBefore.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !frameKeys.Contains(key) && frameBefore.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }
		static KeyCode KeyFromName(string name)
		{
			KeyCode k;
			// Names are matched to KeyCode member names with spaces removed and case ignored, so
			// Unity spellings such as "left ctrl" or "up" give None and read as not pressed here.
			// Unity throws an ArgumentException for a name it does not know.
			return Enum.TryParse(name.Replace(" ", ""), true, out k) ? k : KeyCode.None;
		}
		public static bool anyKey { get { return frameKeys.Count > 0 || mouseNow.Any(b => b); } }
		/// <summary>
		/// This counts keys only, while anyKey also counts mouse buttons; Unity's anyKeyDown also
		/// fires on a mouse button press.
		/// </summary>
		public static bool anyKeyDown { get { return frameKeys.Except(frameBefore).Any(); } }
		/// <summary>
		/// Only Fire1 (left Control or mouse button 0) and Jump (Space) exist here, and any other
		/// name reads false; Unity raises an error for a button that is not set up.
		/// </summary>
		public static bool GetButton(string name) { return name == "Fire1" ? GetKey(KeyCode.LeftControl) || GetMouseButton(0) : name == "Jump" && GetKey(KeyCode.Space); }
		public static bool GetButtonDown(string name) { return name == "Fire1" ? GetKeyDown(KeyCode.LeftControl) || GetMouseButtonDown(0) : name == "Jump" && GetKeyDown(KeyCode.Space); }
		public static float GetAxis(string name)
		{
			switch (name)
			{
				case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
				case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
				case "Mouse X": return (mouse.x - mouseBefore.x) * 0.1f;
				case "Mouse Y": return (mouse.y - mouseBefore.y) * 0.1f;
				// An unknown axis gives 0 here, where Unity throws an ArgumentException.
				default: return 0f;
			}
		}
		/// <summary>
		/// GetAxis here is already unsmoothed (-1, 0 or 1 for the key axes), so both calls agree;
		/// in Unity, GetAxis eases toward the raw value.
		/// </summary>
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static bool GetMouseButton(int b) { return mouseNow[b]; }
		public static bool GetMouseButtonDown(int b) { return mouseNow[b] && !mouseBeforeHeld[b]; }
		public static bool GetMouseButtonUp(int b) { return !mouseNow[b] && mouseBeforeHeld[b]; }
		public static Vector3 mousePosition { get { return mouse; } }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static bool multiTouchEnabled { get; set; } = true;
		/// <summary>
		/// Neither flag is read. NextFrame always reports every finger and lets the first touch
		/// move the mouse and hold button 0, whereas Unity honours both settings.
		/// </summary>
		public static bool simulateMouseWithTouches { get; set; } = true;
		/// <summary>
		/// This is fixed at one g along -z, as for a device lying still, and not read from a
		/// sensor.
		/// </summary>
		public static Vector3 acceleration { get { return new Vector3(0, 0, -1); } }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		/// <summary>
		/// This is a fixed value, not read from a display.
		/// </summary>
		public static float dpi { get { return 320f; } }
		public static bool lockCursor { get; set; }
		public static bool showCursor { get; set; } = true;
		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, LinuxPlayer = 13, FlashPlayer = 15,
		WebGLPlayer = 17, MetroPlayerX86 = 18, WSAPlayerX86 = 18, MetroPlayerX64 = 19, WSAPlayerX64 = 19, MetroPlayerARM = 20,
		WSAPlayerARM = 20, WP8Player = 21, BlackBerryPlayer = 22, TizenPlayer = 23
	}
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallbacks;
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;
		public static bool isLoadingLevel { get { return Engine.pendingLevel != null; } }
		/// <summary>
		/// This is always 0, even with scenes registered; Unity gives the number of levels in the
		/// build. Loading by index here uses the registration order.
		/// </summary>
		public static int levelCount { get { return 0; } }
		/// <summary>
		/// platform, isEditor and isMobilePlatform are fixed answers, not read from the machine
		/// running the host.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		public static bool isPlaying { get { return true; } }
		public static bool runInBackground { get; set; }
		/// <summary>
		/// runInBackground and targetFrameRate are only stored; each Step advances by FrameTime
		/// whatever the target.
		/// </summary>
		public static int targetFrameRate { get; set; } = 30;
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "4.6.0"; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string persistentDataPath
		{
			get
			{
				// This is one shared folder under the system temp directory, created on every
				// read, rather than a per-application folder as in Unity.
				string p = Path.Combine(Path.GetTempPath(), "game-data");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static string temporaryCachePath { get { return Path.GetTempPath(); } }
		public static void LoadLevel(string name) { Engine.RequestLevel(name, false, null); }
		public static void LoadLevel(int index) { LoadLevel(Engine.SceneName(index)); }
		public static void LoadLevelAdditive(string name) { Engine.RequestLevel(name, true, null); }
		public static void LoadLevelAdditive(int index) { LoadLevelAdditive(Engine.SceneName(index)); }
		public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation(); Engine.RequestLevel(name, false, op); return op; }
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(Engine.SceneName(index)); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { var op = new AsyncOperation(); Engine.RequestLevel(name, true, op); return op; }
		public static bool CanStreamedLevelBeLoaded(string name) { return Engine.HasScene(name); }
		public static void Quit() { Engine.QuitRequested = true; }
		/// <summary>
		/// This only writes the URL to Engine.Out; nothing is opened.
		/// </summary>
		public static void OpenURL(string url) { Engine.Out.WriteLine("OpenURL: " + url); }
		public static void RegisterLogCallback(LogCallback handler) { logCallbacks = handler; }
		public static void RegisterLogCallbackThreaded(LogCallback handler) { logCallbacks = handler; }
	}

	/// <summary>Resources.Load answers the prefabs (and assets) the host registered under that name.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Func<Object>> assets = new Dictionary<string, Func<Object>>();
		/// <summary>Registers a non-GameObject asset (a TextAsset, an AudioClip...) under a resource path.</summary>
		public static void RegisterAsset(string path, Func<Object> load) { assets[path] = load; }
		public static Object Load(string path)
		{
			Func<Object> load;
			if (assets.TryGetValue(path, out load)) return load();
			return Engine.LoadPrefab(path);
		}
		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		/// <summary>
		/// Nothing is freed here, and the operation is already done when returned.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
	}

	/// <summary>Preferences kept in one text file: TYPE tab KEY tab VALUE a line (GAME_PREFS, else ~/.game_prefs).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, KeyValuePair<string, string>> prefs;
		static string file;

		public static string FilePath
		{
			get
			{
				return file ?? Environment.GetEnvironmentVariable("GAME_PREFS")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game_prefs");
			}
		}

		/// <summary>Reads the preferences again, from the given file (or GAME_PREFS / the default when null).</summary>
		public static void Reload(string path = null)
		{
			file = path;
			prefs = new Dictionary<string, KeyValuePair<string, string>>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] parts = line.Split('\t');
				if (parts.Length < 3) continue;
				prefs[Unescape(parts[1])] = new KeyValuePair<string, string>(parts[0], Unescape(string.Join("\t", parts.Skip(2))));
			}
		}

		static Dictionary<string, KeyValuePair<string, string>> Prefs { get { if (prefs == null) Reload(file); return prefs; } }
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}
		static string Get(string key, string type)
		{
			KeyValuePair<string, string> v;
			return Prefs.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
		}

		public static void SetInt(string key, int value) { Prefs[key] = new KeyValuePair<string, string>("int", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Prefs[key] = new KeyValuePair<string, string>("float", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Prefs[key] = new KeyValuePair<string, string>("string", value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return int.TryParse(Get(key, "int"), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			float v;
			return float.TryParse(Get(key, "float"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, "string") ?? defaultValue; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void DeleteAll() { Prefs.Clear(); }
		/// <summary>
		/// Nothing reaches the file unless Save is called; Unity also saves on quit, but this stub
		/// does not.
		/// </summary>
		public static void Save()
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllLines(FilePath, Prefs.Select(p => p.Value.Key + "\t" + Escape(p.Key) + "\t" + Escape(p.Value.Value)));
		}
	}

	public static class Debug
	{
		/// <summary>
		/// This is always true here.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		static void Write(string prefix, object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			Engine.Out.WriteLine(prefix + text);
			// The callback gets an empty stack trace here, where Unity passes the trace of the
			// logging call.
			if (Application.logCallbacks != null) Application.logCallbacks(text, "", type);
		}
		public static void Log(object message) { Write("[log] ", message, LogType.Log); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write("[warning] ", message, LogType.Warning); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Write("[error] ", message, LogType.Error); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Write("[exception] ", e, LogType.Exception); }
		/// <summary>
		/// These calls, and Break, do nothing here; in Unity they draw in the editor's Scene view
		/// and pause the editor.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) { }
		public static void DrawRay(Vector3 a, Vector3 b) { }
		public static void DrawRay(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 b, Color c, float d) { }
		public static void Break() { }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int l) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int a, int b) { } }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string n) { } }
	public sealed class NotRenamedAttribute : Attribute { }
	public sealed class NotConvertedAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t2) { m_Type0 = t; m_Type1 = t2; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}
}
