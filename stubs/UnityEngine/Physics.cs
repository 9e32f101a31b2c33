// Stands in for Unity's physics: bodies moved by their velocity each step, box colliders,
// and trigger messages when two overlap and one is a trigger.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        internal static HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)>();

        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.velocity += new Vector2(0, -9.81f * body.gravityScale * dt);
                body.transform.position += (Vector3)(body.velocity * dt);
                body.transform.eulerAngles += new Vector3(0, 0, body.angularVelocity * dt);
            }
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.transform.position += body.velocity * dt;
                body.transform.eulerAngles += body.angularVelocity * (dt * Mathf.Rad2Deg);
            }

            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.Overlaps(b))
                    {
                        string message = overlapping.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                        now.Add((a, b));
                        a.Tell(message, b);
                        b.Tell(message, a);
                    }
                }
            }
            overlapping = now;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }

    // A box of size times the transform's scale, turned with it.
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        Vector2 HalfExtents()
        {
            Vector3 scale = transform.lossyScale;
            float hx = Math.Abs(size.x * scale.x) / 2, hy = Math.Abs(size.y * scale.y) / 2;
            float angle = transform.eulerAngles.z * Mathf.Deg2Rad;
            float c = Math.Abs(Mathf.Cos(angle)), s = Math.Abs(Mathf.Sin(angle));
            return new Vector2(c * hx + s * hy, s * hx + c * hy);
        }

        internal bool Overlaps(Collider2D other)
        {
            Vector3 d = transform.position - other.transform.position;
            Vector2 a = HalfExtents(), b = other.HalfExtents();
            return Math.Abs(d.x) < a.x + b.x && Math.Abs(d.y) < a.y + b.y;
        }

        // Trigger messages reach every script on the object, enabled or not.
        internal void Tell(string message, Collider2D other)
        {
            foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.awoken && !b.destroyed)
                {
                    SceneManager.Send(b, message, other);
                }
            }
        }
    }
}
