// Stand-in for Unity's 2D physics: rigidbodies, box, circle and polygon colliders, point queries,
// and a step where a dynamic circle bounces off colliders that have no dynamic body (pushed out,
// velocity reflected, no loss) with collision and trigger messages to both sides.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1, gravityScale = 1;
        public bool isKinematic;
        Vector2 force;

        /// <summary>Unity's default force mode: force / mass x 0.02 joins the velocity at the next step.</summary>
        public void AddForce(Vector2 f) { force += f; }

        internal void ApplyForces(float dt)
        {
            velocity += force / mass * dt + new Vector2(0, -9.81f) * gravityScale * dt;
            force = Vector2.zero;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>The nearest point of the outline to p, and whether p lies inside.</summary>
        internal abstract Vector2 Closest(Vector2 p, out bool inside);

        public bool OverlapPoint(Vector2 point)
        {
            Closest(point, out bool inside);
            return inside;
        }

        internal Vector2 World(Vector2 local)
        {
            Vector3 s = transform.lossyScale, p = transform.position;
            return new Vector2(p.x + local.x * s.x, p.y + local.y * s.y);
        }

        /// <summary>Works for concave outlines: even-odd inside test, nearest point over every edge.</summary>
        internal static Vector2 Outline(Vector2[] pts, Vector2 p, out bool inside)
        {
            inside = false;
            Vector2 best = p;
            float bestDistance = float.MaxValue;
            for (int i = 0, j = pts.Length - 1; i < pts.Length; j = i++)
            {
                Vector2 a = pts[j], b = pts[i], ab = b - a;
                if ((a.y > p.y) != (b.y > p.y) && p.x < a.x + (p.y - a.y) / (b.y - a.y) * ab.x) inside = !inside;
                float t = Mathf.Clamp(Vector2.Dot(p - a, ab) / Math.Max(Vector2.Dot(ab, ab), 1e-9f), 0, 1);
                Vector2 q = a + ab * t;
                float d = (p - q).magnitude;
                if (d < bestDistance) { bestDistance = d; best = q; }
            }
            return best;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Closest(Vector2 p, out bool inside)
        {
            float x = size.x / 2, y = size.y / 2;
            return Outline(new[] { World(new Vector2(-x, -y)), World(new Vector2(x, -y)), World(new Vector2(x, y)), World(new Vector2(-x, y)) }, p, out inside);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }

        internal override Vector2 Closest(Vector2 p, out bool inside)
        {
            Vector2 c = transform.position, d = p - c;
            float m = d.magnitude;
            inside = m <= worldRadius;
            return m < 1e-6f ? c + new Vector2(worldRadius, 0) : c + d * (worldRadius / m);
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        Vector2[] outline = { new Vector2(-0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, -0.5f), new Vector2(-0.5f, -0.5f) };

        public Vector2[] points { get { return (Vector2[])outline.Clone(); } set { outline = (Vector2[])value.Clone(); } }

        internal override Vector2 Closest(Vector2 p, out bool inside)
        {
            return Outline(outline.Select(World).ToArray(), p, out inside);
        }
    }

    /// <summary>The other side of a contact.</summary>
    public class Collision2D
    {
        public readonly GameObject gameObject;
        public readonly Collider2D collider;
        public readonly Rigidbody2D rigidbody;

        internal Collision2D(Collider2D other)
        {
            collider = other;
            gameObject = other.gameObject;
            rigidbody = other.GetComponent<Rigidbody2D>();
        }
    }

    public static class Physics2D
    {
        const float Skin = 0.5f;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> triggers = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() { return Player.Active<Collider2D>().Where(c => c.enabled).ToList(); }

        static Rigidbody2D Dynamic(Component c)
        {
            Rigidbody2D body = c.GetComponent<Rigidbody2D>();
            return body != null && !body.isKinematic ? body : null;
        }

        /// <summary>Every enabled collider holding the point, triggers included.</summary>
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return Colliders().Where(c => c.OverlapPoint(point)).ToArray();
        }

        /// <summary>The front-most (smallest z) collider under the point.</summary>
        internal static Collider2D Pick(Vector2 point)
        {
            return OverlapPointAll(point).OrderBy(c => c.transform.position.z).FirstOrDefault();
        }

        static bool Overlap(CircleCollider2D a, Collider2D b, float extra)
        {
            Vector2 c = a.transform.position, q = b.Closest(c, out bool inside);
            return inside || (c - q).magnitude <= a.worldRadius + extra;
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider2D> all = Colliders();
            List<Collider2D> fixedColliders = all.FindAll(c => Dynamic(c) == null);
            List<Collider2D> solid = fixedColliders.FindAll(c => !c.isTrigger);
            List<CircleCollider2D> circles = all.OfType<CircleCollider2D>().Where(c => Dynamic(c) != null).ToList();
            HashSet<(Collider2D, Collider2D)> touched = new HashSet<(Collider2D, Collider2D)>();

            foreach (Rigidbody2D body in Player.Active<Rigidbody2D>().Where(b => !b.isKinematic).ToList())
            {
                body.ApplyForces(dt);
                CircleCollider2D circle = body.GetComponent<CircleCollider2D>();
                if (circle == null || !circle.enabled || circle.isTrigger) body.transform.position += (Vector3)(body.velocity * dt);
                else Move(body, circle, solid, touched);
            }

            foreach (CircleCollider2D a in circles)
                if (!a.isTrigger)
                    foreach (Collider2D s in solid)
                        if (s.gameObject != a.gameObject && Overlap(a, s, Skin)) touched.Add((a, s));

            HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < circles.Count; i++)
            {
                CircleCollider2D a = circles[i];
                foreach (Collider2D b in fixedColliders)
                    if (b.gameObject != a.gameObject && (a.isTrigger || b.isTrigger) && Overlap(a, b, 0)) overlaps.Add((a, b));
                bool still = Dynamic(a).velocity.magnitude == 0;
                for (int j = i + 1; j < circles.Count; j++)
                {
                    CircleCollider2D b = circles[j];
                    if (b.gameObject == a.gameObject || (!a.isTrigger && !b.isTrigger)) continue;
                    if (still && Dynamic(b).velocity.magnitude == 0 ? triggers.Contains((a, b)) : Overlap(a, b, 0)) overlaps.Add((a, b));
                }
            }

            foreach ((Collider2D a, Collider2D b) in contacts)
                if (!touched.Contains((a, b)) && a && b) Message(a, b, "OnCollisionExit2D");
            foreach ((Collider2D a, Collider2D b) in touched)
                Message(a, b, contacts.Contains((a, b)) ? "OnCollisionStay2D" : "OnCollisionEnter2D");
            foreach ((Collider2D a, Collider2D b) in overlaps)
                if (!triggers.Contains((a, b)))
                {
                    Player.Send(a.gameObject, "OnTriggerEnter2D", b);
                    Player.Send(b.gameObject, "OnTriggerEnter2D", a);
                }
            contacts = touched;
            triggers = overlaps;
        }

        static void Message(Collider2D a, Collider2D b, string name)
        {
            Player.Send(a.gameObject, name, new Collision2D(b));
            Player.Send(b.gameObject, name, new Collision2D(a));
        }

        /// <summary>Moves in steps of at most half the radius, so a circle can't pass through a thin edge.</summary>
        static void Move(Rigidbody2D body, CircleCollider2D circle, List<Collider2D> solid, HashSet<(Collider2D, Collider2D)> touched)
        {
            Vector2 v = body.velocity;
            Vector3 start = body.transform.position;
            Vector2 c = start;
            float r = circle.worldRadius, dt = Time.fixedDeltaTime;
            int n = Math.Max(1, (int)Math.Ceiling(v.magnitude * dt / (r * 0.5f)));
            for (int k = 0; k < n; k++)
            {
                c += v * (dt / n);
                foreach (Collider2D s in solid)
                {
                    if (s.gameObject == circle.gameObject) continue;
                    Vector2 q = s.Closest(c, out bool inside), d = c - q;
                    float m = d.magnitude;
                    if ((!inside && m >= r) || m < 1e-6f) continue;
                    Vector2 normal = inside ? -d / m : d / m;
                    c = q + normal * r;
                    float along = Vector2.Dot(v, normal);
                    if (along < 0) v -= normal * (2 * along);
                    touched.Add((circle, s));
                }
            }
            body.velocity = v;
            body.transform.position = new Vector3(c.x, c.y, start.z);
        }
    }
}
