// Stand-in for Unity's Input: touches fed by Engine.TouchDown/Move/Up (with touch-to-mouse simulation), Fire1 and keys.
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>
    /// Builds each frame's Touch list from fingers fed by Engine's touch calls (Began, then Moved
    /// or Stationary, then Ended). It mirrors the first touch into mousePosition and Fire1, and a
    /// pressed key reads as down for one frame.
    /// </summary>
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319 }

    public struct Touch {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input {
        class Finger { public int id; public Vector2 pos, framePos; public bool began, up, ended; }
        static readonly List<Finger> fingers = new List<Finger>();
        static readonly List<Touch> touches = new List<Touch>();
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>(), keysNow = new HashSet<KeyCode>();
        static bool fireDown, fireHeld;
        static Vector3 mouse;

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// Names other than Fire1 read false; Unity throws for a button not set up.
        /// </summary>
        public static bool GetButton(string name) => name == "Fire1" && fireHeld;
        public static bool GetButtonDown(string name) => name == "Fire1" && fireDown;
        public static bool GetKeyDown(KeyCode key) => keysNow.Contains(key);

        internal static void BeginFrame() {
            touches.Clear();
            fingers.RemoveAll(f => f.ended);
            foreach (Finger f in fingers) {
                TouchPhase ph;
                if (!f.began) { f.began = true; ph = TouchPhase.Began; }
                else if (f.up) { f.ended = true; ph = TouchPhase.Ended; }
                else ph = (f.pos - f.framePos).sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary;
                f.framePos = f.pos;
                touches.Add(new Touch { fingerId = f.id, position = f.pos, phase = ph });
            }
            keysNow = keysNext;
            keysNext = new HashSet<KeyCode>();
            fireDown = fireHeld = false;
            if (touches.Count > 0) {
                Touch t = touches[0];
                mouse = t.position;
                fireDown = t.phase == TouchPhase.Began;
                fireHeld = t.phase != TouchPhase.Ended;
            }
        }

        internal static void Down(int id, Vector2 p) {
            fingers.RemoveAll(f => f.id == id);
            fingers.Add(new Finger { id = id, pos = p, framePos = p });
            mouse = p;
        }
        internal static void Move(int id, Vector2 p) {
            Finger f = fingers.Find(x => x.id == id && !x.up);
            if (f != null) f.pos = p;
        }
        internal static Vector2 Up(int id) {
            Finger f = fingers.Find(x => x.id == id && !x.up);
            if (f == null) return mouse;
            f.up = true;
            return f.pos;
        }
        internal static void Press(KeyCode key) { keysNext.Add(key); }
        internal static void Clear() {
            fingers.Clear();
            touches.Clear();
            keysNext.Clear();
            keysNow.Clear();
            fireDown = fireHeld = false;
            mouse = Vector3.zero;
        }
    }
}
