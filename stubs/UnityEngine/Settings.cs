// Stand-in host settings (not part of Unity): environment variables read once, overridable by the host (example/tests).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Settings
    {
        private static Dictionary<string, string> values;

        public static string Get(string name, string defaultValue)
        {
            if (values == null)
            {
                values = new Dictionary<string, string>();
                foreach (DictionaryEntry e in Environment.GetEnvironmentVariables())
                    values[(string)e.Key] = (string)e.Value;
            }
            string value;
            return values.TryGetValue(name, out value) && !string.IsNullOrEmpty(value) ? value : defaultValue;
        }

        public static void Set(string name, string value)
        {
            Get(name, null);
            values[name] = value;
        }
    }
}
