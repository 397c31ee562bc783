// A plain stand-in for the engine's 2D physics, with no solver: bodies move by their velocity each
// step; an overlap that begins sends OnTriggerEnter2D or OnCollisionEnter2D to both objects, and a
// collision bounces the bodies apart; ray and circle casts find the nearest collider. Shapes are
// taken in their object's own space (position, rotation, scale).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A body of mass 1 that each step moves by its velocity.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>Linear drag: each step divides the velocity by 1 + drag·dt.</summary>
        public float drag;
        internal Vector2 force;

        /// <summary>As ForceMode2D.Force: the next step adds force·dt (mass 1) to the velocity.</summary>
        public void AddForce(Vector2 force) { this.force += force; }
    }

    /// <summary>A shape in world space: a box (centre, unit axes, half-extents) grown by a radius.</summary>
    internal struct Shape
    {
        public Vector2 c, ax, ay, h;
        public float r;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal abstract Shape World();
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        /// <summary>Centred on the object, radius times the larger of the scale's x and y.</summary>
        internal override Shape World()
        {
            Vector3 s = transform.lossyScale;
            return new Shape { c = transform.position, ax = Vector2.right, ay = Vector2.up, r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)) };
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        /// <summary>Centred on the object, size times the scale, turned by the object's rotation.</summary>
        internal override Shape World()
        {
            Vector3 s = transform.lossyScale;
            Quaternion q = transform.rotation;
            return new Shape { c = transform.position, ax = q * Vector3.right, ay = q * Vector3.up, h = new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) / 2 };
        }
    }

    /// <summary>The other side of a collision, as OnCollisionEnter2D receives it.</summary>
    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance;
        public Transform transform => collider ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static partial class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
            => CircleCast(origin, 0, direction, distance, layerMask);

        /// <summary>The nearest enabled collider on a layer of the mask that a circle swept from origin
        /// touches; one already touched at the start hits at distance 0 with the normal against the
        /// direction.</summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            RaycastHit2D hit = default;
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Engine.Live<Collider2D>())
            {
                if (!c.enabled || (layerMask & 1 << c.gameObject.layer) == 0)
                    continue;
                float t = Cast(c.World(), origin, d, radius, out Vector2 n);
                if (t >= 0 && t <= distance && (hit.collider == null || t < hit.distance))
                    hit = new RaycastHit2D { collider = c, distance = t, normal = n, point = origin + d * t - n * radius };
            }
            return hit;
        }

        /// <summary>One step: bodies move (force, then drag), then each pair of enabled colliders of
        /// different bodies (at least one with a Rigidbody2D) that begins to overlap gets its message;
        /// a collision reflects the bodies' relative velocity along the contact normal and pushes them
        /// apart (a collider without a body stays put).</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody2D b in Engine.Live<Rigidbody2D>())
            {
                b.velocity = (b.velocity + b.force * dt) / (1 + b.drag * dt);
                b.force = Vector2.zero;
                b.transform.position += (Vector3)(b.velocity * dt);
            }
            var cs = new List<Collider2D>();
            foreach (Collider2D c in Engine.Live<Collider2D>())
                if (c.enabled)
                    cs.Add(c);
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider2D a = cs[i], b = cs[j];
                    Rigidbody2D ra = a.GetComponent<Rigidbody2D>(), rb = b.GetComponent<Rigidbody2D>();
                    if (ra == rb || !Overlap(a.World(), b.World(), out Vector2 n, out float pen))
                        continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b)) || contacts.Contains((b, a)))
                        continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.SendMessage(b.gameObject, "OnTriggerEnter2D", a);
                        continue;
                    }
                    float vn = Vector2.Dot((rb ? rb.velocity : Vector2.zero) - (ra ? ra.velocity : Vector2.zero), n);
                    float share = ra && rb ? 0.5f : 1;
                    if (ra)
                    {
                        ra.velocity += n * (vn < 0 ? vn * 2 * share : 0);
                        ra.transform.position -= (Vector3)(n * pen * share);
                    }
                    if (rb)
                    {
                        rb.velocity -= n * (vn < 0 ? vn * 2 * share : 0);
                        rb.transform.position += (Vector3)(n * pen * share);
                    }
                    Engine.SendMessage(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Engine.SendMessage(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            contacts = now;
        }

        /// <summary>Whether a and b overlap; n is the contact normal from a to b, pen the depth. Two
        /// boxes never meet: every moving body in the game is a circle.</summary>
        static bool Overlap(Shape a, Shape b, out Vector2 n, out float pen)
        {
            if (a.r > 0)
            {
                bool hit = Touch(a, b, out n, out pen);
                n = -n;
                return hit;
            }
            n = Vector2.zero;
            pen = 0;
            return b.r > 0 && Touch(b, a, out n, out pen);
        }

        /// <summary>The circle p against the shape s; n points from s to p.</summary>
        static bool Touch(Shape p, Shape s, out Vector2 n, out float pen)
        {
            Vector2 d = p.c - s.c, l = new Vector2(Vector2.Dot(d, s.ax), Vector2.Dot(d, s.ay));
            Vector2 e = l - new Vector2(Mathf.Clamp(l.x, -s.h.x, s.h.x), Mathf.Clamp(l.y, -s.h.y, s.h.y)), ln;
            float m = e.magnitude;
            if (m > 0)
                ln = e / m;
            else
            {
                // The centre is inside the box: out through the nearest side.
                float fx = s.h.x - Mathf.Abs(l.x), fy = s.h.y - Mathf.Abs(l.y);
                ln = fx <= fy ? new Vector2(Mathf.Sign(l.x), 0) : new Vector2(0, Mathf.Sign(l.y));
                m = -Mathf.Min(fx, fy);
            }
            n = s.ax * ln.x + s.ay * ln.y;
            pen = p.r + s.r - m;
            return pen > 0;
        }

        /// <summary>Distance along unit d from o at which a circle of radius rc first touches s (0 when
        /// it touches at the start), or -1; n is the normal there.</summary>
        static float Cast(Shape s, Vector2 o, Vector2 d, float rc, out Vector2 n)
        {
            float R = s.r + rc, best = -1;
            Vector2 p = o - s.c, lo = new Vector2(Vector2.Dot(p, s.ax), Vector2.Dot(p, s.ay)), ld = new Vector2(Vector2.Dot(d, s.ax), Vector2.Dot(d, s.ay)), ln = -ld;
            if ((lo - new Vector2(Mathf.Clamp(lo.x, -s.h.x, s.h.x), Mathf.Clamp(lo.y, -s.h.y, s.h.y))).magnitude <= R)
                best = 0;
            else
            {
                // The box grown by R: two crossed rectangles and a circle at each corner.
                Rect(lo, ld, new Vector2(s.h.x + R, s.h.y), ref best, ref ln);
                Rect(lo, ld, new Vector2(s.h.x, s.h.y + R), ref best, ref ln);
                for (int i = 0; i < 4 && R > 0; i++)
                {
                    Vector2 m = lo - new Vector2(i % 2 == 0 ? -s.h.x : s.h.x, i < 2 ? -s.h.y : s.h.y);
                    float b = Vector2.Dot(m, ld), disc = b * b - Vector2.Dot(m, m) + R * R;
                    if (b >= 0 || disc < 0)
                        continue;
                    float t = -b - Mathf.Sqrt(disc);
                    if (best < 0 || t <= best)
                    {
                        best = t;
                        ln = (m + ld * t) / R;
                    }
                }
            }
            n = s.ax * ln.x + s.ay * ln.y;
            return best;
        }

        /// <summary>The ray lo + ld·t against the rectangle of half-extents e around the origin; keeps
        /// the nearest entry in best and its normal in ln.</summary>
        static void Rect(Vector2 lo, Vector2 ld, Vector2 e, ref float best, ref Vector2 ln)
        {
            float[] o = { lo.x, lo.y }, d = { ld.x, ld.y }, h = { e.x, e.y };
            float tin = 0, tout = float.PositiveInfinity;
            int k = -1;
            for (int i = 0; i < 2; i++)
            {
                if (d[i] == 0)
                {
                    if (Mathf.Abs(o[i]) > h[i])
                        return;
                    continue;
                }
                float sd = Mathf.Sign(d[i]), t0 = (-sd * h[i] - o[i]) / d[i];
                if (t0 > tin)
                {
                    tin = t0;
                    k = i;
                }
                tout = Mathf.Min(tout, (sd * h[i] - o[i]) / d[i]);
            }
            if (k < 0 || tin > tout || best >= 0 && tin >= best)
                return;
            best = tin;
            ln = k == 0 ? new Vector2(-Mathf.Sign(d[0]), 0) : new Vector2(0, -Mathf.Sign(d[1]));
        }
    }
}
