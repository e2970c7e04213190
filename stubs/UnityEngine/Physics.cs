// Stand-in for Unity's colliders, Rigidbody, Collision, RaycastHit(2D), Physics and Physics2D: no simulation.
// A collider's bounds are its box (or sphere) put through its transform; the queries test rays, points and
// spheres against the world bounds (axis-aligned boxes) of the enabled colliders on active objects in the scene.
// Each frame (EngineHost.Step) the trigger messages go out as in Unity: a pair of live colliders, one a trigger and
// one with a Rigidbody (not the same one), whose bounds overlap gets OnTriggerEnter, then OnTriggerStay each frame,
// then OnTriggerExit when they part, on both objects, with the other collider. Collision messages are not sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal virtual Bounds LocalBox => default;
        internal bool Live => enabled && gameObject.activeInHierarchy;
        // Empty when the collider is disabled or its object inactive, as in Unity.
        public Bounds bounds => Live ? WorldBounds() : default;
        internal virtual Bounds WorldBounds()
        {
            Bounds l = LocalBox; Vector3 mn = l.min, mx = l.max;
            var b = new Bounds(transform.TransformPoint(mn), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z)));
            return b;
        }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
        }
    }

    // Its mesh stands in only through the mesh's bounds.
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        internal override Bounds LocalBox => sharedMesh != null ? sharedMesh.bounds : default;
    }

    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
    }

    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }
        public Collider collider { get; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        // For a mesh collider, the hit's place across the bounds' x and y (a flat quad's UVs).
        public Vector2 textureCoord { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public class Physics
    {
        public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = -1;

        internal static IEnumerable<Collider> Colliders(int layerMask) =>
            Object.FindObjectsOfType<Collider>().Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0);

        // Slab test; a ray that starts inside a box does not hit it, nor does any ray a box scaled to nothing (as in PhysX).
        static bool Hit(Ray ray, Collider c, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            Bounds b = c.WorldBounds(); Vector3 o = ray.origin, d = ray.direction;
            if (b.size == Vector3.zero) return false;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; Vector3 n = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float mn = b.min[i], mx = b.max[i];
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < mn || o[i] > mx) return false; continue; }
                float t1 = (mn - o[i]) / d[i], t2 = (mx - o[i]) / d[i], s = -1f;
                if (t1 > t2) { (t1, t2) = (t2, t1); s = 1f; }
                if (t1 > tmin) { tmin = t1; n = Vector3.zero; n[i] = s; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmin < 0f || tmin > maxDistance) return false;
            Vector3 p = ray.GetPoint(tmin), size = b.size;
            hit = new RaycastHit { collider = c, point = p, normal = n, distance = tmin };
            if (c is MeshCollider)
                hit.textureCoord = new Vector2(size.x > 0f ? (p.x - b.min.x) / size.x : 0f, size.y > 0f ? (p.y - b.min.y) / size.y : 0f);
            return true;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders(layerMask)) if (Hit(ray, c, maxDistance, out RaycastHit h)) hits.Add(h);
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var all = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = all.Length > 0 ? all[0] : default;
            return all.Length > 0;
        }
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static void SendTriggers()
        {
            var live = Colliders(AllLayers).OrderBy(c => c.GetInstanceID()).Select(c => (c, b: c.WorldBounds(), r: c.attachedRigidbody)).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                    if ((live[i].c.isTrigger || live[j].c.isTrigger) && live[i].r != live[j].r && live[i].b.Intersects(live[j].b)) now.Add((live[i].c, live[j].c));
            var was = touching;
            touching = now;   // a pair whose collider is disabled or gone leaves without a message, as in Unity
            foreach (var p in now) Trigger(p, was.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in was) if (!now.Contains(p) && p.Item1.Live && p.Item2.Live) Trigger(p, "OnTriggerExit");
        }
        static void Trigger((Collider a, Collider b) p, string message)
        {
            p.a.gameObject.SendMessage(message, p.b, SendMessageOptions.DontRequireReceiver);
            p.b.gameObject.SendMessage(message, p.a, SendMessageOptions.DontRequireReceiver);
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
            Colliders(layerMask).Where(c => c.WorldBounds().SqrDistance(position) <= radius * radius).ToArray();
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        internal virtual Vector2 Size => Vector2.zero;
        internal bool Live => enabled && gameObject.activeInHierarchy;
        // The box through the transform, flat in z.
        public Bounds bounds
        {
            get
            {
                if (!Live) return default;
                Vector2 h = Size * 0.5f;
                var b = new Bounds(transform.TransformPoint(offset - h), Vector3.zero);
                b.Encapsulate(transform.TransformPoint(offset + h));
                b.Encapsulate(transform.TransformPoint(offset + new Vector2(h.x, -h.y)));
                b.Encapsulate(transform.TransformPoint(offset + new Vector2(-h.x, h.y)));
                Vector3 c = b.center, s = b.size; c.z = transform.position.z; s.z = 0f;
                return new Bounds(c, s);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 Size => size;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public class Physics2D
    {
        public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = -1;

        // A collider that holds the origin is hit at distance 0; a zero direction tests the origin point only.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D best = default; float bestT = float.PositiveInfinity;
            Vector2 d = direction.sqrMagnitude > 0f ? direction.normalized : Vector2.zero;
            foreach (var c in Object.FindObjectsOfType<Collider2D>().Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Bounds b = c.bounds; float tmin = 0f, tmax = d == Vector2.zero ? 0f : distance; Vector2 n = -d;
                bool miss = false;
                for (int i = 0; i < 2 && !miss; i++)
                {
                    float mn = b.min[i], mx = b.max[i];
                    if (Math.Abs(d[i]) < 1e-8f) { miss = origin[i] < mn || origin[i] > mx; continue; }
                    float t1 = (mn - origin[i]) / d[i], t2 = (mx - origin[i]) / d[i], s = -1f;
                    if (t1 > t2) { (t1, t2) = (t2, t1); s = 1f; }
                    if (t1 > tmin) { tmin = t1; n = Vector2.zero; n[i] = s; }
                    tmax = Math.Min(tmax, t2);
                    miss = tmin > tmax;
                }
                if (miss || tmin >= bestT) continue;
                bestT = tmin;
                best = new RaycastHit2D { collider = c, point = origin + d * tmin, normal = n, distance = tmin };
            }
            return best;
        }
    }
}
