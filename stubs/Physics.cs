// Stand-in for the Unity engine: plain 2D physics with axis-aligned boxes. Not Unity itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Step moves each body of an active object along x and then y, pushing a dynamic body back out
    /// of any solid it overlaps. It then compares this step's touching pairs with the last step's
    /// to send Enter and Exit messages.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    // Every collider is a box of size, scaled by its object.
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 Half => new Vector2(size.x * Math.Abs(transform.localScale.x) / 2, size.y * Math.Abs(transform.localScale.y) / 2);

        internal Rigidbody2D body => GetComponent<Rigidbody2D>();

        // Gap along each axis between the two boxes, negative where they overlap.
        internal Vector2 Gap(Vector2 center, Vector2 half)
        {
            Vector2 own = transform.position;
            return new Vector2(Math.Abs(own.x - center.x) - Half.x - half.x, Math.Abs(own.y - center.y) - Half.y - half.y);
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        const float Gravity = -9.81f;
        const float Touch = 0.001f;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Colliders().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Reaches(c.Gap(point, new Vector2(0, 0)), radius));
        }

        static bool Reaches(Vector2 gap, float radius)
        {
            float x = Math.Max(gap.x, 0), y = Math.Max(gap.y, 0);
            return x * x + y * y <= radius * radius;
        }

        internal static IEnumerable<Collider2D> Colliders()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider2D>()).Where(c => c.enabled);
        }

        internal static void Reset()
        {
            touching.Clear();
        }

        // Moves the bodies, then tells both objects of each pair of colliders that began or stopped touching.
        internal static void Step(float dt)
        {
            List<Collider2D> colliders = Colliders().ToList();
            foreach (Rigidbody2D body in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                if (!body.isKinematic)
                {
                    body.velocity.y += Gravity * dt;
                }
                Move(body, new Vector2(body.velocity.x * dt, 0), colliders);
                Move(body, new Vector2(0, body.velocity.y * dt), colliders);
            }

            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector2 gap = a.Gap(b.transform.position, b.Half);
                    if (a.gameObject != b.gameObject && (a.body != null || b.body != null) && gap.x <= Touch && gap.y <= Touch)
                    {
                        now.Add((a, b));
                    }
                }
            }
            // Only Enter and Exit are sent; Unity also sends OnCollisionStay2D and OnTriggerStay2D
            // each step while contact lasts.
            foreach ((Collider2D a, Collider2D b) in now.Except(touching).ToList())
            {
                Tell(a, b, "Enter");
            }
            foreach ((Collider2D a, Collider2D b) in touching.Except(now).ToList())
            {
                Tell(a, b, "Exit");
            }
            touching = now;
        }

        static void Tell(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Engine.Send(a.gameObject, (trigger ? "OnTrigger" : "OnCollision") + phase + "2D", trigger ? b : new Collision2D { gameObject = b.gameObject });
            Engine.Send(b.gameObject, (trigger ? "OnTrigger" : "OnCollision") + phase + "2D", trigger ? a : new Collision2D { gameObject = a.gameObject });
        }

        // A dynamic body is stopped by the solid colliders of objects with no dynamic body; landing stops it.
        static void Move(Rigidbody2D body, Vector2 delta, List<Collider2D> colliders)
        {
            Transform transform = body.transform;
            transform.position += (Vector3)delta;
            if (body.isKinematic)
            {
                return;
            }
            foreach (Collider2D own in colliders.Where(c => c.gameObject == body.gameObject && !c.isTrigger))
            {
                // Only colliders without a dynamic body block here, so two dynamic bodies pass
                // through each other, unlike in Unity.
                foreach (Collider2D solid in colliders.Where(c => c.gameObject != body.gameObject && !c.isTrigger && (c.body == null || c.body.isKinematic)))
                {
                    Vector2 center = solid.transform.position;
                    Vector2 gap = own.Gap(center, solid.Half);
                    if (gap.x >= -Touch / 10 || gap.y >= -Touch / 10)
                    {
                        continue;
                    }
                    if (delta.x != 0)
                    {
                        transform.position += new Vector3(delta.x > 0 ? gap.x : -gap.x, 0, 0);
                        body.velocity.x = 0;
                    }
                    else if (delta.y != 0)
                    {
                        transform.position += new Vector3(0, delta.y > 0 ? gap.y : -gap.y, 0);
                        body.velocity = delta.y < 0 ? new Vector2(0, 0) : new Vector2(body.velocity.x, 0);
                    }
                }
            }
        }
    }
}
