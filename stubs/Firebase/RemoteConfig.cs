// Stand-in for Firebase Remote Config (Firebase.RemoteConfig): values are the defaults the game sets, overridden by
// Assets/StreamingAssets/remote_config.json (a flat JSON object) when that file exists; fetching re-reads that file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        private readonly string value;

        internal ConfigValue(string value) { this.value = value; }

        public bool BooleanValue { get { return value != null && (value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase)); } }
        public long LongValue { get { long v; return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0L; } }
    }

    public static class FirebaseRemoteConfig
    {
        private static readonly Dictionary<string, string> defaults = new Dictionary<string, string>();
        private static Dictionary<string, string> fetched = new Dictionary<string, string>();
        private static Dictionary<string, string> active = ReadFile();

        public static void SetDefaults(IDictionary<string, object> values)
        {
            foreach (KeyValuePair<string, object> pair in values)
                defaults[pair.Key] = ToText(pair.Value);
        }

        public static ConfigValue GetValue(string key)
        {
            string value;
            if (!active.TryGetValue(key, out value))
                defaults.TryGetValue(key, out value);
            return new ConfigValue(value);
        }

        public static Task FetchAsync()
        {
            fetched = ReadFile();
            // Unlike Firebase, nothing goes over the network: the file is read at once and the
            // task is returned already complete.
            return Task.CompletedTask;
        }

        public static bool ActivateFetched()
        {
            active = fetched;
            // Always true in this stub, whereas Firebase returns false when no newly fetched
            // values were activated.
            return true;
        }

        private static Dictionary<string, string> ReadFile()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            string path = Path.Combine(UnityEngine.Application.streamingAssetsPath, "remote_config.json");
            if (File.Exists(path))
                foreach (KeyValuePair<string, JToken> pair in JObject.Parse(File.ReadAllText(path)))
                    values[pair.Key] = ToText(((JValue)pair.Value).Value);
            return values;
        }

        private static string ToText(object value) { return Convert.ToString(value, CultureInfo.InvariantCulture); }
    }
}
