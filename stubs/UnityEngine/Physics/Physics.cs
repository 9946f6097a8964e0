// Stand-in for UnityEngine.Physics and its query and contact types (engine physics), plain and deterministic.
// The colliders are the enabled ones on active objects of the loaded scenes. Each fixed step (EngineHost.FixedStep,
// hooked before the ECS fixed group) moves the non-kinematic rigidbodies, then resolves sphere-sphere and sphere-box
// contacts (an impulse with the mean bounciness of both materials, then positional correction) and sends
// OnCollisionEnter(Collision) to both objects when a contact starts, OnTriggerEnter(Collider) when a collider starts
// to overlap a trigger. A pair needs a rigidbody on one side; only spheres touch other shapes (box-box never).
// Queries filter by layer mask; SphereCast skips colliders the sphere already overlaps at its start, as Unity does.
// Moving a ball on the cloth, its spin turns into roll (see Rigidbody).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Runs the queries and a fixed-step contact solver over the scene's live colliders, pushing
    /// only pairs that involve a sphere apart along their normal. It queues every enter message
    /// until all pairs are solved, so handlers see the step's final positions and velocities.
    /// </summary>
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public partial struct LayerMask
    {
        [SerializeField] private int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int value) => new LayerMask { m_Mask = value };
    }

    public partial struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public partial struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    public partial class Collision
    {
        internal Collision(Collider other, Vector3 relativeVelocity, Vector3 point)
        {
            collider = other;
            this.relativeVelocity = relativeVelocity;
            contacts = new[] { new ContactPoint { point = point } };
        }

        public Collider collider { get; }
        public Vector3 relativeVelocity { get; }
        public ContactPoint[] contacts { get; }
    }

    public static partial class Physics
    {
        private const float Skin = 1e-4f;
        internal static readonly Vector3 Gravity = new Vector3(0, -9.81f, 0);
        private static bool _hooked;
        private static HashSet<(Collider, Collider)> _contacts = new HashSet<(Collider, Collider)>();
        private static HashSet<(Collider, Collider)> _overlaps = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// The value is kept but nothing reads it, so bodies never sleep in this stub, unlike
        /// Unity, where a body goes to sleep once its mass-normalized kinetic energy drops below
        /// this threshold.
        /// </summary>
        public static float sleepThreshold { get; set; } = 0.005f;

        internal static void EnsureHooked()
        {
            if (_hooked) return;
            _hooked = true;
            EngineHost.FixedStep += Step;
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool found = false;
            if (dir.sqrMagnitude == 0) return false;
            foreach (var c in LiveColliders())
            {
                if (!InMask(c, layerMask) || !Cast(origin, radius, dir, c, out float t, out Vector3 normal) || t > best) continue;
                best = t;
                found = true;
                hitInfo = new RaycastHit { point = origin + dir * t - normal * radius, normal = normal, collider = c };
            }
            return found;
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask,
            QueryTriggerInteraction queryTriggerInteraction)
        {
            int count = 0;
            foreach (var c in LiveColliders())
            {
                if (count == results.Length) break;
                if (!InMask(c, layerMask) || (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore)) continue;
                if (SphereVs(position, radius, c, out _, out float depth, out _) && depth > 0) results[count++] = c;
            }
            return count;
        }

        private static bool InMask(Collider c, int mask) => ((1 << c.gameObject.layer) & mask) != 0;

        private static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (var root in EngineHost.AllRootObjects())
                foreach (var c in root.GetComponentsInChildren<Collider>())
                    if (c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
            return list;
        }

        private static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var root in EngineHost.AllRootObjects())
                foreach (var body in root.GetComponentsInChildren<Rigidbody>())
                    if (body.gameObject.activeInHierarchy) body.Integrate(dt);

            var colliders = LiveColliders();
            var bodies = colliders.ConvertAll(c => c.attachedRigidbody);
            var contacts = new HashSet<(Collider, Collider)>();
            var overlaps = new HashSet<(Collider, Collider)>();
            var messages = new List<Action>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if ((ra == null && rb == null) || ra == rb || (a.isTrigger && b.isTrigger)) continue;
                    if (!Touch(a, b, out Vector3 n, out float depth, out Vector3 point)) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    if (a.isTrigger || b.isTrigger)
                    {
                        overlaps.Add(key);
                        if (!_overlaps.Contains(key)) messages.Add(() => { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); });
                        continue;
                    }
                    float ia = ra != null ? ra.InverseMass : 0, ib = rb != null ? rb.InverseMass : 0;
                    if (ia + ib == 0) continue;
                    contacts.Add(key);
                    Vector3 va = ia > 0 ? ra.velocity : Vector3.zero, vb = ib > 0 ? rb.velocity : Vector3.zero;
                    Vector3 relative = va - vb;
                    float approach = Vector3.Dot(relative, n);
                    // Only the velocity along n changes here, and no contact friction between the
                    // two materials is applied, unlike Unity, whose solver also applies that
                    // friction.
                    if (approach > 0)
                    {
                        float e = (Bounciness(a) + Bounciness(b)) / 2;
                        float impulse = (1 + e) * approach / (ia + ib);
                        if (ia > 0) ra.velocity = ra.Freeze(va - n * (impulse * ia), 1);
                        if (ib > 0) rb.velocity = rb.Freeze(vb + n * (impulse * ib), 1);
                    }
                    if (depth > 0)
                    {
                        if (ia > 0) ra.transform.position -= ra.Freeze(n * (depth * ia / (ia + ib)), 1);
                        if (ib > 0) rb.transform.position += rb.Freeze(n * (depth * ib / (ia + ib)), 1);
                    }
                    // Only the start of a contact or overlap sends a message: no OnCollisionStay,
                    // OnCollisionExit, OnTriggerStay or OnTriggerExit is ever sent, unlike Unity,
                    // which sends all of them.
                    if (!_contacts.Contains(key))
                        messages.Add(() =>
                        {
                            Send(a, "OnCollisionEnter", new Collision(b, relative, point));
                            Send(b, "OnCollisionEnter", new Collision(a, -relative, point));
                        });
                }
            _contacts = contacts;
            _overlaps = overlaps;
            foreach (var m in messages) m();
        }

        private static float Bounciness(Collider c) => c.sharedMaterial != null ? c.sharedMaterial.bounciness : 0;

        // To the collider's object, and to its rigidbody's object when that is another one.
        private static void Send(Collider to, string message, object arg)
        {
            if (to == null) return;
            MonoBehaviourMessages.Send(to.gameObject, message, arg);
            Rigidbody body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject) MonoBehaviourMessages.Send(body.gameObject, message, arg);
        }

        // n: unit direction from a into b; depth > 0 when they overlap.
        private static bool Touch(Collider a, Collider b, out Vector3 n, out float depth, out Vector3 point)
        {
            if (a is SphereCollider sa) return SphereVs(sa.WorldCenter, sa.WorldRadius, b, out n, out depth, out point);
            if (b is SphereCollider sb && SphereVs(sb.WorldCenter, sb.WorldRadius, a, out n, out depth, out point))
            {
                n = -n;
                return true;
            }
            n = point = Vector3.zero;
            depth = 0;
            return false;
        }

        // A sphere (c, r) against a collider; n points from the sphere into the other shape.
        private static bool SphereVs(Vector3 c, float r, Collider other, out Vector3 n, out float depth, out Vector3 point)
        {
            if (other is SphereCollider s)
            {
                Vector3 d = s.WorldCenter - c;
                float dist = d.magnitude;
                n = dist > 1e-6f ? d / dist : Vector3.right;
                depth = r + s.WorldRadius - dist;
                point = c + n * (r - depth / 2);
                return depth > -Skin;
            }
            BoxFrame(other, out Vector3 center, out Quaternion rot, out Vector3 half);
            Vector3 p = Quaternion.Inverse(rot) * (c - center);
            Vector3 q = new Vector3(Mathf.Clamp(p.x, -half.x, half.x), Mathf.Clamp(p.y, -half.y, half.y), Mathf.Clamp(p.z, -half.z, half.z));
            Vector3 toBox = q - p;
            if (toBox.sqrMagnitude > 0)
            {
                float dist = toBox.magnitude;
                n = rot * (toBox / dist);
                depth = r - dist;
                point = center + rot * q;
                return depth > -Skin;
            }
            // The centre is inside: out through the nearest face.
            float[] gap = { half.x - Math.Abs(p.x), half.y - Math.Abs(p.y), half.z - Math.Abs(p.z) };
            int k = gap[0] <= gap[1] && gap[0] <= gap[2] ? 0 : gap[1] <= gap[2] ? 1 : 2;
            Vector3 outward = rot * Axis(k, At(p, k) >= 0 ? 1 : -1);
            n = -outward;
            depth = r + gap[k];
            point = c + outward * gap[k];
            return true;
        }

        // Sweep of a sphere along dir (unit) to a collider: the distance and the surface normal at the hit.
        private static bool Cast(Vector3 origin, float radius, Vector3 dir, Collider c, out float t, out Vector3 normal)
        {
            t = 0;
            normal = Vector3.zero;
            if (c is SphereCollider s)
            {
                Vector3 m = origin - s.WorldCenter;
                float r = radius + s.WorldRadius, b = Vector3.Dot(m, dir), cc = Vector3.Dot(m, m) - r * r;
                if (cc <= 0 || b > 0 || b * b - cc < 0) return false;
                t = -b - (float)Math.Sqrt(b * b - cc);
                normal = (origin + dir * t - s.WorldCenter).normalized;
                return true;
            }
            BoxFrame(c, out Vector3 center, out Quaternion rot, out Vector3 half);
            Quaternion inverse = Quaternion.Inverse(rot);
            Vector3 o = inverse * (origin - center), d = inverse * dir;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            for (int k = 0; k < 3; k++)
            {
                float e = At(half, k) + radius, ok = At(o, k), dk = At(d, k);
                if (Math.Abs(dk) < 1e-9f)
                {
                    if (Math.Abs(ok) > e) return false;
                    continue;
                }
                float t1 = (-e - ok) / dk, t2 = (e - ok) / dk;
                if (t1 > t2) { float swap = t1; t1 = t2; t2 = swap; }
                if (t1 > enter) { enter = t1; axis = k; }
                exit = Math.Min(exit, t2);
                if (enter > exit) return false;
            }
            if (axis < 0 || enter < 0) return false;
            t = enter;
            normal = rot * Axis(axis, At(d, axis) > 0 ? -1 : 1);
            return true;
        }

        // World centre, rotation and half extents (in world units) of a box-like collider.
        private static void BoxFrame(Collider c, out Vector3 center, out Quaternion rot, out Vector3 half)
        {
            c.Box(out Vector3 local, out Vector3 size);
            Transform t = c.transform;
            Vector3 scale = t.lossyScale;
            center = t.TransformPoint(local);
            rot = t.rotation;
            half = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)) / 2;
        }

        private static float At(Vector3 v, int k) => k == 0 ? v.x : k == 1 ? v.y : v.z;

        private static Vector3 Axis(int k, float sign) => new Vector3(k == 0 ? sign : 0, k == 1 ? sign : 0, k == 2 ? sign : 0);
    }
}
