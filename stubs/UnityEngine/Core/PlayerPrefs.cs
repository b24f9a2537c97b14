// Stand-in for Unity's PlayerPrefs: ints, floats and strings kept in a JSON file under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Device.PersistentDataPath, "PlayerPrefs.json"); } }

        static Store Current
        {
            get
            {
                if (store == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    store = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(loadedFrom)) : new Store();
                }
                return store;
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Current));
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Current.Ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Current.Floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Current.Strings.TryGetValue(key, out string v) ? v : defaultValue; }

        /// <summary>
        /// Each Set and DeleteKey writes the whole file at once, whereas Unity keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); Current.Ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); Current.Floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Current.Strings[key] = value; Save(); }

        public static bool HasKey(string key)
        {
            return Current.Ints.ContainsKey(key) || Current.Floats.ContainsKey(key) || Current.Strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Remove(key);
            Save();
        }

        static void Remove(string key)
        {
            Current.Ints.Remove(key);
            Current.Floats.Remove(key);
            Current.Strings.Remove(key);
        }

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }
    }
}
