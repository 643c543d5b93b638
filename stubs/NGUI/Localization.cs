// Stands in for NGUI's Localization: a table of texts by key, one column per language, loaded from
// a CSV file (header row "KEY,<language>,<language>...", then one row per key; a quoted field may
// hold commas, line breaks and doubled quotes) or, with LoadSCSV, the same with semicolons.
// Choosing a language sends OnLocalize to every active script; Get(key) answers in that language,
// or the key itself when the key or the language is unknown.
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public static class Localization
{
	static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
	static string[] mLanguages = null;
	static int mLanguageIndex = -1;
	static string mLanguage;

	public static bool localizationHasBeenSet { get { return mDictionary.Count > 0; } }

	/// <summary>The loaded table: key to the texts of every language, in header order.</summary>
	public static Dictionary<string, string[]> dictionary { get { return mDictionary; } }

	/// <summary>The language names of the loaded table's header.</summary>
	public static string[] knownLanguages { get { return mLanguages; } }

	/// <summary>The chosen language (first read from the saved "Language" preference). Setting a
	/// different one selects its column and sends OnLocalize to every active script.</summary>
	public static string language
	{
		get
		{
			if (string.IsNullOrEmpty(mLanguage))
			{
				mLanguage = PlayerPrefs.GetString("Language", mLanguages != null && mLanguages.Length > 0 ? mLanguages[0] : "English");
				SelectLanguage(mLanguage);
			}
			return mLanguage;
		}
		set
		{
			if (mLanguage != value)
			{
				mLanguage = value;
				if (!SelectLanguage(value)) PlayerPrefs.DeleteKey("Language");
			}
		}
	}

	static bool SelectLanguage (string value)
	{
		mLanguageIndex = -1;
		if (mLanguages == null || string.IsNullOrEmpty(value)) return false;

		for (int i = 0; i < mLanguages.Length; ++i)
		{
			if (mLanguages[i] == value)
			{
				mLanguageIndex = i;
				PlayerPrefs.SetString("Language", value);
				Engine.SendToAll("OnLocalize");
				return true;
			}
		}
		return false;
	}

	public static bool LoadCSV (TextAsset asset) { return asset != null && Load(asset.text, ','); }

	public static bool LoadCSV (byte[] bytes) { return bytes != null && Load(Decode(bytes), ','); }

	/// <summary>Loads a table separated by semicolons; a header without any falls back to commas.</summary>
	public static bool LoadSCSV (TextAsset asset) { return asset != null && Load(asset.text, ';'); }

	public static bool LoadSCSV (byte[] bytes) { return bytes != null && Load(Decode(bytes), ';'); }

	static string Decode (byte[] bytes)
	{
		string s = Encoding.UTF8.GetString(bytes);
		return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
	}

	static bool Load (string text, char separator)
	{
		if (string.IsNullOrEmpty(text)) return false;
		if (text[0] == '\uFEFF') text = text.Substring(1);

		int headerEnd = text.IndexOf('\n');
		string header = headerEnd < 0 ? text : text.Substring(0, headerEnd);
		if (header.IndexOf(separator) < 0 && header.IndexOf(',') >= 0) separator = ',';

		List<List<string>> rows = ParseRows(text, separator);
		if (rows.Count == 0 || rows[0].Count < 2) return false;

		List<string> head = rows[0];
		mLanguages = new string[head.Count - 1];
		for (int i = 1; i < head.Count; ++i) mLanguages[i - 1] = head[i].Trim();

		mDictionary.Clear();
		for (int r = 1; r < rows.Count; ++r)
		{
			List<string> row = rows[r];
			if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;

			string[] vals = new string[mLanguages.Length];
			for (int i = 0; i < vals.Length; ++i)
				vals[i] = (i + 1 < row.Count) ? row[i + 1].Replace("\\n", "\n") : "";
			mDictionary[row[0]] = vals;
		}

		// The chosen language is selected again in the new table, so shown texts are renewed
		SelectLanguage(mLanguage);
		return true;
	}

	// Splits the text into rows of fields; quotes allow separators and line breaks in a field.
	static List<List<string>> ParseRows (string text, char separator)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool inQuotes = false;
		bool any = false;

		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];

			if (inQuotes)
			{
				if (c == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); ++i; }
					else inQuotes = false;
				}
				else field.Append(c);
			}
			else if (c == '"') { inQuotes = true; any = true; }
			else if (c == separator) { row.Add(field.ToString()); field.Length = 0; any = true; }
			else if (c == '\r') { }
			else if (c == '\n')
			{
				if (any || field.Length > 0) row.Add(field.ToString());
				if (row.Count > 0) rows.Add(row);
				row = new List<string>();
				field.Length = 0;
				any = false;
			}
			else { field.Append(c); any = true; }
		}

		if (any || field.Length > 0) row.Add(field.ToString());
		if (row.Count > 0) rows.Add(row);
		return rows;
	}

	/// <summary>The text for key in the chosen language; the key itself when it is unknown.</summary>
	public static string Get (string key)
	{
		if (string.IsNullOrEmpty(mLanguage)) { string l = language; }
		if (key == null) return null;

		string[] vals;
		if (mLanguageIndex != -1 && mDictionary.TryGetValue(key, out vals) && mLanguageIndex < vals.Length)
			return vals[mLanguageIndex];
		return key;
	}

	public static bool Exists (string key) { return key != null && mDictionary.ContainsKey(key); }
}
