// Stand-in for the Unity engine's 2D physics, plain: bodies keep their state and do not move on
// their own; colliders are axis-aligned boxes that the frame loop compares for contact messages
// and that raycasts test; joints keep state only.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public float mass = 1;
        public Vector2 velocity;
        public float angularVelocity;
        public RigidbodyConstraints2D constraints;

        /// <summary>
        /// The velocity changes at once here, while Unity applies the force in its next physics
        /// step.
        /// </summary>
        public void AddForce(Vector2 force) { velocity += force / mass * Time.fixedDeltaTime; }
        /// <summary>
        /// Torque is divided by mass here, while Unity divides it by the body's rotational inertia.
        /// </summary>
        public void AddTorque(float torque) { angularVelocity += torque / mass * Time.fixedDeltaTime; }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size / 2; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        /// <summary>
        /// z is not checked here, unlike Unity's Bounds.Contains, which tests all three axes.
        /// </summary>
        public bool Contains(Vector3 p) { return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public abstract Bounds bounds { get; }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        public bool OverlapPoint(Vector2 p) { return bounds.Contains(p); }

        public Vector2 ClosestPoint(Vector2 p)
        {
            Bounds b = bounds;
            return new Vector2(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y));
        }

        /// <summary>Boxes that overlap or lie within Unity's contact offset (0.01) of each other.</summary>
        internal bool Touches(Collider2D other)
        {
            const float contactOffset = 0.01f;
            Bounds a = bounds, b = other.bounds;
            return a.min.x <= b.max.x + contactOffset && b.min.x <= a.max.x + contactOffset
                && a.min.y <= b.max.y + contactOffset && b.min.y <= a.max.y + contactOffset;
        }
    }

    /// <summary>An axis-aligned box of size, moved by offset and scaled by the object's lossyScale.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // Rotation is ignored and the box keeps its unrotated size, while Unity's bounds
                // enclose the rotated collider.
                return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D self, Collider2D other)
        {
            collider = other;
            Vector2 mine = self.attachedRigidbody ? self.attachedRigidbody.velocity : Vector2.zero;
            Vector2 theirs = other.attachedRigidbody ? other.attachedRigidbody.velocity : Vector2.zero;
            relativeVelocity = theirs - mine;
        }
        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
        public Vector2 relativeVelocity { get; }
        public override string ToString() { return gameObject.name + " (Collision2D)"; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider ? collider.transform : null; } }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
    }

    public static class Physics2D
    {
        /// <summary>The nearest box on the mask's layers along the ray, as in Unity a ray starting inside a box hits it at 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            direction = direction.normalized;
            RaycastHit2D best = default;
            foreach (var c in Engine.objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                         .SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled))
            {
                Bounds b = c.bounds;
                float tMin = 0, tMax = distance;
                if (!Slab(origin.x, direction.x, b.min.x, b.max.x, ref tMin, ref tMax)) continue;
                if (!Slab(origin.y, direction.y, b.min.y, b.max.y, ref tMin, ref tMax)) continue;
                if (!best.collider || tMin < best.distance)
                    best = new RaycastHit2D { collider = c, distance = tMin, point = origin + direction * tMin };
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            tMin = Math.Max(tMin, Math.Min(t1, t2));
            tMax = Math.Min(tMax, Math.Max(t1, t2));
            return tMin <= tMax;
        }
    }

    public struct JointMotor2D
    {
        public float motorSpeed, maxMotorTorque;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor, connectedAnchor;
    }

    public class HingeJoint2D : AnchoredJoint2D
    {
        public bool useMotor;
        public JointMotor2D motor;
    }

    public class SpringJoint2D : AnchoredJoint2D { }
    public class FixedJoint2D : AnchoredJoint2D { }
}
