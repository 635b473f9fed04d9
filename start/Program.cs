// The start program: loads the main menu, then runs one command a line, from standard input or from
// the file given as first argument, until the input ends; then quits, as the player does (OnDestroy saves).
// Standard output is the screen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
    public static void Main(string[] args) {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Commands.Start();
        string line;
        while ((line = input.ReadLine()) != null) {
            Commands.Run(line);
        }
        Engine.Quit();
    }
}

/// <summary>
/// The commands, what a player does on the phone:
///   tap &lt;object&gt; &lt;method&gt; [argument]   a button: calls the public method on the component of the named
///                                    active object that has it (the argument, the rest of the line, is
///                                    converted to the method's parameter type), then runs a frame
///   type &lt;object&gt; &lt;text&gt;              the keyboard: sets the text of the named active InputField or Text
///   drag &lt;x1&gt; &lt;y1&gt; &lt;x2&gt; &lt;y2&gt;           one finger down, moved over 10 frames, lifted; then 0.75 s, so that
///                                    a layer turn it starts has ended (drag x y x y taps the screen)
///   pinch &lt;in|out&gt;                   two fingers closing (zoom out) or spreading (zoom in) at the centre
///   key &lt;KeyCode&gt;                    a key held for one frame (Escape is the phone's back key)
///   pause                            the app sent to the background (home key) and brought back
///   wait &lt;seconds&gt;                   frames for that much game time
///   screen                           the text of every active Text, one line each: "name: text"
///   screen objects                   every active object with a renderer: name, world position, pixel
/// Screen pixels count from the bottom left of the 720 x 1280 screen.
/// </summary>
public static class Commands {
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;

    /// <summary>Registers the scenes, loads the main menu and runs its first frame.</summary>
    public static void Start() {
        Scenes.Register();
        Engine.LoadLevelNow(0);
        Engine.Frame();
    }

