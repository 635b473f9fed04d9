// Stand-in for Unity's player loop and scene loading: the engine's own API for the start program and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    /// <summary>
    /// Runs a scripted player loop for tests. RegisterScene stores scene builders, and LoadLevelNow
    /// destroys root objects not kept, then builds the chosen scene; Awake and OnEnable wait until
    /// the whole scene exists. Each Frame sends Start, Update, coroutine steps and LateUpdate, then
    /// flushes destroys and any pending load. RunSeconds counts 60 frames a second, so 0.5 s gives
    /// ceil(30 − 0.0001) = 30 frames. Touch and key calls feed Input, which reads them at the next
    /// Frame.
    /// </summary>
    public static class Engine {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int? pendingLevel;
        internal static int frame;
        static int suspend;     // > 0 while a scene or a copy is being built: Awake and OnEnable wait

        public static void RegisterScene(int index, Action builder) { builders[index] = builder; }

        public static IEnumerable<GameObject> AllObjects => objects.FindAll(g => !g.destroyed);

        // Makes root an asset, as a Unity prefab: outside the scene (never awake, not found, kept across loads);
        // its Instantiate copies are live scene objects, active as the prefab root is.
        public static void MarkPrefab(GameObject root) {
            root.prefab = true;
            root.active = true;
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) objects.Remove(t.gameObject);
        }

        public static void LoadLevelNow(int index) {
            pendingLevel = null;
            FlushDestroy();
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.tr.parentTr == null && !g.keep) DestroyNow(g, true);
            if (!builders.TryGetValue(index, out Action build)) throw new InvalidOperationException("no scene " + index + " registered");
            Application.loadedLevel = index;
            suspend++;
            try { build(); } finally { suspend--; }
            RefreshAll();
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.go.activeInHierarchy) Send(mb, "OnLevelWasLoaded", index);
        }

        public static void Frame() {
            // FixedUpdate and OnGUI are never sent by this loop, unlike Unity's player loop.
            Input.BeginFrame();
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.onEnabled && !mb.started && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.onEnabled && mb.started && !mb.destroyed) Send(mb, "Update");
            RunCoroutines();
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.onEnabled && mb.started && !mb.destroyed) Send(mb, "LateUpdate");
            FlushDestroy();
            if (pendingLevel != null) LoadLevelNow(pendingLevel.Value);
            frame++;
        }

        public static void RunSeconds(float seconds) {
            int n = (int)Math.Ceiling(seconds * 60.0 - 1e-4);
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Reset() {
            foreach (GameObject g in objects) {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            pendingLevel = null;
            frame = 0;
            suspend = 0;
            Application.loadedLevel = 0;
            Input.Clear();
            PlayerPrefs.Clear();
        }

        public static void TouchDown(int fingerId, Vector2 position) {
            Input.Down(fingerId, position);
            var e = new EventSystems.PointerEventData { position = position };
            // Every handler on an active object gets the event, wherever the touch is; Unity's
            // EventSystem sends it only to the object its raycast hits.
            foreach (Component c in Handlers()) if (c is EventSystems.IPointerDownHandler h) h.OnPointerDown(e);
        }
        public static void TouchMove(int fingerId, Vector2 position) { Input.Move(fingerId, position); }
        public static void TouchUp(int fingerId) {
            Vector2 p = Input.Up(fingerId);
            var e = new EventSystems.PointerEventData { position = p };
            foreach (Component c in Handlers()) if (c is EventSystems.IPointerUpHandler h) h.OnPointerUp(e);
        }
        public static void PressKey(KeyCode key) { Input.Press(key); }

        /// <summary>What quitting the player does: every object is destroyed, with OnDisable and OnDestroy.</summary>
        public static void Quit() {
            // OnApplicationQuit is not sent here, while Unity's player sends it before tearing the
            // scene down.
            FlushDestroy();
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.tr.parentTr == null) DestroyNow(g, true);
        }

        public static void SendApplicationPause(bool paused) {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.go.activeInHierarchy) Send(mb, "OnApplicationPause", paused);
        }

        static List<Component> Handlers() {
            var l = new List<Component>();
            foreach (GameObject g in objects.ToArray())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (!(c is Behaviour b) || b.enabledFlag) l.Add(c);
            return l;
        }

        static List<MonoBehaviour> Behaviours() {
            var l = new List<MonoBehaviour>();
            foreach (GameObject g in objects)
                if (!g.destroyed) foreach (Component c in g.components) if (c is MonoBehaviour mb) l.Add(mb);
            return l;
        }

        // ---- activation: Awake, OnEnable, OnDisable ----
        static void RefreshAll() {
            foreach (GameObject g in objects.ToArray()) if (g.tr.parentTr == null) RefreshTree(g);
        }

        internal static void RefreshTree(GameObject g) {
            if (suspend > 0 || g.destroyed) return;
            foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour mb) Wake(mb);
            foreach (Transform t in g.tr.children.ToArray()) RefreshTree(t.go);
        }

        internal static void Wake(MonoBehaviour mb) {
            if (suspend > 0 || mb.destroyed) return;
            if (!mb.awoken && mb.go.activeInHierarchy) { mb.awoken = true; Send(mb, "Awake"); }
            bool act = mb.go.activeInHierarchy;
            bool on = act && mb.awoken && mb.enabledFlag && !mb.destroyed;
            if (on && !mb.onEnabled) { mb.onEnabled = true; Send(mb, "OnEnable"); }
            else if (!on && mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
            if (!act) StopAll(mb);
        }

        static void StopAll(MonoBehaviour mb) {
            foreach (Coroutine c in coroutines) if (c.owner == mb) c.stopped = true;
        }

        // ---- messages ----
        internal static void Send(MonoBehaviour mb, string name, params object[] args) {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return;
            object r;
            try { r = m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return; }
            if (r is IEnumerator routine) StartCoroutine(mb, routine);
        }

        internal static MethodInfo FindMethod(Type type, string name, int argc) {
            if (methods.TryGetValue((type, name, argc), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
            return methods[(type, name, argc)] = found;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!owner.go.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c) {
            while (true) {
                if (c.stopped || c.owner.destroyed) { c.done = true; return; }
                IEnumerator e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (!more) {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator inner && !(y is CustomYieldInstruction)) { c.stack.Push(inner); continue; }
                c.waitFor = y is WaitForSeconds w ? Time.timeD + w.seconds : y;
                c.yieldFrame = frame;
                return;
            }
        }

        // A coroutine waiting for this one resumes at once, as in Unity.
        static void Finish(Coroutine c) {
            c.done = true;
            foreach (Coroutine w in coroutines.ToArray())
                if (!w.done && w.waitFor == c) { w.waitFor = null; Step(w); }
        }

        static bool Ready(Coroutine c) {
            if (c.yieldFrame >= frame) return false;
            switch (c.waitFor) {
                case double t: return Time.timeD >= t - 1e-6;
                case Coroutine o: return o.done || o.stopped;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return true;
            }
        }

        static void RunCoroutines() {
            foreach (Coroutine c in coroutines.ToArray()) {
                if (c.done) continue;
                if (c.stopped || c.owner.destroyed || !c.owner.go.activeInHierarchy) c.done = true;
                else if (Ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- destruction ----
        static void FlushDestroy() {
            while (pendingDestroy.Count > 0) {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o, true);
            }
        }

        internal static void DestroyNow(Object o, bool messages) {
            if (o == null) return;
            if (o is GameObject g) {
                foreach (Component c in g.components.ToArray()) DestroyComponent(c, messages);
                foreach (Transform t in g.tr.children.ToArray()) DestroyNow(t.go, messages);
                g.tr.parentTr?.children.Remove(g.tr);
                g.destroyed = true;
                objects.Remove(g);
            } else if (o is Component c) {
                // Destroying a Transform is silently ignored here; Unity refuses it and logs an
                // error.
                if (c is Transform) return;
                DestroyComponent(c, messages);
                c.go.components.Remove(c);
            } else {
                o.destroyed = true;
            }
        }

        static void DestroyComponent(Component c, bool messages) {
            if (c is MonoBehaviour mb) {
                if (messages && mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
                if (messages && mb.awoken) Send(mb, "OnDestroy");
                StopAll(mb);
            }
            c.destroyed = true;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot) {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null) {
                Object o = original.ShallowCopy();
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            suspend++;
            GameObject copy;
            try {
                copy = CopyTree(src, map, pairs);
                foreach ((Component from, Component to) in pairs) CopyFields(from, to, map);
                copy.name = src.name + "(Clone)";
                Transform t = copy.tr;
                // Without a position, the parent argument is unused, so the copy stays at the root
                // with the source's world pose; Unity's Instantiate with a parent places the copy
                // under it.
                if (pos != null) {
                    t.SetParent(parent, false);
                    t.position = pos.Value;
                    t.rotation = rot.Value;
                } else {
                    t.position = src.tr.position;
                    t.rotation = src.tr.rotation;
                }
            } finally { suspend--; }
            RefreshTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs) {
            var g = new GameObject(src.name) { layer = src.layer, tag = src.tag, active = src.active };
            map[src] = g;
            foreach (Component c in src.components) {
                if (c.destroyed) continue;
                Component n;
                if (c is Transform t) {
                    if (t is RectTransform) g.AddComponent(typeof(RectTransform));
                    n = g.tr;
                    n.transform.localPosition = t.localPosition;
                    n.transform.localRotation = t.localRotation;
                    n.transform.localScale = t.localScale;
                } else {
                    n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.go = g;
                    g.components.Add(n);
                    if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                }
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform ch in src.tr.children) {
                GameObject cc = CopyTree(ch.go, map, pairs);
                cc.tr.parentTr = g.tr;
                g.tr.children.Add(cc.tr);
            }
            return g;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform)
        };

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType) {
                if (engineBases.Contains(t)) continue;
                // Every instance field of the script types is copied, private and unserialised
                // ones included, with engine references remapped into the copy; Unity's
                // Instantiate copies only serialised fields and leaves the rest as a new instance
                // sets them.
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map) {
            switch (v) {
                case Object o:
                    return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    Array b = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsValueType && a.Rank == 1)
                        for (int i = 0; i < b.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
                    return b;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList n = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) n.Add(Remap(x, map));
                    return n;
                case object p when p.GetType().IsClass && p.GetType().IsSerializable && p.GetType().Assembly != typeof(object).Assembly:
                    // As Unity serialises them, plain [Serializable] classes are copied by value.
                    object c = MemberwiseCloneMethod.Invoke(p, null);
                    foreach (FieldInfo f in p.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        f.SetValue(c, Remap(f.GetValue(p), map));
                    return c;
                default:
                    return v;
            }
        }

        static readonly MethodInfo MemberwiseCloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
    }
}
