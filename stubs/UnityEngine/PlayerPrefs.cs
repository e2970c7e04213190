// Stand-in for Unity's PlayerPrefs: keys of int, float or string kept in memory, read lazily from and written by Save()
// to <data folder>/playerprefs.json ({"ints":{..},"floats":{..},"strings":{..}}). A Get of another type gives the default.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Nothing is written when the program ends in this stub, unlike Unity, which also saves the
    /// prefs on quit, so changes made after the last Save are lost with the process.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string FilePath => Path.Combine(Application.DataDir, "playerprefs.json");

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return prefs;
                try
                {
                    using var doc = JsonDocument.Parse(File.ReadAllText(FilePath));
                    foreach (var section in doc.RootElement.EnumerateObject())
                        foreach (var p in section.Value.EnumerateObject())
                            prefs[p.Name] = section.Name == "ints" ? p.Value.GetInt32() : section.Name == "floats" ? p.Value.GetSingle() : (object)p.Value.GetString();
                }
                catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is FormatException) { prefs.Clear(); }   // unreadable file: start empty
                return prefs;
            }
        }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteAll() => Prefs.Clear();

        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void SetString(string key, string value) => Prefs[key] = value ?? "";

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void Save()
        {
            using var stream = File.Create(FilePath);
            using var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
            w.WriteStartObject();
            foreach (string section in new[] { "ints", "floats", "strings" })
            {
                w.WriteStartObject(section);
                foreach (var kv in Prefs)
                {
                    if (kv.Value is int i && section == "ints") w.WriteNumber(kv.Key, i);
                    else if (kv.Value is float f && section == "floats") w.WriteNumber(kv.Key, f);
                    else if (kv.Value is string s && section == "strings") w.WriteString(kv.Key, s);
                }
                w.WriteEndObject();
            }
            w.WriteEndObject();
        }

        // EngineHost.Reset (through Application.HostReset): forget what is in memory; the next use reads the file again.
        internal static void HostReset() { prefs = null; }
    }
}
