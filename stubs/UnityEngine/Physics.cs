// Stand-in for Unity's 2D physics (UnityEngine): bodies move by velocity and gravity; circle and box
// colliders are all triggers. Written from the game's calls, not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal Vector2 Center => transform.TransformPoint(offset);
        internal Vector2 Scale { get { var s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal virtual bool Contains(Vector2 p) => false;
        /// <summary>Half extents of the collider's box (a circle's bounding square).</summary>
        internal virtual Vector2 Extents => Vector2.zero;
        internal bool Usable => !destroyed && enabled && gameObject.activeInHierarchy && !gameObject.isPrefab;
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius => radius * Math.Max(Scale.x, Scale.y);
        internal override bool Contains(Vector2 p) => Vector2.Distance(p, Center) <= WorldRadius;
        internal override Vector2 Extents => new Vector2(WorldRadius, WorldRadius);
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// This box is axis-aligned and ignores the transform's rotation, while Unity's
        /// BoxCollider2D turns with its transform.
        /// </summary>
        internal override bool Contains(Vector2 p) { var d = p - Center; var e = Extents; return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y; }
        internal override Vector2 Extents => new Vector2(size.x * Scale.x / 2, size.y * Scale.y / 2);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>With a zero direction: the collider under the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // Unity casts a ray along a nonzero direction and reports the first collider it meets;
            // this stub throws for any nonzero direction and answers only the zero-direction point
            // query.
            if (direction != Vector2.zero) throw new NotSupportedException("Only point casts (Vector2.zero) are simulated.");
            return new RaycastHit2D { collider = TopmostAt(origin) };
        }

        /// <summary>The collider nearest the camera (lowest z, then the newest) that holds the point.</summary>
        internal static Collider2D TopmostAt(Vector2 p)
        {
            Collider2D best = null; float bestZ = float.MaxValue;
            foreach (var c in Engine.Find<Collider2D>(false))
                if (c.Usable && c.Contains(p) && c.transform.position.z <= bestZ) { best = c; bestZ = c.transform.position.z; }
            return best;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb) return Vector2.Distance(ca.Center, cb.Center) <= ca.WorldRadius + cb.WorldRadius;
            if (b is CircleCollider2D) (a, b) = (b, a);
            Vector2 ea = a.Extents, eb = b.Extents, d = a.Center - b.Center;
            if (a is CircleCollider2D circle)
            {
                Vector2 nearest = new Vector2(Mathf.Clamp(circle.Center.x, b.Center.x - eb.x, b.Center.x + eb.x), Mathf.Clamp(circle.Center.y, b.Center.y - eb.y, b.Center.y + eb.y));
                return Vector2.Distance(nearest, circle.Center) <= circle.WorldRadius;
            }
            return Math.Abs(d.x) <= ea.x + eb.x && Math.Abs(d.y) <= ea.y + eb.y;
        }

        internal static void Simulate(float dt)
        {
            foreach (var rb in Engine.Find<Rigidbody2D>(false).ToList())
            {
                rb.velocity += gravity * rb.gravityScale * dt;
                if (rb.velocity != Vector2.zero) rb.transform.position += (Vector3)(rb.velocity * dt);
                if (rb.angularVelocity != 0) rb.transform.Rotate(0, 0, rb.angularVelocity * dt);
            }
            var colliders = Engine.Find<Collider2D>(false).Where(c => c.Usable).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || (ra != null && ra == rb) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                }
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p)).ToList())
            {
                if (b) Engine.Send(b.gameObject, "OnTriggerExit2D", a);
                if (a) Engine.Send(a.gameObject, "OnTriggerExit2D", b);
            }
            foreach (var (a, b) in now)
            {
                string message = contacts.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                if (a.Usable && b.Usable) { Engine.Send(a.gameObject, message, b); Engine.Send(b.gameObject, message, a); }
            }
            contacts.Clear();
            foreach (var p in now) contacts.Add(p);
        }
    }
}
