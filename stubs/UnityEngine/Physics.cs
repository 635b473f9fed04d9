// Stand-in for Unity's Camera rays and Physics raycasts against box colliders.
namespace UnityEngine {
    public class Collider : Component {
        public bool enabled = true;
        /// <summary>
        /// The base never reports a hit, so only subclasses that override it, such as BoxCollider,
        /// can be struck here; Unity tests every collider shape.
        /// </summary>
        internal virtual bool Hit(Ray ray, out float distance) { distance = 0; return false; }
    }

    public class BoxCollider : Collider {
        public Vector3 center, size = Vector3.one;

        // The ray is mapped into the collider's space; an affine map keeps the ray's parameter, so the
        // local parameter is the world distance.
        internal override bool Hit(Ray ray, out float distance) {
            distance = 0;
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++) {
                float lo = center[i] - size[i] * 0.5f, hi = center[i] + size[i] * 0.5f;
                if (Mathf.Abs(d[i]) < 1e-9f) {
                    if (o[i] < lo || o[i] > hi) return false;
                    continue;
                }
                float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tmin = System.Math.Max(tmin, t1);
                tmax = System.Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmin < 0) return false;     // the ray starts inside or behind: Unity reports no hit
            distance = tmin;
            return true;
        }
    }

    public struct RaycastHit {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public static class Physics {
        public const int DefaultRaycastLayers = ~4;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
            hitInfo = default;
            bool any = false;
            foreach (GameObject g in Engine.objects) {
                if (g.destroyed || (layerMask & (1 << g.layer)) == 0 || !g.activeInHierarchy) continue;
                foreach (Component c in g.components) {
                    if (!(c is Collider col) || !col.enabled || c.destroyed) continue;
                    if (col.Hit(ray, out float d) && d <= maxDistance && (!any || d < hitInfo.distance)) {
                        any = true;
                        hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = col };
                    }
                }
            }
            return any;
        }
    }

    public class Camera : Behaviour {
        public float fieldOfView = 60f, nearClipPlane = 0.3f;
        public RenderTexture targetTexture;

        public static Camera main {
            get {
                Camera first = null;
                foreach (GameObject g in Engine.objects) {
                    if (g.destroyed || !g.activeInHierarchy) continue;
                    foreach (Component c in g.components)
                        if (c is Camera cam && cam.enabledFlag && !cam.destroyed) {
                            if (g.tag == "MainCamera") return cam;
                            first ??= cam;
                        }
                }
                // With no enabled camera tagged MainCamera this stub returns the first enabled
                // camera found, where Unity returns null.
                return first;
            }
        }

        public Ray ScreenPointToRay(Vector3 p) {
            float w = Screen.width, h = Screen.height;
            float tan = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3((p.x / w * 2f - 1f) * tan * w / h, (p.y / h * 2f - 1f) * tan, 1f);
            Vector3 dir = transform.rotation * local;
            return new Ray(transform.position + dir * nearClipPlane, dir);
        }

        /// <summary>
        /// Renders nothing here, unlike Unity, which draws the camera's view into its target.
        /// </summary>
        public void Render() { }
    }
}
