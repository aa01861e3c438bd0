// Stand-in for Unity: 2D physics as boxes that move by their velocity and tell scripts when they touch.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public struct ContactFilter2D
    {
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other) => gameObject = other.gameObject;

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal abstract void LocalBox(out Vector2 min, out Vector2 max);

        /// <summary>
        /// The box in the world, scaled and mirrored by the transform.
        /// </summary>
        internal void Box(out Vector2 min, out Vector2 max)
        {
            LocalBox(out var a, out var b);
            Vector2 p = transform.position + Vector3.Scale(transform.lossyScale, a);
            Vector2 q = transform.position + Vector3.Scale(transform.lossyScale, b);
            min = new Vector2(Math.Min(p.x, q.x), Math.Min(p.y, q.y));
            max = new Vector2(Math.Max(p.x, q.x), Math.Max(p.y, q.y));
        }

        internal bool Touches(Collider2D other)
        {
            Box(out var a, out var b);
            other.Box(out var c, out var d);
            return a.x <= d.x && c.x <= b.x && a.y <= d.y && c.y <= b.y;
        }

        /// <summary>
        /// The filter argument is ignored and every enabled collider counts, while Unity applies
        /// the filter's settings.
        /// </summary>
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            int count = 0;
            foreach (var other in Physics2D.Colliders())
                if (other != this && count < results.Length && Touches(other))
                    results[count++] = other;
            return count;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override void LocalBox(out Vector2 min, out Vector2 max)
        {
            min = size * -0.5f;
            max = size * 0.5f;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points;

        /// <summary>
        /// This uses the bounding box of the points, so a triangle touches anything inside its
        /// whole rectangle, unlike Unity's exact polygon test.
        /// </summary>
        internal override void LocalBox(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(points.Min(p => p.x), points.Min(p => p.y));
            max = new Vector2(points.Max(p => p.x), points.Max(p => p.y));
        }
    }

    public static class Physics2D
    {
        internal static readonly bool[,] ignored = new bool[32, 32];
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) =>
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Colliders().Where(c =>
        {
            c.Box(out var min, out var max);
            float dx = point.x - Math.Clamp(point.x, min.x, max.x), dy = point.y - Math.Clamp(point.y, min.y, max.y);
            return dx * dx + dy * dy <= radius * radius;
        }).ToArray();

        internal static List<Collider2D> Colliders() => Engine.All<Collider2D>().Where(c => c.enabled).ToList();

        /// <summary>
        /// Moves every body, then sends Enter, Stay and Exit to both sides of each pair that touches.
        /// </summary>
        internal static void Step()
        {
            // Bodies only drift by their velocity. There is no gravity and no solid response, so
            // non-trigger colliders overlap and keep getting messages where Unity would push them
            // apart.
            foreach (var body in Engine.All<Rigidbody2D>())
                body.transform.position += body.velocity * Time.deltaTime;

            var colliders = Colliders();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || ignored[a.gameObject.layer, b.gameObject.layer])
                        continue;
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null)
                        continue;
                    if (!a.Touches(b))
                        continue;
                    touching.Add((a, b));
                    Send(a, b, contacts.Contains((a, b)) ? "Stay" : "Enter");
                }
            foreach (var (a, b) in contacts)
                if (!touching.Contains((a, b)))
                    Send(a, b, "Exit");
            contacts = touching;
        }

        static void Send(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (var script in self.GetComponents<MonoBehaviour>())
                    script.Call((trigger ? "OnTrigger" : "OnCollision") + phase + "2D", trigger ? (object)other : new Collision2D(other));
        }
    }
}
