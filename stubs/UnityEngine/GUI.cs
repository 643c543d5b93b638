// Stands in for the engine's immediate-mode GUI (UnityEngine.GUI, RectOffset) and its screen
// elements (GUIElement, GUITexture, GUIText). Nothing is drawn: while the engine runs OnGUI
// (between BeginFrame and EndFrame) each label, box and button is recorded in Recorded, so the
// host can show them; a button answers true when the host's PendingClick names its text.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public struct Entry
		{
			public string kind;
			public string text;
			public Rect rect;
		}

		/// <summary>What the last OnGUI pass drew.</summary>
		public static readonly List<Entry> Recorded = new List<Entry>();

		/// <summary>Text of the button to press in the next OnGUI pass (set by the host).</summary>
		public static string PendingClick;

		static bool recording;

		/// <summary>Called by the engine before it runs OnGUI.</summary>
		public static void BeginFrame()
		{
			Recorded.Clear();
			recording = true;
		}

		/// <summary>Called by the engine after OnGUI; a click no button took is dropped.</summary>
		public static void EndFrame()
		{
			recording = false;
			PendingClick = null;
		}

		static void Add(string kind, string text, Rect position)
		{
			if (recording)
				Recorded.Add(new Entry { kind = kind, text = text, rect = position });
		}

		public static void Label(Rect position, string text)
		{
			Add("Label", text, position);
		}

		public static void Box(Rect position, string text)
		{
			Add("Box", text, position);
		}

		public static bool Button(Rect position, string text)
		{
			Add("Button", text, position);
			if (recording && PendingClick != null && PendingClick == text)
			{
				PendingClick = null;
				return true;
			}
			return false;
		}
	}

	public class RectOffset
	{
		public int left, right, top, bottom;

		public RectOffset()
		{
		}

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}

	public class GUIElement : Behaviour
	{
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class GUITexture : GUIElement
	{
		public Texture texture { get; set; }
		public Rect pixelInset { get; set; }
	}

	public class GUIText : GUIElement
	{
		public string text { get; set; } = "";
	}
}
