// Stand-in for the Unity engine's 2D physics, just enough for the game: gravity and forces on dynamic bodies, a
// dynamic body coming to rest on a solid collider below it, and the messages OnCollisionEnter2D/OnCollisionExit2D
// (a dynamic body and a solid collider) and OnTriggerEnter2D (a body and a trigger), sent to both objects' scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public RigidbodyConstraints2D constraints;
        public Vector2 centerOfMass;
        internal Vector2 force;

        public void AddForce(Vector2 f)
        {
            force += f;
        }

        public void AddTorque(float torque) { }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float Contact = 0.01f;
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset()
        {
            touching.Clear();
        }

        internal static void Step(float dt)
        {
            List<Collider2D> colliders = EngineLoop.FindAll(typeof(Collider2D)).ConvertAll(o => (Collider2D)o);
            colliders.RemoveAll(c => !c.enabled);
            touching.RemoveWhere(p => !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2));
            foreach (Object o in EngineLoop.FindAll(typeof(Rigidbody2D)))
            {
                Rigidbody2D body = (Rigidbody2D)o;
                if (!body.isKinematic && dt > 0) Move(body, colliders, dt);
            }
            foreach (Object o in EngineLoop.FindAll(typeof(Rigidbody2D)))
            {
                Rigidbody2D body = (Rigidbody2D)o;
                if (body.destroyed || !body.gameObject.activeInHierarchy) continue;
                foreach (Collider2D own in body.gameObject.GetComponents<Collider2D>())
                {
                    if (!own.enabled) continue;
                    foreach (Collider2D other in colliders)
                    {
                        if (other.gameObject == body.gameObject || !own.enabled || !other.enabled) continue;
                        bool trigger = own.isTrigger || other.isTrigger;
                        if (!trigger && body.isKinematic) continue;
                        Contacts(own, other, trigger);
                    }
                }
            }
        }

        static void Move(Rigidbody2D body, List<Collider2D> colliders, float dt)
        {
            body.velocity += (gravity * body.gravityScale + body.force / body.mass) * dt;
            body.force = Vector2.zero;
            if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) body.velocity.x = 0;
            if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) body.velocity.y = 0;
            Transform t = body.transform;
            Vector3 before = t.position;
            t.position = before + (Vector3)(body.velocity * dt);
            if (body.velocity.y >= 0) return;
            foreach (Collider2D own in body.gameObject.GetComponents<Collider2D>())
            {
                if (own.isTrigger || !own.enabled) continue;
                foreach (Collider2D other in colliders)
                {
                    if (other.isTrigger || other.gameObject == body.gameObject || !Overlap(own, other, 0)) continue;
                    // Rests on top of what it fell onto, pushed out of it if it was already inside: the lowest
                    // height that doesn't overlap it.
                    float top = before.y, bottom = t.position.y;
                    t.position = new Vector3(t.position.x, top, before.z);
                    if (Overlap(own, other, 0)) top += Center(other).y + Reach(other) + Reach(own) - Center(own).y + 0.001f;
                    for (int i = 0; i < 24; i++)
                    {
                        t.position = new Vector3(t.position.x, (top + bottom) / 2, before.z);
                        if (Overlap(own, other, 0)) bottom = t.position.y;
                        else top = t.position.y;
                    }
                    t.position = new Vector3(t.position.x, top, before.z);
                    body.velocity.y = 0;
                    return;
                }
            }
        }

        static void Contacts(Collider2D a, Collider2D b, bool trigger)
        {
            var key = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
            bool overlap = Overlap(a, b, Contact);
            if (overlap && touching.Add(key))
            {
                if (trigger)
                {
                    a.gameObject.SendMessage("OnTriggerEnter2D", b);
                    if (a && b) b.gameObject.SendMessage("OnTriggerEnter2D", a);
                }
                else
                {
                    a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    if (a && b) b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
            else if (!overlap && touching.Remove(key) && !trigger)
            {
                a.gameObject.SendMessage("OnCollisionExit2D", new Collision2D { gameObject = b.gameObject });
                if (a && b) b.gameObject.SendMessage("OnCollisionExit2D", new Collision2D { gameObject = a.gameObject });
            }
        }

        static bool Overlap(Collider2D a, Collider2D b, float margin)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                return Vector2.Distance(Center(ca), Center(cb)) <= Radius(ca) + Radius(cb) + margin;
            }
            if (a is CircleCollider2D c1 && b is BoxCollider2D b1) return CircleBox(c1, b1, margin);
            if (a is BoxCollider2D b2 && b is CircleCollider2D c2) return CircleBox(c2, b2, margin);
            Vector2 pa = Center(a), pb = Center(b), ha = Half((BoxCollider2D)a), hb = Half((BoxCollider2D)b);
            return Math.Abs(pa.x - pb.x) <= ha.x + hb.x + margin && Math.Abs(pa.y - pb.y) <= ha.y + hb.y + margin;
        }

        static bool CircleBox(CircleCollider2D c, BoxCollider2D box, float margin)
        {
            Vector2 p = Center(c), q = Center(box), h = Half(box);
            float dx = Math.Max(Math.Abs(p.x - q.x) - h.x, 0), dy = Math.Max(Math.Abs(p.y - q.y) - h.y, 0);
            return Math.Sqrt(dx * dx + dy * dy) <= Radius(c) + margin;
        }

        static Vector2 Center(Collider2D c)
        {
            return c.transform.TransformPoint(c.offset);
        }

        static float Radius(CircleCollider2D c)
        {
            Vector3 s = c.transform.lossyScale;
            return c.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }

        /// <summary>How far the collider reaches above or below its centre.</summary>
        static float Reach(Collider2D c)
        {
            return c is CircleCollider2D circle ? Radius(circle) : Half((BoxCollider2D)c).y;
        }

        static Vector2 Half(BoxCollider2D b)
        {
            Vector3 s = b.transform.lossyScale;
            return new Vector2(Math.Abs(b.size.x * s.x) / 2, Math.Abs(b.size.y * s.y) / 2);
        }
    }
}