    public static void Run(string line) {
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) {
            return;
        }
        try {
            Run(words, line);
        } catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException) {
            Console.WriteLine("error: bad argument in " + line.Trim());
        }
    }

    static void Run(string[] words, string line) {
        switch (words[0]) {
            case "tap":
                if (words.Length < 3) { Console.WriteLine("error: tap <object> <method> [argument]"); return; }
                Tap(words[1], words[2], words.Length > 3 ? Rest(line, 3) : null);
                break;
            case "type":
                if (words.Length < 2) { Console.WriteLine("error: type <object> <text>"); return; }
                Type(words[1], words.Length > 2 ? Rest(line, 2) : "");
                break;
            case "drag":
                if (words.Length < 5) { Console.WriteLine("error: drag <x1> <y1> <x2> <y2>"); return; }
                Drag(ParseFloat(words[1]), ParseFloat(words[2]), ParseFloat(words[3]), ParseFloat(words[4]));
                break;
            case "pinch":
                Pinch(words.Length > 1 && words[1] == "out");
                break;
            case "key":
                if (words.Length < 2 || !Enum.TryParse(words[1], true, out KeyCode key)) { Console.WriteLine("error: key <KeyCode>"); return; }
                Engine.PressKey(key);
                Step();
                break;
            case "pause":
                Engine.SendApplicationPause(true);
                Step();
                Engine.SendApplicationPause(false);
                Step();
                break;
            case "wait":
                Engine.RunSeconds(words.Length > 1 ? ParseFloat(words[1]) : 1f);
                break;
            case "screen":
                if (words.Length > 1 && words[1] == "objects") ScreenObjects(); else Screen();
                break;
            default:
                Console.WriteLine("error: unknown command " + words[0]);
                break;
        }
    }

    static float ParseFloat(string s) => float.Parse(s, inv);

    static string Rest(string line, int words) {
        string s = line.Trim();
        for (int i = 0; i < words; i++) {
            s = s.Substring(s.IndexOfAny(new[] { ' ', '\t' })).TrimStart();
        }
        return s;
    }

    static GameObject[] Active(string name) =>
        Engine.AllObjects.Where(g => g.name == name && g.activeInHierarchy).ToArray();

    /// <summary>Runs a frame; when it loaded a scene, runs that scene's first frame too.</summary>
    static void Step() {
        int level = Application.loadedLevel;
        Engine.Frame();
        if (Application.loadedLevel != level) {
            Engine.Frame();
        }
    }

    /// <summary>The store's answers come from RubikIAPManager (billing), never from a button.</summary>
    static readonly string[] storeAnswers = { "PurchaseSuccess", "PurchaseFailed", "RestorePurchaseSuccessful" };

    public static void Tap(string objectName, string methodName, string argument = null) {
        if (storeAnswers.Contains(methodName)) {
            Console.WriteLine("error: " + methodName + " is the store's answer, not a button");
            return;
        }
        GameObject[] found = Active(objectName);
        if (found.Length == 0) {
            Console.WriteLine("error: no active object " + objectName);
            return;
        }
        foreach (GameObject g in found) {
            foreach (MonoBehaviour c in g.GetComponentsInChildren<MonoBehaviour>(true).Where(x => x.gameObject == g)) {
                MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .Where(x => x.Name == methodName && Fits(x, argument != null))
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                if (m == null) {
                    continue;
                }
                object[] args = m.GetParameters().Select((p, i) =>
                    i == 0 && argument != null ? Convert(argument, p.ParameterType) : p.DefaultValue).ToArray();
                try {
                    m.Invoke(c, args);
                } catch (TargetInvocationException e) {
                    Debug.LogException(e.InnerException);
                }
                Step();
                return;
            }
        }
        Console.WriteLine("error: " + objectName + " has no public method " + methodName + (argument != null ? " taking an argument" : ""));
    }

    static bool Fits(MethodInfo m, bool hasArgument) {
        ParameterInfo[] ps = m.GetParameters();
        int needed = ps.Count(p => !p.IsOptional);
        return hasArgument ? ps.Length >= 1 && needed <= 1 : needed == 0;
    }

    static object Convert(string s, System.Type t) {
        if (t.IsEnum) return Enum.Parse(t, s, true);
        if (t == typeof(string)) return s;
        return System.Convert.ChangeType(s, t, inv);
    }

    public static void Type(string objectName, string text) {
        foreach (GameObject g in Active(objectName)) {
            InputField field = g.GetComponent<InputField>();
            Text label = g.GetComponent<Text>();
            if (field != null) { field.text = text; return; }
            if (label != null) { label.text = text; return; }
        }
        Console.WriteLine("error: no active " + objectName + " to type into");
    }

    public static void Drag(float x1, float y1, float x2, float y2) {
        Engine.TouchDown(0, new Vector2(x1, y1));
        Engine.Frame();
        for (int i = 1; i <= 10; i++) {
            Engine.TouchMove(0, new Vector2(x1 + (x2 - x1) * i / 10f, y1 + (y2 - y1) * i / 10f));
            Engine.Frame();
        }
        Engine.TouchUp(0);
        Engine.RunSeconds(0.75f);
    }

    /// <summary>Two fingers 300 pixels apart at the centre close to 100 or spread to 500.</summary>
    public static void Pinch(bool spread) {
        Vector2 c = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
        float from = 150f, to = spread ? 250f : 50f;
        Engine.TouchDown(0, c - new Vector2(0, from));
        Engine.TouchDown(1, c + new Vector2(0, from));
        Engine.Frame();
        for (int i = 1; i <= 10; i++) {
            float d = from + (to - from) * i / 10f;
            Engine.TouchMove(0, c - new Vector2(0, d));
            Engine.TouchMove(1, c + new Vector2(0, d));
            Engine.Frame();
        }
        Engine.TouchUp(0);
        Engine.TouchUp(1);
        Engine.RunSeconds(0.5f);
    }

    public static void Screen() {
        foreach (GameObject g in Engine.AllObjects.Where(g => g.activeInHierarchy).ToArray()) {
            Text t = g.GetComponent<Text>();
            if (t != null && t.enabled && !string.IsNullOrEmpty(t.text)) {
                Console.WriteLine(g.name + ": " + t.text.Replace("\n", "\\n"));
            }
        }
    }

    /// <summary>Each drawn object: its name (with its parent's, below a root's child), world position and pixel.</summary>
    public static void ScreenObjects() {
        Camera cam = Camera.main;
        foreach (GameObject g in Engine.AllObjects.Where(g => g.activeInHierarchy).ToArray()) {
            Renderer r = g.GetComponent<Renderer>();
            if (r == null || !r.enabled) {
                continue;
            }
            Transform t = g.transform, p = t.parent;
            string name = p != null && p.parent != null ? p.name + "/" + g.name : g.name;
            Vector3 w = t.position;
            string line = name + ": " + string.Format(inv, "({0:F2}, {1:F2}, {2:F2})", w.x, w.y, w.z);
            if (cam != null) {
                Vector3 v = Quaternion.Inverse(cam.transform.rotation) * (w - cam.transform.position);
                float tan = (float)Math.Tan(cam.fieldOfView * Math.PI / 360.0);
                float h = UnityEngine.Screen.height, wd = UnityEngine.Screen.width;
                if (v.z > 0) {
                    line += string.Format(inv, " at {0:F0},{1:F0}", (v.x / v.z / (tan * wd / h) + 1f) * wd / 2f, (v.y / v.z / tan + 1f) * h / 2f);
                }
            }
            if (r.sharedMaterial != null && r.sharedMaterial.name != "") {
                line += " " + r.sharedMaterial.name;
            }
            Console.WriteLine(line);
        }
    }
}
