// Headless stand-in for Unity's physics (UnityEngine), kept plain: sphere and box colliders,
// rigid bodies under gravity that are pushed out of what they touch, collision and trigger
// messages, and ray, line and sphere queries. Written from the scripts' calls; not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Simulates a small part of Unity physics for sphere and box colliders. Step moves each
    /// dynamic Rigidbody by gravity and velocity, then tests every collider pair whose bounding
    /// spheres come near and pushes overlapping bodies apart. It keeps the touching pairs and the
    /// trigger-overlap pairs in two dictionaries keyed by the two collider ids, and compares them
    /// with the previous step's dictionaries to decide which enter and exit messages go out. Reset
    /// empties both dictionaries, so pairs that are already touching send Enter again on the next
    /// Step. Raycast, Linecast and OverlapSphere check every active, enabled collider through its
    /// Cast and Closest methods.
    /// </summary>
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        /// <summary>
        /// Step only ever changes position, so freezeRotation and the rotation constraints have no
        /// effect here, and no body turns from a collision as it can in Unity.
        /// </summary>
        public bool useGravity = true, isKinematic, freezeRotation;
        public RigidbodyConstraints constraints;

        /// <summary>One ForceMode.Force step of 0.02 s.</summary>
        public void AddForce(Vector3 force)
        {
            // The velocity changes at once by force / mass * 0.02, a fixed step whatever
            // Time.deltaTime is; Unity accumulates the force and applies it over the next physics
            // step.
            if (!isKinematic) velocity = Keep(velocity + force / mass * 0.02f);
        }

        internal Vector3 Keep(Vector3 v)
        {
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            return v;
        }
        internal bool Dynamic { get { return !isKinematic && !destroyed; } }
    }

    public abstract class Collider : Component
    {
        static int ids;
        [NonSerialized] internal int id = ++ids;
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal abstract Vector3 Center { get; }
        /// <summary>A sphere around the whole shape, for a quick reject.</summary>
        internal abstract float Bound { get; }
        internal abstract bool Contains(Vector3 p);
        internal abstract Vector3 Closest(Vector3 p);
        /// <summary>Distance along the ray to the surface, with the surface normal; -1 for a miss.</summary>
        internal abstract float Cast(Vector3 origin, Vector3 dir, out Vector3 normal);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 Center { get { return transform.TransformPoint(center); } }
        internal override float Bound
        {
            get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
        }
        internal override bool Contains(Vector3 p) { return (p - Center).sqrMagnitude < Bound * Bound; }
        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 c = Center, d = p - c;
            return d.magnitude <= Bound ? p : c + d.normalized * Bound;
        }
        internal override float Cast(Vector3 o, Vector3 dir, out Vector3 normal)
        {
            Vector3 c = Center, m = o - c;
            float r = Bound, b = Vector3.Dot(m, dir), q = Vector3.Dot(m, m) - r * r, disc = b * b - q;
            normal = Vector3.zero;
            if (disc < 0) return -1;
            float t = -b - Mathf.Sqrt(disc);
            if (t < 0) return -1;
            normal = (o + dir * t - c).normalized;
            return t;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center { get { return transform.TransformPoint(center); } }
        internal Vector3 Half
        {
            get { Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
        }
        internal override float Bound { get { return Half.magnitude; } }
        Vector3 Local(Vector3 p) { return Quaternion.Inverse(transform.rotation) * (p - Center); }
        Vector3 World(Vector3 l) { return Center + transform.rotation * l; }
        internal override bool Contains(Vector3 p)
        {
            Vector3 l = Local(p), h = Half;
            return Mathf.Abs(l.x) < h.x && Mathf.Abs(l.y) < h.y && Mathf.Abs(l.z) < h.z;
        }
        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 l = Local(p), h = Half;
            return World(new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z)));
        }
        /// <summary>The face nearest to a point inside the box: its outward normal and depth.</summary>
        internal Vector3 Face(Vector3 p, out float depth)
        {
            Vector3 l = Local(p), h = Half, n = Vector3.zero;
            depth = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float d = h[i] - Mathf.Abs(l[i]);
                if (d < depth) { depth = d; n = Vector3.zero; n[i] = l[i] >= 0 ? 1 : -1; }
            }
            return transform.rotation * n;
        }
        internal override float Cast(Vector3 o, Vector3 dir, out Vector3 normal)
        {
            Vector3 lo = Local(o), ld = Quaternion.Inverse(transform.rotation) * dir, h = Half;
            float tmin = float.MinValue, tmax = float.MaxValue;
            int axis = 0;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ld[i]) < 1e-8f) { if (Mathf.Abs(lo[i]) > h[i]) return -1; continue; }
                float t1 = (-h[i] - lo[i]) / ld[i], t2 = (h[i] - lo[i]) / ld[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return -1;
            }
            if (tmin < 0) return -1;
            Vector3 n = Vector3.zero;
            n[axis] = ld[axis] > 0 ? -1 : 1;
            normal = transform.rotation * n;
            return tmin;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider thisCollider, otherCollider;
    }

    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
        /// <summary>
        /// Both properties give the collider's own object; Unity's Collision.gameObject and
        /// transform give the object of the other Rigidbody when there is one.
        /// </summary>
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        struct Contact { public Collider a, b; public Vector3 normal, point, relative; public float depth; }

        static Dictionary<long, Contact> touching = new Dictionary<long, Contact>();
        static Dictionary<long, Contact> inside = new Dictionary<long, Contact>();

        internal static void Reset() { touching.Clear(); inside.Clear(); }

        static List<T> All<T>() where T : Component
        {
            var list = new List<T>();
            foreach (var go in World.objects)
                if (go.activeInHierarchy)
                    foreach (var c in go.comps)
                        if (c is T && !c.destroyed && (!(c is Collider) || ((Collider)(object)c).enabled)) list.Add((T)c);
            return list;
        }

        /// <summary>Moves the bodies, pushes them out of what they touch, then sends the messages.</summary>
        internal static void Step()
        {
            // Integrates with Time.deltaTime, where Unity's physics uses Time.fixedDeltaTime.
            float dt = Time.deltaTime;
            foreach (var rb in All<Rigidbody>())
            {
                if (!rb.Dynamic) continue;
                if (rb.useGravity) rb.velocity = rb.Keep(rb.velocity + gravity * dt);
                rb.transform.position += rb.velocity * dt;
            }
            var cols = All<Collider>();
            var nowTouching = new Dictionary<long, Contact>();
            var nowInside = new Dictionary<long, Contact>();
            for (int i = 0; i < cols.Count; i++)
            {
                Collider a = cols[i];
                Rigidbody ra = a.attachedRigidbody;
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider b = cols[j];
                    Rigidbody rb = b.attachedRigidbody;
                    if (ra == null && rb == null || ra == rb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool dynA = ra != null && ra.Dynamic, dynB = rb != null && rb.Dynamic;
                    if (!trigger && !dynA && !dynB) continue;
                    if ((a.Center - b.Center).magnitude > a.Bound + b.Bound + 0.01f) continue;
                    Contact c;
                    if (!Touch(a, b, out c)) continue;
                    long key = Math.Min(a.id, b.id) * 1000000L + Math.Max(a.id, b.id);
                    if (trigger) { if (c.depth > 0) nowInside[key] = c; continue; }
                    c.relative = (ra == null ? Vector3.zero : ra.velocity) - (rb == null ? Vector3.zero : rb.velocity);
                    nowTouching[key] = c;
                    if (c.depth > 0) Push(c, ra, rb, dynA, dynB);
                }
            }
            var oldTouching = touching; var oldInside = inside;
            touching = nowTouching; inside = nowInside;
            // Only Enter and Exit messages are sent; OnCollisionStay and OnTriggerStay, which
            // Unity sends each step while a pair stays in contact, never are.
            foreach (var p in nowTouching) if (!oldTouching.ContainsKey(p.Key)) SendCollision("OnCollisionEnter", p.Value);
            foreach (var p in oldTouching) if (!nowTouching.ContainsKey(p.Key)) SendCollision("OnCollisionExit", p.Value);
            foreach (var p in nowInside) if (!oldInside.ContainsKey(p.Key)) SendTrigger("OnTriggerEnter", p.Value);
            foreach (var p in oldInside) if (!nowInside.ContainsKey(p.Key)) SendTrigger("OnTriggerExit", p.Value);
        }

        static void Push(Contact c, Rigidbody ra, Rigidbody rb, bool dynA, bool dynB)
        {
            float share = dynA && dynB ? 0.5f : 1;
            if (dynA)
            {
                // Bodies are moved out along the normal and lose only the speed pointing into the
                // surface: no bounce and no friction, whereas Unity's default physics material has
                // friction.
                ra.transform.position += ra.Keep(c.normal * c.depth * share);
                float into = Vector3.Dot(ra.velocity, c.normal);
                if (into < 0) ra.velocity -= c.normal * into;
            }
            if (dynB)
            {
                rb.transform.position -= rb.Keep(c.normal * c.depth * share);
                float into = Vector3.Dot(rb.velocity, -c.normal);
                if (into < 0) rb.velocity += c.normal * into;
            }
        }

        /// <summary>Whether a and b touch (within 0.01); the normal points from b toward a.</summary>
        static bool Touch(Collider a, Collider b, out Contact c)
        {
            c = new Contact { a = a, b = b };
            if (a is BoxCollider && b is BoxCollider) return Boxes((BoxCollider)a, (BoxCollider)b, ref c);
            if (b is SphereCollider)
            {
                Vector3 bc = b.Center;
                float br = b.Bound;
                Vector3 q = a is SphereCollider ? a.Center : a.Closest(bc), d = bc - q;
                float dist = d.magnitude;
                if (a is SphereCollider) { c.normal = dist > 1e-5f ? -d / dist : Vector3.up; c.depth = a.Bound + br - dist; }
                else if (dist > 1e-5f) { c.normal = -d / dist; c.depth = br - dist; }
                else if (a is BoxCollider) { float depth; c.normal = -((BoxCollider)a).Face(bc, out depth); c.depth = br + depth; }
                else { c.normal = Vector3.up; c.depth = br + a.Bound; }
                c.point = bc + c.normal * br;
                return c.depth > -0.01f;
            }
            if (!Touch(b, a, out c)) return false;
            c.a = a; c.b = b; c.normal = -c.normal;
            return true;
        }

        /// <summary>Two boxes, plainly: their world-aligned bounds.</summary>
        static bool Boxes(BoxCollider a, BoxCollider b, ref Contact c)
        {
            Vector3 ea = Extents(a), eb = Extents(b), d = a.Center - b.Center;
            c.depth = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float o = ea[i] + eb[i] - Mathf.Abs(d[i]);
                if (o < c.depth) { c.depth = o; c.normal = Vector3.zero; c.normal[i] = d[i] >= 0 ? 1 : -1; }
            }
            c.point = a.Center - Vector3.Scale(c.normal, ea);
            return c.depth > -0.01f;
        }

        static Vector3 Extents(BoxCollider box)
        {
            Vector3 h = box.Half, e = Vector3.zero;
            Quaternion r = box.transform.rotation;
            for (int i = 0; i < 3; i++)
            {
                Vector3 axis = Vector3.zero;
                axis[i] = h[i];
                Vector3 w = r * axis;
                e += new Vector3(Mathf.Abs(w.x), Mathf.Abs(w.y), Mathf.Abs(w.z));
            }
            return e;
        }

        static bool Gone(Contact c) { return c.a.destroyed || c.b.destroyed || c.a.gameObject.destroyed || c.b.gameObject.destroyed; }

        static void SendCollision(string message, Contact c)
        {
            if (Gone(c)) return;
            var point = new ContactPoint { point = c.point, normal = c.normal, thisCollider = c.a, otherCollider = c.b };
            var toA = new Collision { collider = c.b, rigidbody = c.b.attachedRigidbody, relativeVelocity = c.relative, contacts = new[] { point } };
            point.normal = -c.normal; point.thisCollider = c.b; point.otherCollider = c.a;
            var toB = new Collision { collider = c.a, rigidbody = c.a.attachedRigidbody, relativeVelocity = -c.relative, contacts = new[] { point } };
            foreach (var comp in c.a.gameObject.comps.ToArray()) World.Send(comp, message, toA);
            foreach (var comp in c.b.gameObject.comps.ToArray()) World.Send(comp, message, toB);
        }

        static void SendTrigger(string message, Contact c)
        {
            if (Gone(c)) return;
            foreach (var comp in c.a.gameObject.comps.ToArray()) World.Send(comp, message, c.b);
            foreach (var comp in c.b.gameObject.comps.ToArray()) World.Send(comp, message, c.a);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, Mathf.Infinity, DefaultRaycastLayers);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
        }

        /// <summary>The nearest collider in the mask along the ray, triggers included, skipping any that holds the origin.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            float best = distance;
            foreach (var col in All<Collider>())
            {
                if ((layerMask & (1 << col.gameObject.layer)) == 0 || col.Contains(origin)) continue;
                Vector3 normal;
                float t = col.Cast(origin, dir, out normal);
                if (t < 0 || t > best) continue;
                best = t;
                hitInfo = new RaycastHit { point = origin + dir * t, normal = normal, distance = t, collider = col };
            }
            return hitInfo.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end)
        {
            RaycastHit hit;
            return Linecast(start, end, out hit, DefaultRaycastLayers);
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Linecast(start, end, out hitInfo, DefaultRaycastLayers);
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return OverlapSphere(position, radius, ~0);
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var found = new List<Collider>();
            foreach (var col in All<Collider>())
                if ((layerMask & (1 << col.gameObject.layer)) != 0 && (col.Closest(position) - position).magnitude <= radius) found.Add(col);
            return found.ToArray();
        }
    }
}
