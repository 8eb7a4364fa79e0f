// Stand-in for the Unity engine: 2D physics. Rigidbodies move by their velocity, every collider is
// a trigger, and boxes stay axis-aligned.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        /// <summary>
        /// No gravity, drag or mass acts here; Unity's dynamic bodies fall under gravity by
        /// default.
        /// </summary>
        public Vector2 velocity;
    }

    public abstract class Collider2D : Behaviour
    {
        internal Vector2 center => transform.position;
        internal Vector2 scale => new Vector2(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));

        internal abstract float Distance(Vector2 point);

        internal bool Overlaps(Collider2D other)
        {
            if (other is CircleCollider2D c) return Distance(c.center) <= c.scaledRadius;
            if (this is CircleCollider2D) return other.Overlaps(this);
            Vector2 d = center - other.center, e = ((BoxCollider2D)this).extents + ((BoxCollider2D)other).extents;
            return Mathf.Abs(d.x) <= e.x && Mathf.Abs(d.y) <= e.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal Vector2 extents => new Vector2(size.x * scale.x, size.y * scale.y) / 2;

        internal override float Distance(Vector2 p)
        {
            Vector2 d = new Vector2(Mathf.Max(Mathf.Abs(p.x - center.x) - extents.x, 0), Mathf.Max(Mathf.Abs(p.y - center.y) - extents.y, 0));
            return d.magnitude;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float scaledRadius => radius * Mathf.Max(scale.x, scale.y);

        internal override float Distance(Vector2 p) => Mathf.Max(Vector2.Distance(p, center) - scaledRadius, 0);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() =>
            GameObject.Found().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Colliders().Where(c => c.Distance(point) <= radius).ToArray();

        /// <summary>
        /// The direction is ignored, so only what overlaps the starting circle is hit; Unity sweeps
        /// the circle along the direction.
        /// </summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction) =>
            Hits(OverlapCircleAll(origin, radius));

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 line = direction.normalized * distance;
            float lengthSquared = Vector2.Dot(line, line);
            return Hits(Colliders().Where(c =>
            {
                float t = lengthSquared > 0 ? Mathf.Clamp01(Vector2.Dot(c.center - origin, line) / lengthSquared) : 0;
                return c.Distance(origin + line * t) <= 0;
            }));
        }

        static RaycastHit2D[] Hits(IEnumerable<Collider2D> colliders) =>
            colliders.Select(c => new RaycastHit2D { collider = c }).ToArray();

        internal static void Simulate()
        {
            foreach (var body in GameObject.Found().Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
            {
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            var all = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in all.Where(c => c.GetComponent<Rigidbody2D>()).ToList())
            {
                foreach (var b in all)
                {
                    // Colliders on one object, or on a child without its own body, are paired too;
                    // Unity never reports colliders of one Rigidbody2D against each other.
                    if (a != b && a.Overlaps(b)) now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            }
            foreach (var pair in now)
            {
                if (!touching.Contains(pair)) Tell(pair, "OnTriggerEnter2D");
                Tell(pair, "OnTriggerStay2D");
            }
            foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2))
            {
                Tell(pair, "OnTriggerExit2D");
            }
            touching = now;
        }

        static void Tell((Collider2D a, Collider2D b) pair, string message)
        {
            Engine.Message(pair.a.gameObject, message, pair.b);
            Engine.Message(pair.b.gameObject, message, pair.a);
        }
    }
}
