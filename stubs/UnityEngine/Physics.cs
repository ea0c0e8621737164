// The plain physics of the engine stand-in in stubs/UnityEngine: box colliders (axis-aligned,
// rotation ignored), rigid bodies moved by gravity and velocity, bodies pushed out of the static
// world, trigger and collision messages, ray casts, sphere overlaps and the project's layers.
// Engine.Frame() calls Physics.Step() once a fixed step, right after FixedUpdate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine.Hosting;

namespace UnityEngine
{
    /// <summary>A box collider; the host sets its centre, size and trigger flag.</summary>
    public class Collider : Component
    {
        internal Vector3 center;
        internal Vector3 size = new Vector3(1f, 1f, 1f);
        internal bool isTrigger;

        /// <summary>The world box: transform position + center, size scaled by the lossy scale.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(transform.position + center, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    /// <summary>What OnCollisionEnter / OnCollisionExit receive: the other object.</summary>
    public class Collision
    {
        internal Collision(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
    }

    /// <summary>A body moved by gravity and its velocity at each fixed step.</summary>
    public class Rigidbody : Component
    {
        internal float mass = 1f;
        internal bool useGravity = true;
        internal bool isKinematic;

        public Vector3 velocity { get; set; }

        /// <summary>A force for one fixed step: velocity grows by force / mass * step.</summary>
        public void AddForce(Vector3 force)
        {
            if (!isKinematic) velocity += force * (Time.fixedDeltaTime / mass);
        }

        /// <summary>
        /// A push away from the explosion, full at its centre and falling linearly to nothing at
        /// the radius (measured to the nearest point of the body's box); the direction is taken
        /// from a point upwardsModifier below the explosion, so bodies are thrown upwards too.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Collider box = GetComponent<Collider>();
            Vector3 nearest = box ? Physics.ClosestPoint(box.bounds, explosionPosition) : transform.position;
            float distance = Vector3.Distance(nearest, explosionPosition);
            if (explosionRadius > 0f && distance > explosionRadius) return;
            float scale = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 away = transform.position - (explosionPosition - new Vector3(0f, upwardsModifier, 0f));
            away = away.sqrMagnitude > 1e-12f ? away.normalized : Vector3.up;
            AddForce(away * (explosionForce * scale));
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider collider { get; internal set; }
        internal float distance;
    }

    /// <summary>The project's layers: stands for its layer settings (Tags and Layers).</summary>
    public static class LayerMask
    {
        static readonly Dictionary<string, int> Layers = new Dictionary<string, int>
        {
            // Built into the engine.
            ["Default"] = 0,
            ["TransparentFX"] = 1,
            ["Ignore Raycast"] = 2,
            ["Water"] = 4,
            ["UI"] = 5,
            // The project's own (Boss ignores 10-16, 12-16 and 16-16: its destructible weapons
            // pass through the player's and the enemies' weapons and each other).
            ["Player Weapon"] = 10,
            ["Enemy Weapon"] = 12,
            ["Destructable Enemy Weapon"] = 16,
        };

        public static int NameToLayer(string layerName) =>
            layerName != null && Layers.TryGetValue(layerName, out int layer) ? layer : -1;
    }

    public static class Physics
    {
        const int IgnoreRaycastLayer = 2;
        const float Tolerance = 1e-4f;
        static readonly Vector3 Gravity = new Vector3(0f, -9.81f, 0f);

        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        /// <summary>The pairs overlapping after the last step; true for trigger pairs.</summary>
        static Dictionary<Pair, bool> contacts = new Dictionary<Pair, bool>();

        /// <summary>An unordered pair of colliders, compared by reference.</summary>
        readonly struct Pair : IEquatable<Pair>
        {
            public readonly Collider A, B;
            public Pair(Collider a, Collider b) { A = a; B = b; }
            public bool Equals(Pair o) =>
                (ReferenceEquals(A, o.A) && ReferenceEquals(B, o.B)) || (ReferenceEquals(A, o.B) && ReferenceEquals(B, o.A));
            public override bool Equals(object obj) => obj is Pair p && Equals(p);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(A) ^ RuntimeHelpers.GetHashCode(B);
        }

        public static void IgnoreLayerCollision(int layer1, int layer2) =>
            ignoredLayers.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));

        static bool Ignored(Collider a, Collider b)
        {
            int l1 = a.gameObject.layer, l2 = b.gameObject.layer;
            return ignoredLayers.Contains((Math.Min(l1, l2), Math.Max(l1, l2)));
        }

        static List<Collider> ActiveColliders() =>
            Engine.Objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Collider>())
                .Where(c => !c.destroyed).ToList();

