// Stand-in for the Unity engine: PlayerPrefs kept in one JSON file (EngineHost.PrefsPath, rewritten on every change) and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine;

public static class PlayerPrefs
{
	class Store
	{
		public Dictionary<string, int> ints = new Dictionary<string, int>();
		public Dictionary<string, string> strings = new Dictionary<string, string>();
	}

	static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
	static Store store;
	static FileStream file;
	static Store S => store ??= Read();

	internal static void Load()
	{
		file?.Dispose();
		file = null;
		store = Read();
	}

	static Store Read() => File.Exists(EngineHost.PrefsPath ?? "") ? JsonSerializer.Deserialize<Store>(File.ReadAllText(EngineHost.PrefsPath), options) : new Store();

	static void Write()
	{
		if (EngineHost.PrefsPath == null) return;
		if (file?.Name != Path.GetFullPath(EngineHost.PrefsPath))
		{
			file?.Dispose();
			file = new FileStream(EngineHost.PrefsPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
		}
		var bytes = JsonSerializer.SerializeToUtf8Bytes(S, options);
		file.Position = 0;
		file.Write(bytes);
		file.SetLength(bytes.Length);
		file.Flush();
	}

	static void Put<T>(Dictionary<string, T> d, string key, T value)
	{
		S.ints.Remove(key);
		S.strings.Remove(key);
		d[key] = value;
		Write();
	}

	public static void SetInt(string key, int value) => Put(S.ints, key, value);
	public static void SetString(string key, string value) => Put(S.strings, key, value);
	public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
	public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
	public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.strings.ContainsKey(key);

	public static void DeleteAll()
	{
		store = new Store();
		Write();
	}
}

public static class JsonUtility
{
	static readonly JsonSerializerOptions options = new JsonSerializerOptions
	{
		IncludeFields = true,
		NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
		TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
	};

	/// <summary>
	/// Only fields are kept, as in Unity's JsonUtility, but only public ones, since these options
	/// include no private fields, unlike Unity, which also writes private fields marked
	/// SerializeField.
	/// </summary>
	static void FieldsOnly(JsonTypeInfo info)
	{
		if (info.Kind != JsonTypeInfoKind.Object) return;
		for (int i = info.Properties.Count - 1; i >= 0; i--)
			if (!(info.Properties[i].AttributeProvider is FieldInfo f) || f.IsDefined(typeof(NonSerializedAttribute))) info.Properties.RemoveAt(i);
	}

	public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
	public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
}
