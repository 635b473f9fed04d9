// Stand-in for Unity's Application, PlayerPrefs, Screen, Time, Debug, ScriptableObject, the inspector attributes and the
// device keyboard; the browser and the store are host programs, so OpenURL prints the address.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
    public enum SystemLanguage { English = 10, Portuguese = 28 }

    public static class Application {
        public static int loadedLevel { get; internal set; }
        /// <summary>
        /// Only stores the index in Engine.pendingLevel, unlike Unity, which loads that scene.
        /// </summary>
        public static void LoadLevel(int index) { Engine.pendingLevel = index; }
        public static void OpenURL(string url) { Console.WriteLine("open " + url); }
        /// <summary>
        /// Read from LANG: any value starting with pt gives Portuguese and all else English, unlike
        /// Unity, which reports the device language.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("pt", StringComparison.OrdinalIgnoreCase)
                ? SystemLanguage.Portuguese : SystemLanguage.English;
        /// <summary>
        /// The folder comes from RUBIK_DATA, else .rubikcube in the user's home, and it is created
        /// on every read.
        /// </summary>
        public static string persistentDataPath {
            get {
                string p = Environment.GetEnvironmentVariable("RUBIK_DATA");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".rubikcube");
                Directory.CreateDirectory(p);
                return p;
            }
        }
    }

    public static class PlayerPrefs {
        static Dictionary<string, string> prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        static Dictionary<string, string> Prefs {
            get {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath)) {
                        int i = line.IndexOf('=');
                        if (i > 0) prefs[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                    }
                return prefs;
            }
        }
        internal static void Clear() { prefs = null; }

        public static int GetInt(string key, int defaultValue = 0) =>
            Prefs.TryGetValue(key, out string v) && int.TryParse(v, out int r) ? r : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Prefs.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out float r) ? r : defaultValue;
        /// <summary>
        /// Each Set writes the whole file at once, whereas Unity writes only on Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); Save(); }
        public static void SetFloat(string key, float value) { Prefs[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); Save(); }
        public static void Save() {
            var lines = new List<string>();
            foreach (var kv in Prefs) lines.Add(Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value));
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Screen {
        public static int width = 720, height = 1280;
        public static float dpi = 320f;
        public static bool fullScreen = true;
    }

    public static class Time {
        /// <summary>
        /// The time is the frame count over 60 with a fixed 1/60 s step, not the wall clock that
        /// Unity uses.
        /// </summary>
        internal static double timeD => Engine.frame / 60.0;
        public static float time => (float)timeD;
        public static float deltaTime => 1f / 60f;
    }

    public static class Debug {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
    }

    public static class TouchScreenKeyboard {
        public static bool hideInput;
    }

    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute {
        public string fileName, menuName;
        public int order;
    }
}
