// Stands in for the engine's text asset (UnityEngine.TextAsset). Made from a string, so the host
// can hand the game its data files.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string m_Text;

		public TextAsset() : this("")
		{
		}

		public TextAsset(string text)
		{
			m_Text = text ?? "";
		}

		public string text { get { return m_Text; } }
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(m_Text); } }

		public override string ToString()
		{
			return m_Text;
		}
	}
}
