// Stand-in for the game engine: rigidbodies, colliders, raycasts and contacts on the flat board.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse = 1,
    }

    public class Rigidbody : Component
    {
        Vector3 v;
        bool kinematic;

        public Vector3 velocity { get { return v; } set { v = value; } }
        /// <summary>
        /// angularVelocity is held but never applied by Step, unlike Unity, which turns the body by
        /// it.
        /// </summary>
        public Vector3 angularVelocity;
        public float drag;

        public bool isKinematic
        {
            get { return kinematic; }
            set
            {
                kinematic = value;
                if (value) v = Vector3.zero;
            }
        }

        // Mass 1.
        public void AddForce(Vector3 force, ForceMode mode) { v += force; }

        /// <summary>
        /// The rotation is set at once, unlike Unity, which applies MoveRotation during the next
        /// physics step.
        /// </summary>
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

        internal override void CopyFrom(Component src, Func<object, object> remap)
        {
            var o = (Rigidbody)src;
            v = o.v;
            kinematic = o.kinematic;
            drag = o.drag;
        }
    }

    public class Collider : Component
    {
        bool isEnabled = true;
        public bool isTrigger;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                if (!value) Physics.Drop(this);
            }
        }

        internal bool live { get { return isEnabled && !destroyed && gameObject.activeInHierarchy; } }

        internal Rigidbody body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!live) return false;
            return Intersect(ray, maxDistance, ref hitInfo);
        }

        internal virtual bool Intersect(Ray ray, float maxDistance, ref RaycastHit hit) { return false; }

        internal override void CopyFrom(Component src, Func<object, object> remap)
        {
            var o = (Collider)src;
            isEnabled = o.isEnabled;
            isTrigger = o.isTrigger;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }

        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override bool Intersect(Ray ray, float maxDistance, ref RaycastHit hit)
        {
            Vector3 c = worldCenter;
            float r = worldRadius;
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float cc = oc.sqrMagnitude - r * r;
            if (cc < 0f) return false;
            float disc = b * b - cc;
            if (disc < 0f) return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0f || t > maxDistance) return false;
            hit.point = ray.origin + ray.direction * t;
            hit.normal = (hit.point - c).normalized;
            hit.distance = t;
            hit.collider = this;
            return true;
        }

        internal override void CopyFrom(Component src, Func<object, object> remap)
        {
            base.CopyFrom(src, remap);
            var o = (SphereCollider)src;
            center = o.center;
            radius = o.radius;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // Slab test in the box's own space; the ray parameter is the same in both spaces.
        internal override bool Intersect(Ray ray, float maxDistance, ref RaycastHit hit)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            Vector3 h = size / 2f;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = -1;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (Math.Abs(os[i]) > hs[i]) return false;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tMin) { tMin = t1; axis = i; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            if (axis < 0 || tMin < 0f || tMin > maxDistance) return false;
            Vector3 n = Vector3.zero;
            float sign = -Math.Sign(ds[axis]);
            if (axis == 0) n.x = sign; else if (axis == 1) n.y = sign; else n.z = sign;
            hit.point = ray.origin + ray.direction * tMin;
            hit.normal = WorldNormal(n);
            hit.distance = tMin;
            hit.collider = this;
            return true;
        }

        internal Vector3 WorldNormal(Vector3 localNormal)
        {
            Vector3 s = transform.lossyScale;
            Vector3 n = new Vector3(localNormal.x / s.x, localNormal.y / s.y, localNormal.z / s.z);
            return (transform.rotation * n).normalized;
        }

        internal override void CopyFrom(Component src, Func<object, object> remap)
        {
            base.CopyFrom(src, remap);
            var o = (BoxCollider)src;
            center = o.center;
            size = o.size;
        }
    }

    /// <summary>
    /// Holds only the other collider, unlike Unity's Collision, which also carries contact points
    /// and relative velocity.
    /// </summary>
    public class Collision
    {
        public Collider collider;
    }

    public struct Ray
    {
        Vector3 rayOrigin;
        Vector3 rayDirection;

        public Ray(Vector3 origin, Vector3 direction)
        {
            rayOrigin = origin;
            rayDirection = direction.normalized;
        }

        public Vector3 origin { get { return rayOrigin; } set { rayOrigin = value; } }
        public Vector3 direction { get { return rayDirection; } set { rayDirection = value.normalized; } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public struct LayerMask
    {
        int mask;

        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }

        /// <summary>
        /// Layer names come from this fixed table rather than from the project's layer settings as
        /// in Unity.
        /// </summary>
        static readonly string[] names = { "Default", "", "Ignore Raycast", "", "", "", "", "", "Floor", "Bar", "Wall" };

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames)
            {
                int i = Array.IndexOf(names, n);
                if (i >= 0) m |= 1 << i;
            }
            return m;
        }
    }

    public static class Physics
    {
        internal class Pair
        {
            internal Collider a, b;
            internal bool trigger;
        }

        internal static readonly Dictionary<(Collider, Collider), Pair> pairs = new Dictionary<(Collider, Collider), Pair>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Nearest(ray, maxDistance, layerMask, out hitInfo);
        }

        static bool Nearest(Ray ray, float maxDistance, int layerMask, out RaycastHit best)
        {
            best = new RaycastHit();
            bool any = false;
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                RaycastHit h = new RaycastHit();
                if (c.Intersect(ray, maxDistance, ref h) && (!any || h.distance < best.distance))
                {
                    best = h;
                    any = true;
                }
            }
            return any;
        }

        static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (GameObject g in Engine.objects)
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                {
                    if (c is Collider col && col.live) list.Add(col);
                }
            }
            return list;
        }

        // OnMouseDown to the object of the nearest collider under the camera ray.
        internal static void SendMouseDown()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);
            if (Nearest(ray, float.PositiveInfinity, ~(1 << 2), out RaycastHit hit))
            {
                foreach (Component c in hit.collider.gameObject.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken) Engine.Call(mb, "OnMouseDown");
                }
            }
        }

        internal static void Drop(Collider c)
        {
            var gone = new List<(Collider, Collider)>();
            foreach (var k in pairs.Keys)
            {
                if (k.Item1 == (object)c || k.Item2 == (object)c) gone.Add(k);
            }
            foreach (var k in gone) pairs.Remove(k);
        }

        internal static void Step(float dt)
        {
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                Rigidbody rb = g.GetComponent<Rigidbody>();
                if (rb == null || rb.isKinematic) continue;
                // Bodies move only by their own velocity: no gravity is added, unlike Unity, where
                // useGravity is on by default.
                rb.velocity = rb.velocity * Math.Max(0f, 1f - rb.drag * dt);
                g.transform.position += rb.velocity * dt;
            }
            Contacts();
        }

        static void Contacts()
        {
            List<Collider> cols = LiveColliders();
            var seen = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (!a.live || !b.live) continue;
                    Rigidbody ra = a.body, rbb = b.body;
                    if ((ra == null && rbb == null) || ra == (object)rbb) continue;
                    if (!Overlap(a, b, out Vector3 normal, out float depth)) continue;
                    var key = (a, b);
                    seen.Add(key);
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool fresh = !pairs.ContainsKey(key);
                    if (fresh) pairs[key] = new Pair { a = a, b = b, trigger = trigger };
                    if (trigger)
                    {
                        string msg = fresh ? "OnTriggerEnter" : "OnTriggerStay";
                        Send(a.gameObject, msg, b);
                        Send(b.gameObject, msg, a);
                        continue;
                    }
                    // normal points from b to a; the faster moving body is pushed out.
                    bool moveA = ra != null && !ra.isKinematic && (rbb == null || rbb.isKinematic || ra.velocity.sqrMagnitude >= rbb.velocity.sqrMagnitude);
                    Rigidbody mover = moveA ? ra : rbb;
                    Vector3 n = moveA ? normal : -normal;
                    if (mover != null && !mover.isKinematic)
                    {
                        mover.transform.position += n * (depth + 1e-3f);
                        Vector3 v = mover.velocity;
                        // The velocity's part along the normal is reversed in full, a perfectly
                        // elastic bounce whatever the colliders, unlike Unity, whose default
                        // physic material has no bounciness; v (0, 0, -6) against n (0, 0, 1)
                        // gives dot -6 and leaves v (0, 0, 6).
                        if (Vector3.Dot(v, n) < 0f) mover.velocity = v - 2f * Vector3.Dot(v, n) * n;
                    }
                    // Only OnCollisionEnter is sent; OnCollisionStay and OnCollisionExit, which
                    // Unity also sends, never are.
                    if (fresh)
                    {
                        Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                        Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            }
            foreach (var kv in new List<KeyValuePair<(Collider, Collider), Pair>>(pairs))
            {
                if (seen.Contains(kv.Key)) continue;
                pairs.Remove(kv.Key);
                Pair p = kv.Value;
                if (p.trigger && p.a.live && p.b.live)
                {
                    Send(p.a.gameObject, "OnTriggerExit", p.b);
                    Send(p.b.gameObject, "OnTriggerExit", p.a);
                }
            }
        }

        static void Send(GameObject g, string message, object arg)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && g.activeInHierarchy) Engine.Call(mb, message, arg, true);
            }
        }

        // Sphere-sphere and sphere-box; normal points from b to a.
        static bool Overlap(Collider a, Collider b, out Vector3 normal, out float depth)
        {
            normal = Vector3.zero;
            depth = 0f;
            if (a is SphereCollider sa && b is SphereCollider sb)
            {
                Vector3 d = sa.worldCenter - sb.worldCenter;
                float r = sa.worldRadius + sb.worldRadius, dist = d.magnitude;
                if (dist >= r) return false;
                normal = dist > 1e-6f ? d / dist : Vector3.forward;
                depth = r - dist;
                return true;
            }
            if (a is SphereCollider s1 && b is BoxCollider b1) return SphereBox(s1, b1, out normal, out depth);
            if (a is BoxCollider b2 && b is SphereCollider s2)
            {
                bool hit = SphereBox(s2, b2, out normal, out depth);
                normal = -normal;
                return hit;
            }
            // Box against box is never reported, so two box colliders pass through each other,
            // unlike Unity.
            return false;
        }

        // normal points from the box to the sphere.
        static bool SphereBox(SphereCollider s, BoxCollider box, out Vector3 normal, out float depth)
        {
            normal = Vector3.zero;
            depth = 0f;
            Vector3 c = s.worldCenter;
            float r = s.worldRadius;
            Vector3 local = box.transform.InverseTransformPoint(c) - box.center;
            Vector3 h = box.size / 2f;
            Vector3 q = new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
            if (q != local)
            {
                Vector3 closest = box.transform.TransformPoint(q + box.center);
                Vector3 d = c - closest;
                float dist = d.magnitude;
                if (dist >= r) return false;
                normal = d / dist;
                depth = r - dist;
                return true;
            }
            // Centre inside: out through the nearest face (in world units).
            Vector3 ls = box.transform.lossyScale;
            float[] gaps = { (h.x - Math.Abs(local.x)) * Math.Abs(ls.x), (h.y - Math.Abs(local.y)) * Math.Abs(ls.y), (h.z - Math.Abs(local.z)) * Math.Abs(ls.z) };
            int axis = 0;
            // Only the x and z faces are candidates, so the y gap never decides the push, unlike
            // Unity's depenetration along any axis.
            if (gaps[2] < gaps[axis]) axis = 2;
            Vector3 n = Vector3.zero;
            if (axis == 0) n.x = local.x >= 0 ? 1 : -1; else n.z = local.z >= 0 ? 1 : -1;
            normal = box.WorldNormal(n);
            depth = gaps[axis] + r;
            return true;
        }
    }
}
