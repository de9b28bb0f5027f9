// Stand-in for the engine's PlayerPrefs: keys kept in a JSON file under Application.persistentDataPath, written on Save and on quit.
// The file is named "prefs" (as the engine's on Linux), not *.json: the level editor saves its levels in that folder's root
// and its level browser reads every *.json file there as a level.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_Values;
        private static string s_LoadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "prefs");

        private static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                // Unlike the engine, which reads its store once per run, the store is reread
                // whenever persistentDataPath names another folder, and values not yet saved are
                // dropped then.
                if (s_Values == null || s_LoadedFrom != path)
                {
                    s_Values = new Dictionary<string, object>();
                    s_LoadedFrom = path;
                    if (File.Exists(path))
                    {
                        var stored = JsonConvert.DeserializeObject<Dictionary<string, StoredValue>>(File.ReadAllText(path));
                        foreach (var pair in stored)
                        {
                            s_Values[pair.Key] = pair.Value.Type switch
                            {
                                "int" => Convert.ToInt32(pair.Value.Value),
                                "float" => Convert.ToSingle(pair.Value.Value),
                                _ => (object)Convert.ToString(pair.Value.Value)
                            };
                        }
                    }
                }
                return s_Values;
            }
        }

        private sealed class StoredValue
        {
            public string Type;
            public object Value;
        }

        public static void SetInt(string key, int value) { lock (typeof(PlayerPrefs)) Values[key] = value; }
        public static void SetFloat(string key, float value) { lock (typeof(PlayerPrefs)) Values[key] = value; }
        public static void SetString(string key, string value) { lock (typeof(PlayerPrefs)) Values[key] = value ?? string.Empty; }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) { lock (typeof(PlayerPrefs)) return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) { lock (typeof(PlayerPrefs)) return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) => GetString(key, string.Empty);
        public static string GetString(string key, string defaultValue) { lock (typeof(PlayerPrefs)) return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

        public static bool HasKey(string key) { lock (typeof(PlayerPrefs)) return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (typeof(PlayerPrefs)) Values.Remove(key); }
        public static void DeleteAll() { lock (typeof(PlayerPrefs)) Values.Clear(); }

        public static void Save()
        {
            lock (typeof(PlayerPrefs))
            {
                if (s_Values == null) return;
                var stored = new Dictionary<string, StoredValue>();
                foreach (var pair in s_Values)
                {
                    string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                    stored[pair.Key] = new StoredValue { Type = type, Value = pair.Value };
                }
                File.WriteAllText(s_LoadedFrom, JsonConvert.SerializeObject(stored, Formatting.Indented));
            }
        }

        /// <summary>Drops what is held in memory, as a restart of the program does; unsaved changes are lost.</summary>
        internal static void Reload() { lock (typeof(PlayerPrefs)) s_Values = null; }
    }
}
