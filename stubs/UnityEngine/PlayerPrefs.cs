// Stand-in for UnityEngine.PlayerPrefs: kept in <persistentDataPath>/playerprefs.json, loaded lazily (again when that
// path changes), written on each change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> prefs;
        private static string loadedPath;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        private static Dictionary<string, string> Prefs
        {
            get
            {
                string path = FilePath;
                if (prefs == null || loadedPath != path)
                {
                    loadedPath = path;
                    prefs = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : null;
                    prefs = prefs ?? new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            string s;
            int v;
            return Prefs.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string s;
            float v;
            return Prefs.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            string s;
            return Prefs.TryGetValue(key, out s) ? s : defaultValue;
        }

        public static void SetInt(string key, int value) { Store(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Store(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Store(key, value); }

        /// <summary>
        /// Every set rewrites the whole table to the JSON file at once. Unity keeps changes in
        /// memory and writes them on quit or on PlayerPrefs.Save, and on Windows it keeps them in
        /// the registry rather than in a file under persistentDataPath.
        /// </summary>
        private static void Store(string key, string value)
        {
            Prefs[key] = value;
            File.WriteAllText(loadedPath, JsonConvert.SerializeObject(prefs, Formatting.Indented));
        }
    }
}
