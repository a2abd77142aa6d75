// Stand-in for the engine's 2D physics: box and circle colliders sized by the world scale (a box on
// a turned object covers the bounding box of its turned footprint), overlap queries, gravity and
// velocity, and the trigger and collision messages. Bodies do not bounce or push each other back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity;
        /// <summary>A kinematic body that also meets static and kinematic bodies.</summary>
        public bool useFullKinematicContacts;

        /// <summary>Mass 1, over one step; as in the engine, only a dynamic body is moved by forces.</summary>
        public void AddForce(Vector2 force)
        {
            if (bodyType == RigidbodyType2D.Dynamic) velocity += force * Engine.Step;
        }
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public struct ContactFilter2D { }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
        public Rigidbody2D rigidbody;
        public Vector2 relativeVelocity;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 Center => transform.TransformPoint(offset);

        /// <summary>Half size of the axis-aligned box; a circle answers with its radius twice.</summary>
        internal abstract Vector2 HalfSize { get; }

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal bool Contains(Vector2 point)
        {
            Vector2 d = point - Center, h = HalfSize;
            if (this is CircleCollider2D) return d.magnitude <= h.x;
            return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y;
        }

        internal bool Overlaps(Collider2D other)
        {
            Vector2 d = other.Center - Center, a = HalfSize, b = other.HalfSize;
            if (this is CircleCollider2D && other is CircleCollider2D) return d.magnitude < a.x + b.x;
            if (this is CircleCollider2D || other is CircleCollider2D)
            {
                Collider2D circle = this is CircleCollider2D ? this : other, box = circle == this ? other : this;
                Vector2 c = circle.Center - box.Center, h = box.HalfSize;
                var nearest = new Vector2(Math.Clamp(c.x, -h.x, h.x), Math.Clamp(c.y, -h.y, h.y));
                return (c - nearest).magnitude < circle.HalfSize.x;
            }
            return Math.Abs(d.x) < a.x + b.x && Math.Abs(d.y) < a.y + b.y;
        }

        /// <summary>
        /// The filter is ignored and every usable overlapping collider, triggers included, is
        /// counted up to the array's length, unlike Unity, where the filter can narrow results by
        /// layer, depth and triggers.
        /// </summary>
        public int OverlapCollider(ContactFilter2D filter, Collider2D[] results)
        {
            if (!Physics2D.Usable(this)) return 0;
            int count = 0;
            foreach (Collider2D other in Physics2D.All())
            {
                if (count >= results.Length) break;
                if (other != this && Overlaps(other)) results[count++] = other;
            }
            return count;
        }

        internal Vector2 Scale => new Vector2(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));

        /// <summary>The half size of the box around a box of half size h turned with its object.</summary>
        internal Vector2 Turned(Vector2 h)
        {
            double angle = transform.eulerAngles.z * Math.PI / 180;
            float cos = (float)Math.Abs(Math.Cos(angle)), sin = (float)Math.Abs(Math.Sin(angle));
            return new Vector2(cos * h.x + sin * h.y, sin * h.x + cos * h.y);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 HalfSize => Turned(new Vector2(size.x * Scale.x / 2, size.y * Scale.y / 2));
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 HalfSize
        {
            get
            {
                float r = radius * Math.Max(Scale.x, Scale.y);
                return new Vector2(r, r);
            }
        }
    }

    /// <summary>Taken as the box around its points.</summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, 0.5f) };

        internal override Vector2 HalfSize =>
            Turned(new Vector2((points.Max(p => p.x) - points.Min(p => p.x)) * Scale.x / 2, (points.Max(p => p.y) - points.Min(p => p.y)) * Scale.y / 2));
    }

    public static class Physics2D
    {
        /// <summary>
        /// Gravity is a fixed constant here, applied the same to every dynamic body, where Unity's
        /// Physics2D.gravity is a settable vector scaled by each body's gravityScale.
        /// </summary>
        internal const float Gravity = -9.81f;

        static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        internal static bool Usable(Collider2D c) => c.enabled && !c.destroyed && !c.pendingDestroy && !c.gameObject.pendingDestroy && c.gameObject.activeInHierarchy;

        internal static List<Collider2D> All() =>
            Engine.ActiveComponents<Collider2D>().Where(Usable).ToList();

        public static Collider2D[] OverlapPointAll(Vector2 point) =>
            All().Where(c => c.Contains(point)).Reverse().ToArray();

        static bool IsDynamic(Rigidbody2D body) => body != null && body.bodyType == RigidbodyType2D.Dynamic;

        /// <summary>Whether the body makes contacts with bodies that don't move.</summary>
        static bool Meets(Rigidbody2D body) =>
            IsDynamic(body) || (body != null && body.bodyType == RigidbodyType2D.Kinematic && body.useFullKinematicContacts);

        internal static void Simulate()
        {
            foreach (Rigidbody2D body in Engine.ActiveComponents<Rigidbody2D>())
            {
                if (body.bodyType == RigidbodyType2D.Dynamic) body.velocity += new Vector2(0, Gravity * Engine.Step);
                if (body.bodyType != RigidbodyType2D.Static) body.transform.position += (Vector3)(body.velocity * Engine.Step);
            }

            var colliders = All();
            var bodies = colliders.Select(c => c.attachedRigidbody).ToList();
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            var messages = new List<Action>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = bodies[i], bodyB = bodies[j];
                    if (bodyA == bodyB || !(Meets(bodyA) || Meets(bodyB)) || !a.Overlaps(b)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !IsDynamic(bodyA) && !IsDynamic(bodyB)) continue;
                    var key = contacts.ContainsKey((b, a)) ? (b, a) : (a, b);
                    now[key] = trigger;
                    bool wasTouching = contacts.TryGetValue(key, out bool wasTrigger) && wasTrigger == trigger;
                    // OnTriggerStay2D and OnCollisionExit2D are never sent in this stub, though
                    // Unity sends the first on each step while a trigger overlap lasts and the
                    // second when a collision ends; only trigger enter and exit, and collision
                    // enter and stay, are sent.
                    if (trigger)
                    {
                        if (!wasTouching) messages.Add(() => Both(a, b, "OnTriggerEnter2D", x => x));
                    }
                    else
                    {
                        string message = wasTouching ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                        messages.Add(() => Both(a, b, message, Collision));
                    }
                }
            }
            foreach (var pair in contacts)
            {
                if (pair.Value && !(now.TryGetValue(pair.Key, out bool t) && t))
                {
                    var (a, b) = pair.Key;
                    messages.Add(() => Both(a, b, "OnTriggerExit2D", x => x));
                }
            }
            contacts = now;
            foreach (Action send in messages) send();
        }

        static Collision2D Collision(Collider2D other) => new Collision2D
        {
            gameObject = other.gameObject,
            collider = other,
            rigidbody = other.attachedRigidbody,
        };

        static void Both(Collider2D a, Collider2D b, string message, Func<Collider2D, object> about)
        {
            object toA = about(b), toB = about(a);
            if (toA is Collision2D ca && toB is Collision2D cb)
            {
                Vector2 va = a.attachedRigidbody?.velocity ?? Vector2.zero, vb = b.attachedRigidbody?.velocity ?? Vector2.zero;
                ca.relativeVelocity = vb - va;
                cb.relativeVelocity = va - vb;
            }
            Engine.SendToObject(a.gameObject, message, toA);
            Engine.SendToObject(b.gameObject, message, toB);
        }
    }
}
