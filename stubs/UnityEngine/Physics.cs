// Stand-in for the Unity engine API: plain physics. Colliders are boxes placed by their transform;
// rays are tested against them; once per fixed step overlapping pairs with a trigger get
// OnTriggerEnter/Stay/Exit, other pairs with a Rigidbody OnCollisionEnter (unless the layer collision
// matrix ignores their layers). Rigidbodies move by their velocity and are pushed out of the solid
// colliders they enter. NavMeshAgent walks straight to its destination (no path finding); a carving
// NavMeshObstacle across its way makes its path partial.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public int value { get; set; }

        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }

        /// <summary>Layers are named by the project: an unknown name gets the next free user layer.</summary>
        public static int NameToLayer(string name)
        {
            // A name that no layer has gets the next free slot here, up to 32 layers, unlike
            // Unity, which returns -1 for a layer name the project does not define.
            int i = layers.IndexOf(name);
            if (i < 0 && !string.IsNullOrEmpty(name) && layers.Count < 32)
            {
                layers.Add(name);
                i = layers.Count - 1;
            }
            return i;
        }

        public static int GetMask(params string[] names) { return names.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (m, i) => m | (1 << i)); }
    }

    public enum ForceMode
    {
        Force,
        Impulse,
        VelocityChange,
        Acceleration,
    }

    public enum CollisionDetectionMode
    {
        Discrete,
        Continuous,
        ContinuousDynamic,
    }

    public class Collider : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        [SerializeField]
        private bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }

        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }

        public Bounds bounds
        {
            get
            {
                Vector3 half = Vector3.Scale(LocalSize, transform.lossyScale) * 0.5f;
                Quaternion r = transform.rotation;
                Vector3 ext = Vector3.zero;
                foreach (Vector3 axis in new[] { Vector3.right * half.x, Vector3.up * half.y, Vector3.forward * half.z })
                {
                    Vector3 w = r * axis;
                    ext += new Vector3(Math.Abs(w.x), Math.Abs(w.y), Math.Abs(w.z));
                }
                return new Bounds(transform.TransformPoint(LocalCenter), ext * 2);
            }
        }

        internal bool Live { get { return m_Enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.isAsset; } }

        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            float d;
            if (!Intersect(ray.origin, ray.direction, out d) || d > maxDistance)
            {
                return false;
            }
            hit = new RaycastHit(this, ray.origin + ray.direction * d, d);
            return true;
        }

        /// <summary>Ray against the box in the collider's own space; a ray starting inside does not hit.</summary>
        internal bool Intersect(Vector3 origin, Vector3 dir, out float distance)
        {
            distance = 0;
            Vector3 scale = Vector3.Scale(LocalSize, transform.lossyScale);
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 o = inv * (origin - transform.TransformPoint(LocalCenter));
            Vector3 d = inv * dir;
            float tmin = float.NegativeInfinity;
            float tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float h = Math.Abs(scale[i]) * 0.5f;
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < -h || o[i] > h)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-h - o[i]) / d[i];
                float t2 = (h - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmax < tmin || tmin < 0)
            {
                return false;
            }
            distance = tmin;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center = Vector3.zero;
        [SerializeField]
        private Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
        internal override Vector3 LocalCenter { get { return m_Center; } }
        internal override Vector3 LocalSize { get { return m_Size; } }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center = Vector3.zero;
        [SerializeField]
        private float m_Radius = 0.5f;
        [SerializeField]
        private float m_Height = 2f;
        [SerializeField]
        private int m_Direction = 1;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public int direction { get { return m_Direction; } set { m_Direction = value; } }
        internal override Vector3 LocalCenter { get { return m_Center; } }
        internal override Vector3 LocalSize
        {
            get
            {
                Vector3 s = Vector3.one * m_Radius * 2;
                s[m_Direction] = Math.Max(m_Height, m_Radius * 2);
                return s;
            }
        }
    }

    public class Rigidbody : Component
    {
        [SerializeField]
        private bool m_IsKinematic;
        [SerializeField]
        private bool m_UseGravity = true;
        [SerializeField]
        private float m_Mass = 1;

        public Vector3 velocity { get; set; }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            float m = m_Mass <= 0 ? 1 : m_Mass;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / m * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / m; break;
                default: velocity += force; break;
            }
        }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
    }

    public class Collision
    {
        internal Collision(Collider other, Collider self)
        {
            collider = other;
            Rigidbody a = self.attachedRigidbody;
            Rigidbody b = other.attachedRigidbody;
            relativeVelocity = (a == null ? Vector3.zero : a.velocity) - (b == null ? Vector3.zero : b.velocity);
        }

        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public Vector3 relativeVelocity { get; private set; }
    }

    public struct RaycastHit
    {
        internal RaycastHit(Collider c, Vector3 p, float d)
        {
            collider = c;
            point = p;
            distance = d;
            // The normal is always straight up in this stub, unlike Unity, where it is the surface
            // normal of the collider at the hit point.
            normal = Vector3.up;
        }

        public Collider collider { get; private set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        /// <summary>As in Unity: the transform of the collider's Rigidbody when it has one, else the collider's.</summary>
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity { get; set; }
        private static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();

        static Physics() { gravity = new Vector3(0, -9.81f, 0); }

        /// <summary>The project's layer collision matrix: bit j of ignored[i] set = layers i and j don't collide.</summary>
        private static readonly int[] ignored = new int[32];

        internal static void Reset()
        {
            contacts.Clear();
            NavMeshAgent.obstacles = null;
            Array.Clear(ignored, 0, ignored.Length);
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1] = ignore ? ignored[layer1] | 1 << layer2 : ignored[layer1] & ~(1 << layer2);
            ignored[layer2] = ignore ? ignored[layer2] | 1 << layer1 : ignored[layer2] & ~(1 << layer1);
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return (ignored[layer1] & 1 << layer2) != 0; }

        private static bool Ignored(Collider a, Collider b) { return GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer); }

        private static List<Collider> every = new List<Collider>();
        private static int everyVersion = -1;

        private static List<Collider> Colliders()
        {
            if (everyVersion != Engine.Version)
            {
                every = Engine.LiveObjects().SelectMany(g => g.components.OfType<Collider>()).ToList();
                everyVersion = Engine.Version;
            }
            return every.Where(c => c.Live).ToList();
        }

        #region Raycasts
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Ray ray = new Ray(origin, direction);
            foreach (Collider c in Colliders())
            {
                RaycastHit hit;
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out hit, maxDistance))
                {
                    hits.Add(hit);
                }
            }
            return hits.ToArray();
        }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hit = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hits.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask);
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
        }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
        }

        #endregion

        #region Simulation (host side, once per fixed step)
        internal static void Simulate(float dt)
        {
            List<Collider> solids = null;
            foreach (Rigidbody rb in Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                if (!rb.isKinematic && !rb.destroyed)
                {
                    // Only velocity moves the body. Gravity is never added, whatever useGravity
                    // and Physics.gravity hold, and there is no drag. Unity instead adds gravity
                    // each step to non-kinematic bodies that use it.
                    rb.transform.position += rb.velocity * dt;
                    Separate(rb, solids = solids ?? Colliders().Where(c => !c.isTrigger).ToList());
                }
            }
        }

        /// <summary>
        /// Collision response, plain: the body's solid colliders are pushed out of the other solid colliders they entered,
        /// along the axis of least overlap, and the body's velocity into them is dropped (it rests on the ground, stops at walls).
        /// </summary>
        private static void Separate(Rigidbody rb, List<Collider> solids)
        {
            foreach (Collider own in solids.Where(c => c.attachedRigidbody == rb))
            {
                foreach (Collider other in solids.Where(c => c.attachedRigidbody != rb && !Ignored(own, c)))
                {
                    Bounds a = own.bounds;
                    Bounds b = other.bounds;
                    int axis = 0;
                    float depth = float.PositiveInfinity;
                    for (int i = 0; i < 3; i++)
                    {
                        float d = a.extents[i] + b.extents[i] - Math.Abs(a.center[i] - b.center[i]);
                        if (d < depth)
                        {
                            depth = d;
                            axis = i;
                        }
                    }
                    if (depth <= 0)
                    {
                        continue;
                    }
                    float side = a.center[axis] < b.center[axis] ? -1 : 1;
                    Vector3 push = Vector3.zero;
                    push[axis] = depth * side;
                    rb.transform.position += push;
                    Vector3 v = rb.velocity;
                    if (v[axis] * side < 0)
                    {
                        v[axis] = 0;
                        rb.velocity = v;
                    }
                }
            }
        }

        internal static void Triggers()
        {
            List<Collider> all = Colliders();
            List<Bounds> bounds = all.Select(c => c.bounds).ToList();
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i];
                    Collider b = all[j];
                    if (!bounds[i].Intersects(bounds[j]) || a.transform.root == b.transform.root && a.attachedRigidbody == b.attachedRigidbody || Ignored(a, b))
                    {
                        continue;
                    }
                    // Trigger pairs are reported even when neither collider has a Rigidbody,
                    // unlike Unity, which needs a Rigidbody on at least one of them for trigger
                    // messages.
                    if (a.isTrigger || b.isTrigger || a.attachedRigidbody != null || b.attachedRigidbody != null)
                    {
                        now.Add(Tuple.Create(a, b));
                    }
                }
            }
            foreach (Tuple<Collider, Collider> p in now)
            {
                bool trigger = p.Item1.isTrigger || p.Item2.isTrigger;
                if (!contacts.Contains(p))
                {
                    // OnCollisionEnter is the only collision message: this stub never sends
                    // OnCollisionStay or OnCollisionExit, which Unity sends while and after two
                    // colliders touch.
                    Notify(p, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
                }
                else if (trigger)
                {
                    Notify(p, "OnTriggerStay");
                }
            }
            foreach (Tuple<Collider, Collider> p in contacts.Where(p => !now.Contains(p) && p.Item1.Live && p.Item2.Live).ToList())
            {
                if (p.Item1.isTrigger || p.Item2.isTrigger)
                {
                    Notify(p, "OnTriggerExit");
                }
            }
            contacts = now;
        }

        private static void Notify(Tuple<Collider, Collider> pair, string message)
        {
            Send(pair.Item1, pair.Item2, message);
            Send(pair.Item2, pair.Item1, message);
        }

        private static void Send(Collider self, Collider other, string message)
        {
            if (!self.Live || !other.Live)
            {
                return;
            }
            object arg = message == "OnCollisionEnter" ? (object)new Collision(other, self) : other;
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject)
            {
                targets.Add(rb.gameObject);
            }
            foreach (GameObject g in targets)
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.isActiveAndEnabled && self.Live && other.Live)
                    {
                        Messages.Send(mb, message, arg);
                    }
                }
            }
        }
        #endregion
    }

    public enum NavMeshPathStatus
    {
        PathComplete,
        PathPartial,
        PathInvalid,
    }

    public class NavMeshAgent : Behaviour
    {
        private Vector3 destinationValue;
        private bool hasDestination;
        private bool stopped;
        private Vector3 velocityValue;
        private bool velocitySet;
        /// <summary>The obstacles in play, looked up once a frame.</summary>
        internal static NavMeshObstacle[] obstacles;
        private static int obstaclesFrame;

        [SerializeField]
        private float m_Speed = 3.5f;

        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        /// <summary>
        /// autoBraking starts false and has no effect here, unlike Unity, where it is on by default
        /// and slows the agent near its destination.
        /// </summary>
        public bool autoBraking { get; set; }
        public bool updateRotation { get; set; } = true;
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// height starts at 0 here, unlike Unity, where a new agent is 2 high.
        /// </summary>
        public float height { get; set; }
        /// <summary>Set by a script, it is the agent's velocity for its next move (zero holds it in place, as a stun does in Unity).</summary>
        public Vector3 velocity
        {
            get { return velocityValue; }
            set
            {
                velocityValue = value;
                velocitySet = true;
            }
        }
        /// <summary>
        /// Partial while an enabled carving NavMeshObstacle stands across the straight way to the destination, as the hole
        /// it carves in the navmesh does: the path then ends a radius before the obstacle's box, where the agent stops.
        /// </summary>
        public NavMeshPathStatus pathStatus
        {
            get { return hasDestination && Blocked() < 1 ? NavMeshPathStatus.PathPartial : NavMeshPathStatus.PathComplete; }
        }

        public Vector3 destination
        {
            get { return hasDestination ? destinationValue : transform.position; }
            set
            {
                destinationValue = value;
                hasDestination = true;
            }
        }

        public float remainingDistance { get { return hasDestination ? Vector3.Distance(transform.position, PathEnd()) : 0; } }

        public void Stop() { stopped = true; }
        public void Resume() { stopped = false; }
        public bool isStopped { get { return stopped; } set { stopped = value; } }

        /// <summary>Where the path ends: the destination, or a radius before the first carving obstacle across the way (not behind the agent).</summary>
        private Vector3 PathEnd()
        {
            Vector3 from = transform.position;
            Vector3 way = destinationValue - from;
            float t = Blocked();
            return t >= 1 ? destinationValue : from + way * Math.Max(0, t - radius / way.magnitude);
        }

        /// <summary>
        /// How far along the straight way to the destination (0 to 1) it first enters the box (center, size) of an enabled
        /// carving NavMeshObstacle, one the agent stands in aside; 1 when none does.
        /// </summary>
        private float Blocked()
        {
            if (obstacles == null || obstaclesFrame != Time.frameCount)
            {
                obstacles = Object.FindObjectsOfType<NavMeshObstacle>();
                obstaclesFrame = Time.frameCount;
            }
            float first = 1;
            foreach (NavMeshObstacle o in obstacles)
            {
                if (!o.carving || !o.isActiveAndEnabled)
                {
                    continue;
                }
                Vector3 a = o.transform.InverseTransformPoint(transform.position) - o.center;
                Vector3 d = o.transform.InverseTransformPoint(destinationValue) - o.center - a;
                float enter = 0, exit = 1;
                bool inside = true;
                for (int i = 0; i < 3; i++)
                {
                    float h = o.size[i] * 0.5f;
                    inside &= Math.Abs(a[i]) <= h;
                    if (Math.Abs(d[i]) < 1e-6f)
                    {
                        exit = Math.Abs(a[i]) <= h ? exit : -1;
                        continue;
                    }
                    float t1 = (-h - a[i]) / d[i], t2 = (h - a[i]) / d[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (!inside && enter <= exit && enter < first)
                {
                    first = enter;
                }
            }
            return first;
        }

        internal static void MoveAll(float dt)
        {
            foreach (NavMeshAgent a in Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<NavMeshAgent>()).ToList())
            {
                a.Move(dt);
            }
        }

        private void Move(float dt)
        {
            bool set = velocitySet;
            velocitySet = false;
            if (!enabled || destroyed || stopped || !hasDestination || dt <= 0)
            {
                velocityValue = Vector3.zero;
                return;
            }
            Vector3 pos = transform.position;
            // The agent moves at full speed from the first step and never speeds up or brakes,
            // unlike Unity, which accelerates it by the agent's acceleration.
            Vector3 next = set ? pos + velocityValue * dt : Vector3.MoveTowards(pos, PathEnd(), m_Speed * dt);
            velocityValue = (next - pos) / dt;
            transform.position = next;
            Vector3 flat = new Vector3(velocity.x, 0, velocity.z);
            if (updateRotation && flat.sqrMagnitude > 1e-6f)
            {
                // The turn is instant, unlike Unity, which turns the agent at its angular speed.
                transform.rotation = Quaternion.LookRotation(flat);
            }
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        [SerializeField]
        private bool m_Carve;
        [SerializeField]
        private Vector3 m_Size = Vector3.one;
        [SerializeField]
        private Vector3 m_Center;

        public bool carving { get { return m_Carve; } set { m_Carve = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
    }
}
