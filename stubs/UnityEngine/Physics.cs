// Stands in for Unity's physics: bodies moved by their velocity each step, box colliders,
// and trigger messages when two overlap and one is a trigger.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Step moves bodies by their velocity and sends trigger messages only, so colliders that are
    /// not triggers pass through each other, unlike Unity's physics, which pushes them apart.
    /// </summary>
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
            // 3D bodies get no gravity here, unlike Unity, where a Rigidbody falls by default
            // because useGravity starts true.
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
            // A pair that stops overlapping simply drops out of the set, and no OnTriggerExit2D is
            // sent, unlike Unity.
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

        // The corners of the box, turned with the transform.
        Vector2[] Corners()
        {
            Vector3 scale = transform.lossyScale;
            float angle = transform.eulerAngles.z * Mathf.Deg2Rad;
            Vector2 right = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * (size.x * scale.x / 2);
            Vector2 up = new Vector2(-Mathf.Sin(angle), Mathf.Cos(angle)) * (size.y * scale.y / 2);
            Vector2 c = transform.position;
            return new[] { c - right - up, c + right - up, c + right + up, c - right + up };
        }

        // Separating axes: the boxes overlap unless an edge of either keeps them apart.
        internal bool Overlaps(Collider2D other)
        {
            Vector2[] a = Corners(), b = other.Corners();
            foreach (Vector2[] box in new[] { a, b })
            {
                foreach (Vector2 axis in new[] { box[1] - box[0], box[3] - box[0] })
                {
                    Func<Vector2, float> along = p => p.x * axis.x + p.y * axis.y;
                    if (a.Max(along) <= b.Min(along) || b.Max(along) <= a.Min(along))
                    {
                        return false;
                    }
                }
            }
            return true;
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
