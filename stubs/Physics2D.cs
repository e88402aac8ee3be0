// Stand-in for the Unity engine's 2D physics (UnityEngine): bodies move under forces and gravity,
// and ray and circle queries are answered from the scene's colliders. Contacts are not detected and
// there is no collision response: the host sends OnTriggerEnter2D/Stay2D/Exit2D and
// OnCollisionEnter2D with SendMessage, as Unity's physics would.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;
        private Vector2 force;

        public void AddForce(Vector2 value) { force += value; }

        internal void Step(float dt)
        {
            velocity += (force / mass + Physics2D.gravity * gravityScale) * dt;
            transform.position += (Vector3)(velocity * dt);
            force = Vector2.zero;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t; t = t.parent)
                {
                    if (t.GetComponent<Rigidbody2D>()) return t.GetComponent<Rigidbody2D>();
                }
                return null;
            }
        }

        /// <summary>
        /// The offset is added in world units, unturned and unscaled; Unity treats it as local, so
        /// the transform's rotation and scale apply to it.
        /// </summary>
        internal Vector2 Center { get { return (Vector2)transform.position + offset; } }
        internal Vector2 Scale { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }

        internal abstract bool Overlaps(Vector2 point, float radius);

        // The distance along the ray (a unit direction) to the collider, 0 from inside, or -1.
        internal abstract float Cast(Vector2 origin, Vector2 direction);
    }

    /// <summary>An axis-aligned box: position + offset, size * |scale|.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// The box ignores the transform's rotation and stays axis-aligned, unlike Unity's, which
        /// turns with it.
        /// </summary>
        Vector2 Half { get { return new Vector2(size.x * Scale.x, size.y * Scale.y) / 2; } }

        internal override bool Overlaps(Vector2 point, float radius)
        {
            Vector2 half = Half, c = Center;
            var nearest = new Vector2(Math.Clamp(point.x, c.x - half.x, c.x + half.x), Math.Clamp(point.y, c.y - half.y, c.y + half.y));
            return (point - nearest).sqrMagnitude <= radius * radius;
        }

        internal override float Cast(Vector2 origin, Vector2 direction)
        {
            Vector2 half = Half, c = Center;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? direction.x : direction.y;
                float min = (axis == 0 ? c.x - half.x : c.y - half.y), max = (axis == 0 ? c.x + half.x : c.y + half.y);
                if (Math.Abs(d) < 1e-7f)
                {
                    if (o < min || o > max) return -1;
                    continue;
                }
                float t1 = (min - o) / d, t2 = (max - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near > far || far < 0 ? -1 : Math.Max(near, 0);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        float Radius { get { return radius * Math.Max(Scale.x, Scale.y); } }

        internal override bool Overlaps(Vector2 point, float r) { return Vector2.Distance(point, Center) <= Radius + r; }

        internal override float Cast(Vector2 origin, Vector2 direction)
        {
            Vector2 m = origin - Center;
            float b = Vector2.Dot(m, direction), c = m.sqrMagnitude - Radius * Radius;
            if (c <= 0) return 0;
            float disc = b * b - c;
            return b > 0 || disc < 0 ? -1 : -b - (float)Math.Sqrt(disc);
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    /// <summary>What the host sends with OnCollisionEnter2D: the other object and the contact normals.</summary>
    public class Collision2D
    {
        public Collision2D(GameObject gameObject, params Vector2[] normals)
        {
            this.gameObject = gameObject;
            contacts = normals.Select(n => new ContactPoint2D { normal = n }).ToArray();
        }

        public GameObject gameObject { get; }
        public ContactPoint2D[] contacts { get; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        public static string LayerToName(int layer) { return Engine.Layers[layer]; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        static Collider2D[] Colliders(int layerMask)
        {
            return Engine.Active().Where(g => (layerMask & 1 << g.layer) != 0)
                .SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToArray();
        }

        /// <summary>The nearest hit first; a ray that starts inside a collider hits it at 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            var hit = new RaycastHit2D();
            foreach (Collider2D c in Colliders(layerMask))
            {
                float t = c.Cast(origin, d);
                if (t >= 0 && t <= distance && (!hit || t < hit.distance))
                {
                    hit = new RaycastHit2D { collider = c, point = origin + d * t, distance = t };
                }
            }
            return hit;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            // Gives the first enabled collider in the order Engine.Active lists objects; Unity
            // picks the one with the lowest z.
            return Colliders(layerMask).FirstOrDefault(c => c.Overlaps(point, radius));
        }
    }
}
