// Stand-in for Unity's engine (UnityEngine): PlayerPrefs kept in playerprefs.json in
// Application.persistentDataPath, read on first use and written after every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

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

        static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            WriteIndented = true,
            // Unity stores NaN and infinities too (e.g. a progress of 0/0).
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
        };

        static Store s_Store;
        static string s_Path;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        // Reloads when the persistent data folder has changed since the last load.
        static Store Prefs
        {
            get
            {
                string path = FilePath;
                if (s_Store == null || s_Path != path)
                {
                    s_Path = path;
                    s_Store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), Options) : new Store();
                }
                return s_Store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Prefs.floats.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Prefs.strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(Prefs.ints, key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(Prefs.floats, key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(Prefs.strings, key, value);
        }

        public static bool HasKey(string key)
        {
            Store prefs = Prefs;
            return prefs.ints.ContainsKey(key) || prefs.floats.ContainsKey(key) || prefs.strings.ContainsKey(key);
        }

        public static void Save()
        {
            Store prefs = Prefs;
            string dir = Path.GetDirectoryName(s_Path);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllText(s_Path, JsonSerializer.Serialize(prefs, Options));
        }

        // A key holds one type, as in Unity: the value replaces one of any type.
        static void Set<T>(Dictionary<string, T> values, string key, T value)
        {
            Store prefs = Prefs;
            prefs.ints.Remove(key);
            prefs.floats.Remove(key);
            prefs.strings.Remove(key);
            values[key] = value;
            // Every Set writes the file at once, while Unity keeps changes in memory until Save is
            // called or the application quits.
            Save();
        }
    }
}
