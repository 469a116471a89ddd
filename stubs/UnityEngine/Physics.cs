// Stand-in for the engine's physics: colliders, rigidbodies and the character controller keep the
// values they are given; there is no simulation. A raycast hits nothing unless the start or a test
// placed the hit with the stand-in-only Physics.PlaceHit; CheckSphere answers what was set.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }
    public partial class BoxCollider : Collider { public Vector3 center { get; set; } public Vector3 size { get; set; } = Vector3.one; }
    public partial class SphereCollider : Collider { public Vector3 center { get; set; } public float radius { get; set; } = 0.5f; }
    public partial class CapsuleCollider : Collider { public Vector3 center { get; set; } public float radius { get; set; } = 0.5f; public float height { get; set; } = 2f; }
    public partial class MeshCollider : Collider { public bool convex { get; set; } }

    public partial class CharacterController : Collider
    {
        public float height { get; set; } = 2f;
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public bool isGrounded { get; set; } = true;
        public Vector3 velocity { get; private set; }
        public CollisionFlags collisionFlags { get; set; } = CollisionFlags.Below;
        /// <summary>
        /// Moves by the whole motion with no collision and returns the stored collisionFlags, where
        /// Unity stops at colliders and reports this move's contacts.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
            transform.position += motion;
            return collisionFlags;
        }
    }

    public partial class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        /// <summary>
        /// Force and Acceleration change nothing here, and there is no physics step to integrate
        /// them; Unity applies them over the next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.VelocityChange) velocity += force;
            else if (mode == ForceMode.Impulse) velocity += force / mass;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider == null ? null : collider.transform;
        public Rigidbody rigidbody => collider == null ? null : collider.attachedRigidbody;
    }

    public static class Physics
    {
        static readonly List<(Collider collider, float distance)> placed = new List<(Collider, float)>();

        /// <summary>Stand-in only: the next raycasts that point at this collider's position hit it, until cleared.</summary>
        public static void PlaceHit(Collider collider) => placed.Add((collider, 0f));
        public static void ClearHits() => placed.Clear();
        /// <summary>Stand-in only: what CheckSphere answers.</summary>
        public static bool SphereAnswer { get; set; } = true;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1, QueryTriggerInteraction query = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            float best = float.PositiveInfinity;
            // A placed collider is hit when its position lies ahead within maxDistance, however
            // far it sits from the ray's line; collider shape, enabled and trigger state are not
            // checked, unlike Unity.
            foreach (var p in placed)
            {
                if (p.collider == null || !p.collider.gameObject.activeInHierarchy || (layerMask & (1 << p.collider.gameObject.layer)) == 0) continue;
                Vector3 to = p.collider.transform.position - origin;
                float along = Vector3.Dot(to, direction.normalized);
                if (along < 0f || along > maxDistance || along >= best) continue;
                best = along;
                hitInfo = new RaycastHit { collider = p.collider, point = p.collider.transform.position, distance = along, normal = -direction.normalized };
            }
            return hitInfo.collider != null;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1, QueryTriggerInteraction query = QueryTriggerInteraction.UseGlobal) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, query);
        public static bool CheckSphere(Vector3 position, float radius, int layerMask = -1, QueryTriggerInteraction query = QueryTriggerInteraction.UseGlobal) => SphereAnswer;
        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) { }

        internal static void Reset() { placed.Clear(); SphereAnswer = true; }
    }
}
