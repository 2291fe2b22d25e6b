// Stand-in for the Unity engine: PlayerPrefs kept in one JSON file (EngineHost.PrefsPath, written on every change) and JsonUtility.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
        static Store store;
        static Store S => store ??= Read();

        internal static void Load() => store = Read();

        static Store Read()
        {
            var p = EngineHost.PrefsPath;
            return p != null && File.Exists(p) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(p), options) : new Store();
        }

        static void Write()
        {
            if (EngineHost.PrefsPath != null) File.WriteAllText(EngineHost.PrefsPath, JsonSerializer.Serialize(S, options));
        }

        static void Put<T>(Dictionary<string, T> d, string key, T value)
        {
            S.ints.Remove(key);
            S.floats.Remove(key);
            S.strings.Remove(key);
            d[key] = value;
            Write();
        }

        public static void SetInt(string key, int value) => Put(S.ints, key, value);
        public static void SetFloat(string key, float value) => Put(S.floats, key, value);
        public static void SetString(string key, string value) => Put(S.strings, key, value);
        public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => S.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
        public static void Save() => Write();

        public static void DeleteKey(string key)
        {
            S.ints.Remove(key);
            S.floats.Remove(key);
            S.strings.Remove(key);
            Write();
        }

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

        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            for (int i = info.Properties.Count - 1; i >= 0; i--)
                if (!(info.Properties[i].AttributeProvider is FieldInfo f) || f.IsDefined(typeof(System.NonSerializedAttribute))) info.Properties.RemoveAt(i);
        }

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions(options) { WriteIndented = prettyPrint });
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
        public static object FromJson(string json, System.Type type) => JsonSerializer.Deserialize(json, type, options);
    }
}
