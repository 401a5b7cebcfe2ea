// Stand-in for the Unity engine, written from this project's calls: plain physics (colliders with world
// bounds, rigidbodies moved by velocity, trigger and collision messages, ray and sphere casts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PhysicMaterialCombine { Average = 0, Minimum = 2 }

    public class PhysicMaterial : Object
    {
        public float bounciness, dynamicFriction = 0.6f, staticFriction = 0.6f;
        public PhysicMaterialCombine bounceCombine, frictionCombine;
        public PhysicMaterial() { }
    }

    public class Collider : Component
    {
        bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger;
        public PhysicMaterial material { get; set; }
        /// <summary>
        /// Every collider type except BoxCollider is a point at its transform here, with no extent.
        /// It can only overlap bounds that contain that exact point, and a ray must pass through
        /// it. Unity gives each shape its real world bounds.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public Rigidbody attachedRigidbody => m_GameObject.GetComponentInParent<Rigidbody>(true);
        internal bool live => !destroyed && m_Enabled && m_GameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 h = size * 0.5f;
                var b = new Bounds(t.TransformPoint(center + h), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) != 0 ? -h.x : h.x, (i & 2) != 0 ? -h.y : h.y, (i & 4) != 0 ? -h.z : h.z)));
                return b;
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public Vector3 velocity, angularVelocity;
        // A force applied for one fixed step (ForceMode.Force).
        public void AddForce(Vector3 force) { if (!isKinematic) velocity += force * (Time.fixedDeltaTime / mass); }
        public void WakeUp() { }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;

        static Dictionary<(int, int), (Collider, Collider)> triggerPairs = new Dictionary<(int, int), (Collider, Collider)>();
        static (int, int) Key(Collider a, Collider b) => a.id < b.id ? (a.id, b.id) : (b.id, a.id);

        internal static void Clear() => triggerPairs.Clear();

        static List<Collider> LiveColliders()
        {
            var l = new List<Collider>();
            foreach (GameObject go in Engine.AllObjectsInOrder())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is Collider col && col.live) l.Add(col);
            return l;
        }

        // One fixed step: move bodies, then send trigger and collision messages.
        internal static void Simulate(float dt)
        {
            // Each step only moves bodies by their velocities. Gravity is never applied, though
            // useGravity defaults to true. Overlapping colliders are not pushed apart, and mass
            // and materials play no part. The only messages sent are OnTriggerEnter, OnTriggerExit
            // and OnCollisionStay. Unity also applies gravity, resolves contacts, and sends
            // OnTriggerStay, OnCollisionEnter and OnCollisionExit.
            foreach (GameObject go in Engine.AllObjectsInOrder())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is Rigidbody rb && !rb.destroyed && !rb.isKinematic)
                    {
                        if (rb.velocity != Vector3.zero) rb.transform.position += rb.velocity * dt;
                        float w = rb.angularVelocity.magnitude;
                        if (w > 0f) rb.transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, rb.angularVelocity / w) * rb.transform.rotation;
                    }
            }

            List<Collider> cols = LiveColliders();
            var bounds = new Bounds[cols.Count];
            var bodies = new Rigidbody[cols.Count];
            for (int i = 0; i < cols.Count; i++) { bounds[i] = cols[i].bounds; bodies[i] = cols[i].attachedRigidbody; }

            var nowTouching = new Dictionary<(int, int), (Collider, Collider)>();
            var enters = new List<(Collider, Collider)>();
            var stays = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject) continue;
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] != null && bodies[i] == bodies[j]) continue;
                    if (!bounds[i].Intersects(bounds[j])) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        nowTouching[Key(a, b)] = (a, b);
                        if (!triggerPairs.ContainsKey(Key(a, b))) enters.Add((a, b));
                    }
                    else stays.Add((a, b));
                }

            var exits = new List<(Collider, Collider)>();
            foreach (var p in triggerPairs)
                if (!nowTouching.ContainsKey(p.Key) && p.Value.Item1.live && p.Value.Item2.live) exits.Add(p.Value);
            triggerPairs = nowTouching;

            foreach (var p in enters) Send(p.Item1, p.Item2, "OnTriggerEnter", false);
            foreach (var p in exits) Send(p.Item1, p.Item2, "OnTriggerExit", false);
            foreach (var p in stays) Send(p.Item1, p.Item2, "OnCollisionStay", true);
        }

        static void Send(Collider a, Collider b, string message, bool collision)
        {
            SendTo(a, b, message, collision);
            SendTo(b, a, message, collision);
        }

        static void SendTo(Collider self, Collider other, string message, bool collision)
        {
            if (!self.live || !other.live) return;
            object arg = collision ? (object)new Collision { collider = other } : other;
            Rigidbody body = self.attachedRigidbody;   // as Unity: the collider's object, then its rigidbody's object
            foreach (GameObject go in body != null && body.gameObject != self.gameObject ? new[] { self.gameObject, body.gameObject } : new[] { self.gameObject })
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) Engine.SendMessage(mb, message, arg);
        }

        static List<RaycastHit> Cast(Ray ray, float radius, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider col in LiveColliders())
            {
                if ((layerMask & (1 << col.gameObject.layer)) == 0) continue;
                Bounds b = col.bounds;
                // A sphere cast is a ray tested against world bounds grown by the radius on every
                // side, not a swept sphere. Near box corners it reports hits a real sweep would
                // miss.
                if (radius > 0f) b.Expand(radius * 2f);
                if (!b.IntersectRay(ray, out float d) || d > maxDistance) continue;
                // The reported normal is always the ray's own direction reversed, not the surface
                // normal Unity returns. For example, a ray along (1, 0, 0) hitting a slanted face
                // still gets (-1, 0, 0).
                hits.Add(new RaycastHit { collider = col, distance = d, point = ray.GetPoint(d), normal = -ray.direction });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        public static int SphereCastNonAlloc(Ray ray, float radius, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = Cast(ray, radius, maxDistance, layerMask);
            int n = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = hits[i];
            return n;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = Cast(ray, 0f, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        internal static bool RaycastAny(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, AllLayers);
    }
}
