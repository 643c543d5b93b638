// Stands in for NGUI's UICamera: turns the touches and mouse of Input into UI events. Under each
// touch it finds the topmost enabled collider seen by the enabled UI cameras (highest camera depth
// first, then highest widget depth) and sends it OnPress(true), then OnPress(false) and, released on
// the same object, OnClick, by SendMessage as NGUI does. Each UICamera needs a Camera beside it.
using UnityEngine;
using System.Collections.Generic;

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }

	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject pressed;
		public bool touchBegan = true;
	}

	public static List<UICamera> list = new List<UICamera>();
	public static UICamera current;
	public static Camera currentCamera;
	public static ControlScheme currentScheme = ControlScheme.Touch;
	public static int currentTouchID = -1;
	public static MouseOrTouch currentTouch;
	public static Vector2 lastTouchPosition = Vector2.zero;

	public bool useMouse = true;
	public bool useTouch = true;
	public LayerMask eventReceiverMask = -1;

	static GameObject mHover;
	static GameObject mSelected;
	static int mProcessedFrame = -1;
	static readonly Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();
	static readonly MouseOrTouch mMouse = new MouseOrTouch();

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	/// <summary>The object under the current touch or the mouse, this frame.</summary>
	public static GameObject hoveredObject
	{
		get { ProcessFrame(); return mHover; }
		set { mHover = value; }
	}

	public static GameObject selectedObject
	{
		get { return mSelected; }
		set { mSelected = value; }
	}

	public static UICamera eventHandler
	{
		get
		{
			foreach (UICamera cam in list)
				if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy) return cam;
			return null;
		}
	}

	/// <summary>Whether a touch or mouse button that went down on go is still held.</summary>
	public static bool IsPressed (GameObject go)
	{
		ProcessFrame();
		if (go == null) return false;
		foreach (MouseOrTouch t in mTouches.Values)
			if (t.pressed == go) return true;
		return mMouse.pressed == go;
	}

	/// <summary>Whether go was under the touch or mouse when input was last read.</summary>
	public static bool IsHighlighted (GameObject go)
	{
		return go != null && mHover == go;
	}

	void Awake () { }
	void OnEnable () { if (!list.Contains(this)) list.Add(this); }
	void OnDisable () { list.Remove(this); }

	void Update () { ProcessFrame(); }

	// Input is read once a frame, by whichever comes first: the camera's Update or a script asking.
	static void ProcessFrame ()
	{
		if (mProcessedFrame == Time.frameCount) return;
		mProcessedFrame = Time.frameCount;

		UICamera handler = eventHandler;
		if (handler == null)
		{
			mHover = null;
			return;
		}

		current = handler;
		currentCamera = handler.cachedCamera;

		if (handler.useTouch && Input.touchCount > 0)
		{
			currentScheme = ControlScheme.Touch;
			for (int i = 0; i < Input.touchCount; ++i)
			{
				Touch touch = Input.GetTouch(i);
				MouseOrTouch t;
				if (!mTouches.TryGetValue(touch.fingerId, out t))
				{
					t = new MouseOrTouch();
					mTouches[touch.fingerId] = t;
				}
				currentTouchID = touch.fingerId;
				bool pressed = touch.phase == TouchPhase.Began || t.touchBegan;
				bool unpressed = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
				t.touchBegan = false;
				t.delta = pressed ? Vector2.zero : touch.position - t.pos;
				t.pos = touch.position;
				if (!pressed) t.totalDelta += t.delta; else t.totalDelta = Vector2.zero;
				t.current = Raycast(t.pos);
				mHover = t.current;
				lastTouchPosition = t.pos;
				ProcessTouch(t, pressed, unpressed);
				if (unpressed) mTouches.Remove(touch.fingerId);
			}
		}
		else
		{
			// Touches that ended without an Ended phase are dropped
			foreach (MouseOrTouch t in mTouches.Values) t.pressed = null;
			mTouches.Clear();

			if (handler.useMouse)
			{
				currentScheme = ControlScheme.Mouse;
				currentTouchID = -1;
				Vector2 pos = Input.mousePosition;
				mMouse.delta = pos - mMouse.pos;
				mMouse.pos = pos;
				mMouse.current = Raycast(pos);
				mHover = mMouse.current;
				lastTouchPosition = pos;
				bool pressed = Input.GetMouseButtonDown(0);
				bool unpressed = Input.GetMouseButtonUp(0);
				if (pressed) mMouse.totalDelta = Vector2.zero; else mMouse.totalDelta += mMouse.delta;
				ProcessTouch(mMouse, pressed, unpressed);
			}
		}
		currentTouch = null;
		currentTouchID = -1;
	}

	static void ProcessTouch (MouseOrTouch t, bool pressed, bool unpressed)
	{
		currentTouch = t;
		if (pressed)
		{
			t.pressed = t.current;
			Notify(t.pressed, "OnPress", true);
			if (t.pressed != null) mSelected = t.pressed;
		}
		if (unpressed)
		{
			GameObject was = t.pressed;
			t.pressed = null;
			if (was != null)
			{
				Notify(was, "OnPress", false);
				if (was == t.current) Notify(was, "OnClick", null);
			}
		}
	}

	/// <summary>Sends a UI event to go, as UICamera.Notify does.</summary>
	public static void Notify (GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy)
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The topmost enabled collider under the screen point: the UI cameras are tried from
	/// the highest camera depth down, each seeing the colliders on its layers; within a camera the
	/// widget with the highest depth wins, as NGUI orders its hits.</summary>
	public static GameObject Raycast (Vector2 screenPos)
	{
		List<UICamera> cams = new List<UICamera>();
		foreach (UICamera uc in list)
			if (uc != null && uc.enabled && uc.gameObject.activeInHierarchy && uc.cachedCamera != null && uc.cachedCamera.enabled) cams.Add(uc);
		cams.Sort((a, b) => b.cachedCamera.depth.CompareTo(a.cachedCamera.depth));

		foreach (UICamera uc in cams)
		{
			GameObject hit = uc.RaycastThis(screenPos);
			if (hit != null) return hit;
		}
		return null;
	}

	GameObject RaycastThis (Vector2 screenPos)
	{
		Camera cam = cachedCamera;
		GameObject best = null;
		int bestDepth = int.MinValue;
		int mask = cam.cullingMask & eventReceiverMask.value;

		foreach (UIRoot root in UIRoot.list.ToArray())
		{
			if (root == null) continue;
			foreach (Collider col in root.GetComponentsInChildren<Collider>())
			{
				if (!col.enabled || (mask & (1 << col.gameObject.layer)) == 0) continue;
				Bounds b = col.bounds;
				Vector3 a = cam.WorldToScreenPoint(b.min);
				Vector3 c = cam.WorldToScreenPoint(b.max);
				if (screenPos.x < Mathf.Min(a.x, c.x) || screenPos.x > Mathf.Max(a.x, c.x)) continue;
				if (screenPos.y < Mathf.Min(a.y, c.y) || screenPos.y > Mathf.Max(a.y, c.y)) continue;

				int depth = RaycastDepth(col.gameObject);
				if (best == null || depth > bestDepth)
				{
					best = col.gameObject;
					bestDepth = depth;
				}
			}
		}
		return best;
	}

	static int RaycastDepth (GameObject go)
	{
		UIWidget w = go.GetComponent<UIWidget>();
		if (w != null) return w.raycastDepth;
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return 0;
		int depth = int.MinValue;
		foreach (UIWidget cw in widgets)
			if (cw.enabled) depth = Mathf.Max(depth, cw.raycastDepth);
		return depth;
	}
}
