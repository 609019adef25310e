// Stand-in for Unity's physics engine: axis-aligned boxes, gravity and drag, the force modes, joints, contacts, ray and sphere casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse }

    public class Rigidbody : Component
    {
        /// <summary>
        /// angularVelocity and angularDrag are stored but Step never applies them, so bodies in
        /// this stub never spin, whereas Unity's Rigidbody turns by its angular velocity and slows
        /// it by angular drag.
        /// </summary>
        public float mass = 1, drag, angularDrag = 0.05f;
        public bool useGravity = true;
        public Vector3 velocity, angularVelocity;
        bool kinematic;

        /// <summary>A kinematic body has no velocity of its own: setting it clears both.</summary>
        public bool isKinematic
        {
            get => kinematic;
            set { kinematic = value; if (value) velocity = angularVelocity = Vector3.zero; }
        }

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            // Velocity changes at once, scaled by Time.deltaTime. Unity gathers forces and applies
            // them at the next physics step, using the fixed time step. This stub also lacks
            // Unity's fourth mode, VelocityChange.
            velocity += mode == ForceMode.Force ? f * Time.deltaTime / mass
                : mode == ForceMode.Acceleration ? f * Time.deltaTime : f / mass;
        }

        /// <summary>
        /// The position is ignored, so no torque results. Unity adds torque when the position is
        /// off the centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 f, Vector3 position, ForceMode mode) => AddForce(f, mode);
    }

    /// <summary>One concrete box collider about its object's position: size in the object's space, scaled by its world scale.</summary>
    public class Collider : Component
    {
        public Vector3 size = Vector3.one;
        public bool isTrigger, enabled = true;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody r) return r;
                return null;
            }
        }

        internal (Vector3 min, Vector3 max) Box(float grow = 0)
        {
            // The box ignores rotation and has no centre offset. Unity's BoxCollider turns with
            // its transform and can be offset by its center.
            Vector3 c = transform.position, s = Vector3.Scale(size, transform.lossyScale) / 2;
            s = new Vector3(Math.Abs(s.x) + grow, Math.Abs(s.y) + grow, Math.Abs(s.z) + grow);
            return (c - s, c + s);
        }
    }

    public class Joint : Component
    {
        Rigidbody _connected;
        Vector3 offset;

        /// <summary>Setting it takes the offset of the connected body in this joint's frame.</summary>
        public Rigidbody connectedBody
        {
            get => _connected;
            set
            {
                _connected = value;
                if (value != null) offset = Quaternion.Inverse(value.transform.rotation) * (transform.position - value.transform.position);
            }
        }

        /// <summary>
        /// Every joint acts as a rigid link that holds the stored offset. Unity's Joint is a base
        /// class for several kinds (fixed, hinge, spring and others) with their own limits.
        /// </summary>
        internal Vector3 OwnPosition => _connected.transform.position + _connected.transform.rotation * offset;
    }

    public class ContactPoint { public Vector3 point, normal; }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public static class Physics
    {
        /// <summary>
        /// This is read-only here, while Unity's Physics.gravity can be set.
        /// </summary>
        public static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<T> Live<T>() where T : Component =>
            Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());

        static IEnumerable<Collider> Colliders() => Live<Collider>().Where(c => c.enabled);

        static bool Moving(Rigidbody r) => r != null && !r.isKinematic && r.gameObject.activeInHierarchy;

        internal static void Step(float dt)
        {
            var from = Live<Rigidbody>().ToDictionary(r => r, r => r.transform.position);
            foreach (var r in Live<Rigidbody>().Where(r => !r.isKinematic).ToList())
            {
                if (r.useGravity) r.velocity += gravity * dt;
                r.velocity *= Math.Max(0, 1 - r.drag * dt);
                Move(r, r.velocity * dt);
            }

            var joints = Live<Joint>().Where(j => j.connectedBody != null && j.connectedBody.gameObject.activeInHierarchy).ToList();
            foreach (var j in joints.Where(j => !Moving(j.GetComponent<Rigidbody>()) && Moving(j.connectedBody)))
            {
                var body = j.connectedBody.transform;
                Vector3 target = body.position + (j.transform.position - j.OwnPosition);
                j.connectedBody.velocity = (target - body.position) / dt;
                Move(j.connectedBody, target - body.position);
            }
            var groups = Groups(joints);
            // A jointed group moves as one: each body takes the group's mass-weighted mean velocity.
            foreach (var group in groups.Values.Distinct())
            {
                Vector3 momentum = Vector3.zero;
                foreach (var r in group) momentum += r.velocity * r.mass;
                foreach (var r in group) r.velocity = momentum / group.Sum(b => b.mass);
            }
            foreach (var j in joints)
            {
                var own = j.GetComponent<Rigidbody>();
                if (Moving(own) && Moving(j.connectedBody)) Move(own, j.OwnPosition - own.transform.position);
            }

            (Vector3 min, Vector3 max) Before(Collider c)
            {
                var (min, max) = c.Box();
                var r = c.attachedRigidbody;
                Vector3 moved = r != null && from.TryGetValue(r, out var p) ? r.transform.position - p : Vector3.zero;
                return (min - moved, max - moved);
            }
            List<Rigidbody> Group(Rigidbody r) => groups.TryGetValue(r, out var g) ? g : new List<Rigidbody> { r };
            var cols = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            var solid = new List<(Collider a, Collider b, int axis, Vector3 n)>();
            for (int i = 0; i < cols.Count; i++)
                for (int k = i + 1; k < cols.Count; k++)
                {
                    Collider a = cols[i], b = cols[k];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (trigger ? ra == null && rb == null : !Moving(ra) && !Moving(rb)) continue;
                    if (ra != null && Group(ra).Contains(rb)) continue;
                    var (amin, amax) = a.Box();
                    var (bmin, bmax) = b.Box();
                    var (pamin, pamax) = Before(a);
                    var (pbmin, pbmax) = Before(b);
                    float depth = float.MaxValue;
                    int axis = -1;
                    bool apart = false;
                    for (int d = 0; d < 3; d++)
                    {
                        float o = Math.Min(amax[d], bmax[d]) - Math.Max(amin[d], bmin[d]);
                        bool was = Math.Min(pamax[d], pbmax[d]) <= Math.Max(pamin[d], pbmin[d]);
                        // The axis of least overlap among those the two were apart on before this step, if any.
                        if (axis < 0 || (was && !apart) || (was == apart && o < Math.Min(amax[axis], bmax[axis]) - Math.Max(amin[axis], bmin[axis])))
                        {
                            axis = d;
                            apart = was;
                        }
                        depth = Math.Min(depth, o);
                    }
                    if (depth <= 0) continue;
                    var pair = (a, b);
                    now.Add(pair);
                    Vector3 n = Vector3.zero;
                    n[axis] = (pamin[axis] + pamax[axis]) > (pbmin[axis] + pbmax[axis]) ? 1 : -1;
                    bool fresh = !touching.Contains(pair);
                    if (trigger)
                    {
                        string m = fresh ? "OnTriggerEnter" : "OnTriggerStay";
                        a.gameObject.SendMessage(m, b);
                        b.gameObject.SendMessage(m, a);
                        continue;
                    }
                    // Only a new contact is reported. No OnCollisionStay is ever sent, whereas
                    // Unity sends it each step while two colliders keep touching.
                    if (fresh)
                    {
                        Vector3 point = (Vector3.Max(amin, bmin) + Vector3.Min(amax, bmax)) / 2;
                        Vector3 va = ra != null ? ra.velocity : Vector3.zero, vb = rb != null ? rb.velocity : Vector3.zero;
                        a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b, relativeVelocity = vb - va, contacts = new[] { new ContactPoint { point = point, normal = n } } });
                        b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a, relativeVelocity = va - vb, contacts = new[] { new ContactPoint { point = point, normal = -n } } });
                    }
                    solid.Add((a, b, axis, n));
                }
            // After every contact is reported: what still overlaps is pushed apart, each jointed group as one.
            foreach (var (a, b, axis, n) in solid)
            {
                if (!a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                var (amin, amax) = a.Box();
                var (bmin, bmax) = b.Box();
                float depth = float.MaxValue;
                for (int d = 0; d < 3; d++) depth = Math.Min(depth, Math.Min(amax[d], bmax[d]) - Math.Max(amin[d], bmin[d]));
                if (depth <= 0) continue;
                depth = Math.Min(amax[axis], bmax[axis]) - Math.Max(amin[axis], bmin[axis]);
                Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                bool ma = Moving(ra), mb = Moving(rb);
                float share = ma && mb ? depth / 2 : depth;
                if (ma) PushOut(Group(ra), n, share);
                if (mb) PushOut(Group(rb), -n, share);
            }
            foreach (var (a, b) in touching.Except(now).ToList())
            {
                if (a == null || b == null) continue;
                bool trigger = a.isTrigger || b.isTrigger;
                a.gameObject.SendMessage(trigger ? "OnTriggerExit" : "OnCollisionExit", trigger ? (object)b : new Collision { collider = b });
                b.gameObject.SendMessage(trigger ? "OnTriggerExit" : "OnCollisionExit", trigger ? (object)a : new Collision { collider = a });
            }
            touching = now;
        }

        /// <summary>Moving bodies joined, through joints between moving bodies, into one group each.</summary>
        static Dictionary<Rigidbody, List<Rigidbody>> Groups(List<Joint> joints)
        {
            var of = new Dictionary<Rigidbody, List<Rigidbody>>();
            List<Rigidbody> Of(Rigidbody r) => of.TryGetValue(r, out var g) ? g : of[r] = new List<Rigidbody> { r };
            foreach (var j in joints)
            {
                Rigidbody a = j.GetComponent<Rigidbody>(), b = j.connectedBody;
                if (!Moving(a) || !Moving(b) || Of(a) == Of(b)) continue;
                var group = Of(a);
                foreach (var r in Of(b)) { group.Add(r); of[r] = group; }
            }
            return of;
        }

        /// <summary>Moves one body; a body under it keeps its place, as each body moves by its own motion.</summary>
        static void Move(Rigidbody r, Vector3 by)
        {
            r.transform.position += by;
            foreach (var child in r.transform.children)
                if (Moving(child.GetComponent<Rigidbody>())) child.position -= by;
        }

        static void PushOut(List<Rigidbody> group, Vector3 n, float depth)
        {
            foreach (var r in group.Where(Moving))
            {
                Move(r, n * depth);
                float into = Vector3.Dot(r.velocity, n);
                if (into < 0) r.velocity -= n * into;
            }
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) => SphereCast(ray, 0, out hit, float.MaxValue);

        /// <summary>The nearest enabled collider the ray meets, its boxes grown by the radius.</summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            float best = maxDistance;
            foreach (var c in Colliders())
            {
                // A box grown by the radius on every side counts its square corners as hits. Unity
                // sweeps a true sphere, which can pass those corners.
                var (min, max) = c.Box(radius);
                float enter = 0, exit = float.MaxValue;
                int axis = -1;
                for (int d = 0; d < 3; d++)
                {
                    float o = ray.origin[d], dir = ray.direction[d];
                    if (Math.Abs(dir) < 1e-8f) { if (o < min[d] || o > max[d]) { enter = float.MaxValue; break; } continue; }
                    float t1 = (min[d] - o) / dir, t2 = (max[d] - o) / dir;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > enter) { enter = t1; axis = d; }
                    exit = Math.Min(exit, t2);
                }
                if (axis < 0 || enter > exit || enter > best) continue;
                best = enter;
                // The box's closest point to the sphere's centre at contact: the normal runs from it to the centre.
                var (bmin, bmax) = c.Box();
                Vector3 centre = ray.GetPoint(enter), point = Vector3.Max(bmin, Vector3.Min(bmax, centre)), n = centre - point;
                if (n.magnitude < 1e-5f) { n = Vector3.zero; n[axis] = ray.direction[axis] > 0 ? -1 : 1; }
                hit = new RaycastHit { collider = c, normal = n.normalized, point = point };
            }
            return hit.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c =>
            {
                var (min, max) = c.Box();
                Vector3 p = Vector3.Max(min, Vector3.Min(max, position));
                return Vector3.Distance(p, position) <= radius;
            }).ToArray();
        }
    }
}
