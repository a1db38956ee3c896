// Stand-in for Unity's 2D physics: boxes, bodies moved every frame, box casts and the trigger and
// collision messages sent when two bodies start to overlap. Plain: no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, extents;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        /// <summary>
        /// Only x and y are compared, so boxes at different z still meet; Unity's Bounds.Intersects
        /// tests z as well.
        /// </summary>
        public bool Intersects(Bounds o) =>
            min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public virtual Bounds bounds => new Bounds { center = transform.position, extents = Vector3.zero };
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds
                {
                    center = transform.position + new Vector3(offset.x * s.x, offset.y * s.y),
                    extents = new Vector3(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2)
                };
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;
        public bool isKinematic;
        /// <summary>A force acts for one physics step of 0.02 s, as Unity's default mode does.</summary>
        public void AddForce(Vector2 force) => velocity += force * (0.02f / mass);
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        public const float Gravity = -9.81f;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => Host.Live
            .Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider2D>())
            .Where(c => c.enabled && !c.destroyed).ToList();

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Host.Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
            {
                if (!body.isKinematic) body.velocity += new Vector2(0, Gravity * body.gravityScale * dt);
                body.transform.position += (Vector3)(body.velocity * dt);
            }
            List<Collider2D> all = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // Only enter messages are ever sent; Unity also sends stay and exit messages
                    // for triggers and collisions, and here those never arrive.
                    if (a.isTrigger || b.isTrigger)
                    {
                        SendAll(a, "OnTriggerEnter2D", b);
                        SendAll(b, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        SendAll(a, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, collider = b });
                        SendAll(b, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, collider = a });
                    }
                }
            touching = now;
        }

        static void SendAll(Collider2D c, string message, object arg)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour b in c.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (b.enabledNotified) Host.Send(b, message, arg);
        }

        /// <summary>Sweeps a box from origin along direction; the nearest collider in the mask is hit.</summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            // The angle argument is ignored, so the box always sweeps without rotation; Unity
            // turns the box by that many degrees.
            Vector2 d = direction.normalized;
            RaycastHit2D best = default;
            float bestT = float.MaxValue;
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                float tMin = 0, tMax = distance;
                if (!Slab(origin.x, d.x, b.min.x - size.x / 2, b.max.x + size.x / 2, ref tMin, ref tMax)) continue;
                if (!Slab(origin.y, d.y, b.min.y - size.y / 2, b.max.y + size.y / 2, ref tMin, ref tMax)) continue;
                if (tMin < bestT)
                {
                    bestT = tMin;
                    best = new RaycastHit2D { collider = c, distance = tMin, point = origin + d * tMin + new Vector2(d.x * size.x / 2, d.y * size.y / 2) };
                }
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) (t1, t2) = (t2, t1);
            tMin = Math.Max(tMin, t1);
            tMax = Math.Min(tMax, t2);
            return tMin <= tMax;
        }
    }
}
