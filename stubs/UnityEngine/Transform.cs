// Stand-in for Unity's Transform and RectTransform: the parent hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component {
        internal Transform parentTr;
        internal List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        internal Transform() { }

        internal void CopyTo(Transform t) {
            t.lp = lp; t.lr = lr; t.ls = ls;
            t.parentTr = parentTr;
            if (parentTr != null) parentTr.children[parentTr.children.IndexOf(this)] = t;
            t.children = children;
            foreach (Transform c in children) c.parentTr = t;
        }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = Quaternion.Normalize(value); }
        public Vector3 localScale { get => ls; set => ls = value; }
        /// <summary>
        /// Read-only here, whereas Unity also lets localEulerAngles be set.
        /// </summary>
        public Vector3 localEulerAngles => lr.eulerAngles;

        public Vector3 position {
            get => parentTr == null ? lp : parentTr.TransformPoint(lp);
            set => lp = parentTr == null ? value : parentTr.InverseTransformPoint(value);
        }
        public Quaternion rotation {
            get => parentTr == null ? lr : parentTr.rotation * lr;
            set => localRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value;
        }
        public Vector3 lossyScale => parentTr == null ? ls : Vector3.Scale(parentTr.lossyScale, ls);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p) {
            Vector3 v = lp + lr * Vector3.Scale(ls, p);
            return parentTr == null ? v : parentTr.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p) {
            Vector3 v = (parentTr == null ? p : parentTr.InverseTransformPoint(p)) - lp;
            v = Quaternion.Inverse(lr) * v;
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void RotateAround(Vector3 point, Vector3 axis, float angle) {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void Translate(Vector3 translation, Space relativeTo = Space.Self) {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        public Transform parent => parentTr;
        public Transform root { get { Transform t = this; while (t.parentTr != null) t = t.parentTr; return t; } }

        public void SetParent(Transform p, bool worldPositionStays = true) {
            if (ReferenceEquals(p, parentTr)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            parentTr?.children.Remove(this);
            parentTr = p;
            p?.children.Add(this);
            if (worldPositionStays) {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            Engine.RefreshTree(go);
        }

        public Transform Find(string n) {
            Transform t = this;
            foreach (string part in n.Split('/')) {
                Transform found = null;
                foreach (Transform c in t.children) if (c.go.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }
    }

    /// <summary>
    /// Adds nothing to Transform in this stub, while Unity's RectTransform carries anchors, pivot
    /// and size for UI layout.
    /// </summary>
    public sealed class RectTransform : Transform { }
}
