// Stands in for PlayerPrefsX (the community ArrayPrefs2 helper): bools and arrays kept through
// UnityEngine.PlayerPrefs. Bools are ints 1/0; arrays are comma-separated invariant-culture
// strings (floats in round-trip form).
using System;
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool SetBool(string name, bool value)
	{
		PlayerPrefs.SetInt(name, value ? 1 : 0);
		return true;
	}

	public static bool GetBool(string name, bool defaultValue)
	{
		if (!PlayerPrefs.HasKey(name))
			return defaultValue;
		return PlayerPrefs.GetInt(name) == 1;
	}

	public static bool SetIntArray(string key, int[] intArray)
	{
		string[] parts = new string[intArray.Length];
		for (int i = 0; i < intArray.Length; i++)
			parts[i] = intArray[i].ToString(CultureInfo.InvariantCulture);
		PlayerPrefs.SetString(key, string.Join(",", parts));
		return true;
	}

	/// <summary>
	/// Without a stored value: an array of defaultSize entries, each defaultValue.
	/// </summary>
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			int[] result = new int[defaultSize];
			for (int i = 0; i < defaultSize; i++)
				result[i] = defaultValue;
			return result;
		}
		string[] parts = Split(PlayerPrefs.GetString(key));
		int[] values = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
			values[i] = int.Parse(parts[i], CultureInfo.InvariantCulture);
		return values;
	}

	public static bool SetFloatArray(string key, float[] floatArray)
	{
		string[] parts = new string[floatArray.Length];
		for (int i = 0; i < floatArray.Length; i++)
			parts[i] = floatArray[i].ToString("R", CultureInfo.InvariantCulture);
		PlayerPrefs.SetString(key, string.Join(",", parts));
		return true;
	}

	/// <summary>
	/// Without a stored value: an array of defaultSize entries, each defaultValue.
	/// </summary>
	public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			float[] result = new float[defaultSize];
			for (int i = 0; i < defaultSize; i++)
				result[i] = defaultValue;
			return result;
		}
		string[] parts = Split(PlayerPrefs.GetString(key));
		float[] values = new float[parts.Length];
		for (int i = 0; i < parts.Length; i++)
			values[i] = float.Parse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture);
		return values;
	}

	static string[] Split(string stored)
	{
		if (string.IsNullOrEmpty(stored))
			return new string[0];
		return stored.Split(',');
	}
}
