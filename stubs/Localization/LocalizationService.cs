// Stand-in for the Localization asset (namespace Localization): texts from Assets/Resources/Localization/<Language>.txt,
// one "key=text" line each ("\n" = line break, '#' comments); a key missing in the chosen language falls back to
// English, a key missing in English answers "[ERROR KEY <key>]".
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Localization
{
    public class LocalizationService
    {
        private const string DEFAULT_LANGUAGE = "English";
        private static readonly LocalizationService instance = new LocalizationService();
        private readonly Dictionary<string, Dictionary<string, string>> texts = new Dictionary<string, Dictionary<string, string>>();

        public static LocalizationService Instance { get { return instance; } }

        /// <summary>The current language, a SystemLanguage name.</summary>
        public string Localization { get; set; } = DEFAULT_LANGUAGE;

        public string GetTextByKey(string key)
        {
            string text;
            if (TextsOf(Localization).TryGetValue(key, out text) || TextsOf(DEFAULT_LANGUAGE).TryGetValue(key, out text))
                return text;
            return "[ERROR KEY " + key + "]";
        }

        private Dictionary<string, string> TextsOf(string language)
        {
            string path = Path.Combine(Application.dataPath, "Resources", "Localization", language + ".txt");
            Dictionary<string, string> table;
            if (texts.TryGetValue(path, out table))
                return table;
            table = new Dictionary<string, string>();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int separator = line.IndexOf('=');
                    if (separator <= 0 || line.TrimStart().StartsWith("#"))
                        continue;
                    table[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Replace("\\n", "\n");
                }
            }
            texts[path] = table;
            return table;
        }
    }
}
