// Stand-in for the Unity engine's physics (Collider, BoxCollider, SphereCollider, CapsuleCollider,
// Rigidbody, Physics): colliders are boxes in world space; every fixed step the trigger pairs (one a
// trigger, one with a Rigidbody) send OnTriggerEnter/Stay/Exit to both objects. No forces are simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Collider bounds come from the local size times the lossy scale, widened to the enclosing
    /// axis-aligned box when rotated more than a degree. Physics tests its queries against those
    /// boxes, and Step keeps the touching trigger pairs, ordered by instance id, from one step to
    /// the next to choose Enter, Stay or Exit.
    /// </summary>
    public abstract class Collider : Component
    {
        bool on = true;
        public bool enabled { get => on; set => on = value; }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        protected abstract Vector3 LocalSize { get; }
        protected virtual Vector3 LocalCenter => Vector3.zero;
        public Bounds bounds
        {
            get
            {
                var s = Vector3.Scale(transform.lossyScale, LocalSize);
                var size = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
                var r = transform.rotation;
                if (Quaternion.Angle(r, Quaternion.identity) > 1f)
                {
                    var ax = r * new Vector3(size.x, 0, 0); var ay = r * new Vector3(0, size.y, 0); var az = r * new Vector3(0, 0, size.z);
                    size = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
                }
                return new Bounds(transform.TransformPoint(LocalCenter), size);
            }
        }
        internal bool Live => on && !destroyed && gameObject.activeInHierarchy;
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        protected override Vector3 LocalSize => size;
        protected override Vector3 LocalCenter => center;
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        protected override Vector3 LocalSize => Vector3.one * radius * 2f;
        protected override Vector3 LocalCenter => center;
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        protected override Vector3 LocalSize => new Vector3(radius * 2f, height, radius * 2f);
        protected override Vector3 LocalCenter => center;
    }
    public class MeshCollider : Collider { protected override Vector3 LocalSize => Vector3.one; }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { }
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion r) => transform.rotation = r;
    }

    public struct LayerMask
    {
        public int value { get; set; }
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>
        /// Every name gives layer 0 here, while Unity returns the named layer's index, or -1 for an
        /// unknown name.
        /// </summary>
        public static int NameToLayer(string layerName) => 0;
        /// <summary>
        /// Always -1 (all bits set), while Unity sets only the bits of the named layers.
        /// </summary>
        public static int GetMask(params string[] layerNames) => -1;
    }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() => touching.Clear();

        static IEnumerable<Collider> Live() => Engine.AllComponents(false).OfType<Collider>().Where(c => c.Live);
        static bool LayerIn(GameObject g, int mask) => (mask & (1 << g.layer)) != 0;

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
            Live().Where(c => LayerIn(c.gameObject, layerMask) && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hit = default;
            float best = maxDistance;
            foreach (var c in Live().Where(c => LayerIn(c.gameObject, layerMask)))
                if (c.bounds.IntersectRay(ray, out float d) && d <= best) { best = d; hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) }; }
            return hit.collider != null;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1) =>
            Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);

        /// <summary>One trigger pass; hooked to each fixed step.</summary>
        public static void Step()
        {
            var live = Live().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            foreach (var p in now) Send(p, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList()) Send(p, "OnTriggerExit");
            touching = now;
        }

        static void Send((Collider a, Collider b) p, string message)
        {
            Deliver(p.a, p.b, message);
            Deliver(p.b, p.a, message);
        }

        static void Deliver(Collider self, Collider other, string message)
        {
            if (self.destroyed || other.destroyed) return;
            // Only active, enabled MonoBehaviours get the message here, while Unity also sends
            // trigger messages to disabled MonoBehaviours so they can enable themselves in
            // response.
            foreach (var m in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (m.isActiveAndEnabled) Engine.Call(m, message, other, true);
        }
    }
}
