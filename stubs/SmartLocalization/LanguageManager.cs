// Stand-in for SmartLocalization's LanguageManager: reads the game's own plain language files.
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization {
    /// <summary>
    /// Texts of one language at a time, from Languages/&lt;code&gt;.txt next to the program
    /// (AppContext.BaseDirectory): one "key=value" a line, "\n" in a value is a newline. English
    /// ("en") is loaded until ChangeLanguage picks another.
    /// </summary>
    public class LanguageManager {
        static LanguageManager instance;
        Dictionary<string, string> texts = new Dictionary<string, string>();

        public static LanguageManager Instance {
            get {
                if (instance == null) {
                    instance = new LanguageManager();
                    instance.ChangeLanguage("en");
                }
                return instance;
            }
        }

        /// <summary>Loads that language's file; an unknown code keeps the current language.</summary>
        public void ChangeLanguage(string languageCode) {
            string path = Path.Combine(AppContext.BaseDirectory, "Languages", languageCode + ".txt");
            if (!File.Exists(path)) {
                Console.Error.WriteLine("SmartLocalization: no language file " + path);
                return;
            }
            Dictionary<string, string> loaded = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path)) {
                int eq = line.IndexOf('=');
                if (eq <= 0) {
                    continue;
                }
                loaded[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
            }
            texts = loaded;
        }

        /// <summary>The text for the key in the loaded language, or null for an unknown key.</summary>
        public string GetTextValue(string key) {
            string value;
            if (texts.TryGetValue(key, out value)) {
                return value;
            }
            Console.Error.WriteLine("SmartLocalization: no text for key " + key);
            return null;
        }
    }
}
