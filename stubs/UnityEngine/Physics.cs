// Stand-in for the game engine's physics (UnityEngine): plain axis-aligned boxes for colliders,
// rays, lines and spheres against them, rigidbodies that move by their velocity, and
// OnCollisionEnter when two colliders start to touch. Also the ground-plane navigation of
// UnityEngine.AI further down.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    /// <summary>
    /// Every collider, a MeshCollider included, is an axis-aligned box sized by lossyScale whose
    /// extent ignores rotation; Unity uses the collider's real shape and orientation.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>World centre and half size of the box.</summary>
        internal virtual (Vector3 centre, Vector3 half) Box() { return (transform.position, Abs(transform.lossyScale) * 0.5f); }
        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override (Vector3 centre, Vector3 half) Box()
        {
            return (transform.TransformPoint(center), Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f);
        }
    }

    public class MeshCollider : Collider { }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Gravity is never applied and drag and angularDrag are never read; Unity applies gravity
        /// and drag.
        /// </summary>
        public float mass = 1, drag, angularDrag;
        public Vector3 velocity;
        public bool isKinematic;
        internal Vector3? last;

        /// <summary>
        /// The mode is ignored: the scaled force divided by mass is added straight to velocity,
        /// while in Unity the mode decides how force becomes a change of velocity.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 away = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float falloff = explosionRadius > 0 ? Mathf.Clamp01(1 - Vector3.Distance(transform.position, explosionPosition) / explosionRadius) : 1;
            velocity += away.normalized * (explosionForce * falloff / mass);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
        public Transform transform { get { return collider.transform; } }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction query)
        {
            return Engine.objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components.OfType<Collider>())
                .Where(c => c.enabled && !(c.isTrigger && query == QueryTriggerInteraction.Ignore));
        }

        /// <summary>Where along the ray the box is entered, or null; a ray that starts inside a box does not hit it.</summary>
        static float? Enter(Vector3 o, Vector3 d, Vector3 centre, Vector3 half)
        {
            float[] origin = { o.x, o.y, o.z }, way = { d.x, d.y, d.z }, mid = { centre.x, centre.y, centre.z }, size = { half.x, half.y, half.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float lo = mid[i] - size[i], hi = mid[i] + size[i];
                if (Math.Abs(way[i]) < 1e-9f) { if (origin[i] < lo || origin[i] > hi) return null; continue; }
                float t1 = (lo - origin[i]) / way[i], t2 = (hi - origin[i]) / way[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near >= 0 && near <= far ? near : (float?)null;
        }

        static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction query, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            Vector3 d = direction.normalized;
            foreach (Collider c in Colliders(layerMask, query))
            {
                (Vector3 centre, Vector3 half) = c.Box();
                float? t = Enter(origin, d, centre, half);
                if (t != null && t <= maxDistance && t < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = c, distance = t.Value, point = origin + d * t.Value };
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Cast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal, out hitInfo);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Cast(start, end - start, Vector3.Distance(start, end), layerMask, queryTriggerInteraction, out hitInfo);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Colliders(layerMask, queryTriggerInteraction).Where(c =>
            {
                (Vector3 centre, Vector3 half) = c.Box();
                Vector3 d = position - centre;
                Vector3 outside = new Vector3(Math.Max(0, Math.Abs(d.x) - half.x), Math.Max(0, Math.Abs(d.y) - half.y), Math.Max(0, Math.Abs(d.z) - half.z));
                return outside.magnitude <= radius;
            }).ToArray();
        }

        /// <summary>Moves the bodies, then tells each pair of colliders that has started to touch.</summary>
        internal static void Step()
        {
            Rigidbody[] bodies = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToArray();
            foreach (Rigidbody b in bodies)
                if (!b.isKinematic) b.transform.position += b.velocity * Time.deltaTime;
            // Trigger colliders are included and also get OnCollisionEnter; Unity sends
            // OnTriggerEnter for triggers instead.
            Collider[] all = Colliders(~0, QueryTriggerInteraction.Collide).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Rigidbody b in bodies)
            {
                Vector3 moved = b.last == null ? Vector3.zero : b.transform.position - b.last.Value;
                foreach (Collider a in b.gameObject.components.OfType<Collider>().Where(all.Contains))
                    foreach (Collider other in all.Where(o => o.gameObject != a.gameObject && !now.Contains((o, a))))
                        if (Touch(a, other, moved)) now.Add((a, other));
            }
            foreach ((Collider a, Collider b) in now)
                if (!touching.Contains((a, b)) && !touching.Contains((b, a)) && a.enabled && b.enabled)
                {
                    Tell(a, b);
                    Tell(b, a);
                }
            touching = now;
            foreach (Rigidbody b in bodies) b.last = b.transform.position;
        }

        /// <summary>Boxes that overlap, or that the moving one passed through on its way this frame.</summary>
        static bool Touch(Collider a, Collider b, Vector3 moved)
        {
            (Vector3 ca, Vector3 ha) = a.Box();
            (Vector3 cb, Vector3 hb) = b.Box();
            Vector3 d = Collider.Abs(ca - cb), reach = ha + hb;
            if (d.x <= reach.x && d.y <= reach.y && d.z <= reach.z) return true;
            if (moved.sqrMagnitude < 1e-10f) return false;
            float? t = Enter(ca - moved, moved, cb, reach);
            return t != null && t <= 1;
        }

        static void Tell(Collider self, Collider other)
        {
            Collision collision = new Collision { collider = other };
            foreach (MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                if (!self.destroyed && self.gameObject.activeInHierarchy) Engine.Call(m, "OnCollisionEnter", collision);
        }
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit { public Vector3 position; }
    public class NavMeshPath { }

    /// <summary>The ground plane y = 0 is the walkable mesh.</summary>
    public static class NavMesh
    {
        /// <summary>
        /// areaMask is ignored; Unity samples the baked NavMesh within the given areas.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            bool found = Math.Abs(sourcePosition.y) <= maxDistance;
            hit.position = found ? new Vector3(sourcePosition.x, 0, sourcePosition.z) : Vector3.one * Mathf.Infinity;
            return found;
        }
    }

    /// <summary>Walks its object straight over the ground toward the destination at its speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        /// <summary>
        /// acceleration is never read, so the agent moves at full speed from its first frame in a
        /// straight line; Unity accelerates and paths around obstacles.
        /// </summary>
        public float speed = 3.5f, acceleration = 8;
        public bool updateRotation = true;
        public NavMeshPath path = new NavMeshPath();
        Vector3? destination;

        public float remainingDistance
        {
            get { return destination == null ? 0 : Vector3.Distance(Flat(transform.position), destination.Value); }
        }
        public bool SetDestination(Vector3 target) { destination = Flat(target); return true; }
        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

        internal override void Tick()
        {
            if (!enabled || destination == null) return;
            Vector3 way = destination.Value - Flat(transform.position);
            float stepLength = Math.Min(speed * Time.deltaTime, way.magnitude);
            if (stepLength <= 0) return;
            // Turns to face the way at once; Unity turns at the agent's angular speed.
            if (updateRotation) transform.forward = way;
            transform.position += way.normalized * stepLength;
        }
    }
}
