// Stand-in for Unity's engine (part of the UnityEngine stand-in): PlayerPrefs, a real key-value store written to
// playerprefs.json in the folder named by UNITY_PLAYERPREFS_DIR (default: the temp folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values;
        static string s_file;

        internal static string Folder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_DIR");
                return string.IsNullOrEmpty(dir) ? Path.GetTempPath() : dir;
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                string file = Path.Combine(Folder, "playerprefs.json");
                if (s_values != null && file == s_file) return s_values;
                s_file = file;
                s_values = new Dictionary<string, object>();
                if (File.Exists(file))
                {
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                    {
                        foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                        {
                            JsonElement e = p.Value;
                            string type = e.GetProperty("type").GetString();
                            JsonElement v = e.GetProperty("value");
                            if (type == "int") s_values[p.Name] = v.GetInt32();
                            else if (type == "float") s_values[p.Name] = v.GetSingle();
                            else s_values[p.Name] = v.GetString();
                        }
                    }
                }
                return s_values;
            }
        }

        static void Write()
        {
            Dictionary<string, object> values = Values;
            Directory.CreateDirectory(Path.GetDirectoryName(s_file));
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true }))
                {
                    w.WriteStartObject();
                    foreach (KeyValuePair<string, object> p in values)
                    {
                        w.WriteStartObject(p.Key);
                        if (p.Value is int i) { w.WriteString("type", "int"); w.WriteNumber("value", i); }
                        else if (p.Value is float f) { w.WriteString("type", "float"); w.WriteNumber("value", f); }
                        else { w.WriteString("type", "string"); w.WriteString("value", (string)p.Value); }
                        w.WriteEndObject();
                    }
                    w.WriteEndObject();
                }
                File.WriteAllBytes(s_file, ms.ToArray());
            }
        }

        static void Set(string key, object value) { Values[key] = value; Write(); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float f ? f : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Write(); }
        public static void DeleteAll() { Values.Clear(); Write(); }
        public static void Save() { Write(); }
    }
}