        /// <summary>The nearest box the ray enters within distance (not those it starts inside).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = default;
            bool found = false;
            foreach (Collider c in ActiveColliders())
            {
                if (c.gameObject.layer == IgnoreRaycastLayer) continue;
                if (!EnterBox(ray, c.bounds, out float enter, out Vector3 normal) || enter > distance) continue;
                if (found && enter >= hitInfo.distance) continue;
                found = true;
                hitInfo = new RaycastHit { point = ray.GetPoint(enter), normal = normal, collider = c, distance = enter };
            }
            return found;
        }

        // The slab test: where the ray enters the box, and the normal of the face it enters by.
        static bool EnterBox(Ray ray, Bounds box, out float enter, out Vector3 normal)
        {
            enter = 0f;
            normal = Vector3.zero;
            Vector3 o = ray.origin, d = ray.direction, lo = box.min, hi = box.max;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > near) { near = t1; axis = i; }
                if (t2 < far) far = t2;
            }
            if (axis < 0 || near > far || near < 0f) return false;
            enter = near;
            normal[axis] = d[axis] > 0f ? -1f : 1f;
            return true;
        }

        /// <summary>The colliders whose box comes within radius of the point.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            ActiveColliders().Where(c => (ClosestPoint(c.bounds, position) - position).sqrMagnitude <= radius * radius).ToArray();

        internal static Vector3 ClosestPoint(Bounds box, Vector3 point)
        {
            Vector3 lo = box.min, hi = box.max;
            return new Vector3(Math.Clamp(point.x, lo.x, hi.x), Math.Clamp(point.y, lo.y, hi.y), Math.Clamp(point.z, lo.z, hi.z));
        }

        /// <summary>The least overlap of two boxes over the three axes (negative when apart).</summary>
        static float Overlap(Bounds a, Bounds b)
        {
            Vector3 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
            float least = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
                least = Math.Min(least, Math.Min(aMax[i], bMax[i]) - Math.Max(aMin[i], bMin[i]));
            return least;
        }

        /// <summary>One fixed step: move the bodies, push them out of the world, send contacts.</summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (GameObject go in Engine.Objects.Where(g => g.activeInHierarchy).ToList())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body == null || body.isKinematic) continue;
                if (body.useGravity) body.velocity += Gravity * dt;
                go.transform.position += body.velocity * dt;
            }
            List<Collider> colliders = ActiveColliders();
            var touched = new HashSet<Pair>();
            PushOut(colliders, touched);
            SendContacts(colliders, touched);
        }

        // A solid collider of a moving body that overlaps a solid collider of the static world
        // is moved out along the shortest way, and stops moving into it.
        static void PushOut(List<Collider> colliders, HashSet<Pair> touched)
        {
            List<Collider> world = colliders.Where(c => !c.isTrigger && c.gameObject.GetComponent<Rigidbody>() == null).ToList();
            foreach (Collider a in colliders)
            {
                if (a.isTrigger) continue;
                Rigidbody body = a.gameObject.GetComponent<Rigidbody>();
                if (body == null || body.isKinematic) continue;
                foreach (Collider b in world)
                {
                    if (ReferenceEquals(b.gameObject, a.gameObject) || Ignored(a, b)) continue;
                    Bounds ab = a.bounds, bb = b.bounds;
                    Vector3 aMin = ab.min, aMax = ab.max, bMin = bb.min, bMax = bb.max;
                    int axis = -1;
                    float push = 0f, least = float.PositiveInfinity;
                    bool apart = false;
                    for (int i = 0; i < 3 && !apart; i++)
                    {
                        float down = aMax[i] - bMin[i], up = bMax[i] - aMin[i];
                        if (down <= 0f || up <= 0f) apart = true;
                        else if (down < least || up < least)
                        {
                            axis = i;
                            least = Math.Min(down, up);
                            push = down < up ? -down : up;
                        }
                    }
                    if (apart) continue;
                    Vector3 p = a.transform.position;
                    p[axis] += push;
                    a.transform.position = p;
                    Vector3 v = body.velocity;
                    if (v[axis] * push < 0f)
                    {
                        v[axis] = 0f;
                        body.velocity = v;
                    }
                    touched.Add(new Pair(a, b));
                }
            }
        }

        // Enter when two boxes begin to overlap (or were just pushed apart), Stay while they keep
        // within the tolerance, Exit when they part or one is gone.
        static void SendContacts(List<Collider> colliders, HashSet<Pair> touched)
        {
            Bounds[] boxes = colliders.Select(c => c.bounds).ToArray();
            bool[] hasBody = colliders.Select(c => c.gameObject.GetComponent<Rigidbody>() != null).ToArray();
            var now = new Dictionary<Pair, bool>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (ReferenceEquals(a.gameObject, b.gameObject) || !(hasBody[i] || hasBody[j]) || Ignored(a, b)) continue;
                    var pair = new Pair(a, b);
                    float overlap = Overlap(boxes[i], boxes[j]);
                    bool overlapping = contacts.ContainsKey(pair) ? overlap > -Tolerance : overlap > 0f || touched.Contains(pair);
                    if (overlapping) now[pair] = a.isTrigger || b.isTrigger;
                }
            }
            Dictionary<Pair, bool> before = contacts;
            contacts = now;
            foreach (var old in before)
            {
                if (now.ContainsKey(old.Key)) continue;
                Deliver(old.Key.A, old.Key.B, "Exit", old.Value);
                Deliver(old.Key.B, old.Key.A, "Exit", old.Value);
            }
            foreach (var cur in now)
            {
                string kind = before.ContainsKey(cur.Key) ? "Stay" : "Enter";
                Deliver(cur.Key.A, cur.Key.B, kind, cur.Value);
                Deliver(cur.Key.B, cur.Key.A, kind, cur.Value);
            }
        }

        static void Deliver(Collider self, Collider other, string kind, bool trigger)
        {
            if (self.destroyed || !self.gameObject.activeInHierarchy) return;
            if (trigger) Engine.Send(self.gameObject, "OnTrigger" + kind, other);
            else if (kind != "Stay") Engine.Send(self.gameObject, "OnCollision" + kind, new Collision(other.gameObject));
        }
    }
}
