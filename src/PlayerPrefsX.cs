using System;
using UnityEngine;

// The game's PlayerPrefs helper for bools and arrays. An array is one string under its key: ints
// joined with '|', bools as a run of '0'/'1'. A missing key gives an empty array, or defaultSize
// copies of defaultValue.
public static class PlayerPrefsX
{
	public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
	public static bool GetBool(string key) { return PlayerPrefs.GetInt(key, 0) == 1; }
	public static bool GetBool(string key, bool defaultValue) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }

	public static void SetIntArray(string key, int[] values) { PlayerPrefs.SetString(key, string.Join("|", values)); }
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
	{
		string s = PlayerPrefs.GetString(key, "");
		return s == "" ? Filled(defaultValue, defaultSize) : Array.ConvertAll(s.Split('|'), int.Parse);
	}

	public static void SetBoolArray(string key, bool[] values) { PlayerPrefs.SetString(key, string.Concat(Array.ConvertAll(values, b => b ? "1" : "0"))); }
	public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
	{
		string s = PlayerPrefs.GetString(key, "");
		return s == "" ? Filled(defaultValue, defaultSize) : Array.ConvertAll(s.ToCharArray(), c => c == '1');
	}

	static T[] Filled<T>(T value, int size)
	{
		T[] a = new T[size];
		for (int i = 0; i < size; i++) a[i] = value;
		return a;
	}
}
