// Stands in for NGUI's NGUITools: the helpers the game and these stand-ins use (activation,
// children, destruction, widget colliders, stripping of text markup, lookups up the hierarchy).
using UnityEngine;
using System.Text;

public static class NGUITools
{
	public static void SetActive (GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	public static bool GetActive (Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	public static bool GetActive (GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	public static GameObject AddChild (GameObject parent)
	{
		return Attach(new GameObject(), parent);
	}

	public static GameObject AddChild (GameObject parent, GameObject prefab)
	{
		return Attach(Object.Instantiate(prefab) as GameObject, parent);
	}

	/// <summary>Puts go under parent at its origin, on the parent's layer.</summary>
	static GameObject Attach (GameObject go, GameObject parent)
	{
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>Destroys at the end of the frame; a GameObject leaves its parent at once, so grids
	/// and tables stop counting it.</summary>
	public static void Destroy (Object obj)
	{
		if (obj != null)
		{
			if (obj is GameObject) ((GameObject)obj).transform.parent = null;
			Object.Destroy(obj);
		}
	}

	/// <summary>Destroys now.</summary>
	public static void DestroyImmediate (Object obj)
	{
		if (obj != null) Object.DestroyImmediate(obj);
	}

	/// <summary>Adds a BoxCollider sized to the widgets of go (or resizes the one it has).</summary>
	public static BoxCollider AddWidgetCollider (GameObject go)
	{
		if (go == null) return null;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		UpdateWidgetCollider(box);
		return box;
	}

	public static void UpdateWidgetCollider (GameObject go)
	{
		if (go != null) UpdateWidgetCollider(go.GetComponent<BoxCollider>());
	}

	public static void UpdateWidgetCollider (BoxCollider box)
	{
		if (box == null) return;
		GameObject go = box.gameObject;
		UIWidget w = go.GetComponent<UIWidget>();

		if (w != null)
		{
			Vector4 dr = w.drawingDimensions;
			box.center = new Vector3((dr.x + dr.z) * 0.5f, (dr.y + dr.w) * 0.5f);
			box.size = new Vector3(dr.z - dr.x, dr.w - dr.y);
		}
		else
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform);
			box.center = b.center;
			box.size = new Vector3(b.size.x, b.size.y, 0f);
		}
	}

	/// <summary>Removes NGUI markup: [RRGGBB], [RRGGBBAA], [AA], [-], [b] [i] [u] [s] [c] [sub]
	/// [sup], their closing forms, [url=...] and [/url].</summary>
	public static string StripSymbols (string text)
	{
		if (text == null) return null;
		StringBuilder sb = new StringBuilder(text.Length);

		for (int i = 0; i < text.Length; )
		{
			if (text[i] == '[')
			{
				int close = text.IndexOf(']', i + 1);
				if (close > i && IsSymbol(text.Substring(i + 1, close - i - 1)))
				{
					i = close + 1;
					continue;
				}
			}
			sb.Append(text[i]);
			++i;
		}
		return sb.ToString();
	}

	static bool IsSymbol (string s)
	{
		switch (s)
		{
			case "-": case "b": case "i": case "u": case "s": case "c": case "sub": case "sup":
			case "/b": case "/i": case "/u": case "/s": case "/c": case "/sub": case "/sup": case "/url":
				return true;
		}
		if (s.StartsWith("url=")) return true;
		if (s.Length != 2 && s.Length != 6 && s.Length != 8) return false;
		foreach (char c in s)
			if (!((c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F'))) return false;
		return true;
	}

	/// <summary>The object's path from the top of its hierarchy, names joined by '/'.</summary>
	public static string GetHierarchy (GameObject obj)
	{
		if (obj == null) return "";
		string path = obj.name;

		for (Transform t = obj.transform.parent; t != null; t = t.parent)
			path = t.name + "/" + path;
		return path;
	}

	public static T FindInParents<T> (GameObject go) where T : Component
	{
		if (go == null) return null;
		return FindInParents<T>(go.transform);
	}

	/// <summary>The first T on trans or above it.</summary>
	public static T FindInParents<T> (Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>The camera that draws the given layer: a UI camera first, then any camera.</summary>
	public static Camera FindCameraForLayer (int layer)
	{
		int layerMask = 1 << layer;

		foreach (UICamera uc in UICamera.list)
		{
			Camera cam = uc != null ? uc.cachedCamera : null;
			if (cam != null && (cam.cullingMask & layerMask) != 0) return cam;
		}

		foreach (Camera cam in Camera.allCameras)
			if (cam != null && (cam.cullingMask & layerMask) != 0) return cam;
		return null;
	}

	/// <summary>The centres of the camera's view sides (left, top, right, bottom) halfway between
	/// its clip planes, in relativeTo's space.</summary>
	public static Vector3[] GetSides (Camera cam, Transform relativeTo)
	{
		float depth = Mathf.Lerp(cam.nearClipPlane, cam.farClipPlane, 0.5f);
		Vector3[] sides = new Vector3[4];
		sides[0] = cam.ViewportToWorldPoint(new Vector3(0f, 0.5f, depth));
		sides[1] = cam.ViewportToWorldPoint(new Vector3(0.5f, 1f, depth));
		sides[2] = cam.ViewportToWorldPoint(new Vector3(1f, 0.5f, depth));
		sides[3] = cam.ViewportToWorldPoint(new Vector3(0.5f, 0f, depth));

		if (relativeTo != null)
			for (int i = 0; i < 4; ++i) sides[i] = relativeTo.InverseTransformPoint(sides[i]);
		return sides;
	}

	public static void SetDirty (Object obj) { }
}
