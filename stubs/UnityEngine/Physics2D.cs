// Stand-in for the Unity engine's 2D physics: box and circle trigger overlaps, sent each frame
// as OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D, and IgnoreCollision.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        internal Vector2 Center
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
            }
        }

        internal virtual Vector2 HalfSize
        {
            get { return Vector2.zero; }
        }

        internal virtual float Radius
        {
            get { return -1f; }
        }

        public bool OverlapPoint(Vector2 point)
        {
            if (Radius >= 0f)
            {
                return Vector2.Distance(point, Center) <= Radius;
            }
            Vector2 d = point - Center;
            return Mathf.Abs(d.x) <= HalfSize.x && Mathf.Abs(d.y) <= HalfSize.y;
        }
    }

    /// <summary>What a collision message reports: the other collider.</summary>
    public class Collision2D
    {
        public Collider2D collider;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        /// <summary>
        /// Box extents ignore the transform's rotation, so a rotated box is tested as axis-aligned,
        /// unlike Unity.
        /// </summary>
        internal override Vector2 HalfSize
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Vector2(Mathf.Abs(size.x * scale.x) / 2f, Mathf.Abs(size.y * scale.y) / 2f);
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Radius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
            }
        }
    }

    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        internal static void Clear()
        {
            ignored.Clear();
            touching.Clear();
        }

        internal static void Step()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject root in Engine.Roots.ToArray())
            {
                foreach (Collider2D c in root.GetComponentsInChildren<Collider2D>())
                {
                    if (c.enabled)
                    {
                        colliders.Add(c);
                    }
                }
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    // No Rigidbody2D is needed here, while Unity sends trigger messages only when
                    // one of the pair has one. Pairs with no trigger give no OnCollisionEnter2D
                    // and are never pushed apart, unlike Unity.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && !ignored.Contains((a, b)) && Overlap(a, b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Notify(a, b, message);
            }
            foreach ((Collider2D a, Collider2D b) in touching)
            {
                if (!now.Contains((a, b)) && a && b)
                {
                    Notify(a, b, "OnTriggerExit2D");
                }
            }
            touching = now;
        }

        private static void Notify(Collider2D a, Collider2D b, string message)
        {
            foreach (MonoBehaviour m in a.gameObject.GetComponents<MonoBehaviour>())
            {
                if (m.isActiveAndEnabled)
                {
                    Engine.Send(m, message, b);
                }
            }
            foreach (MonoBehaviour m in b.gameObject.GetComponents<MonoBehaviour>())
            {
                if (m.isActiveAndEnabled)
                {
                    Engine.Send(m, message, a);
                }
            }
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a.Radius >= 0f && b.Radius >= 0f)
            {
                return Vector2.Distance(a.Center, b.Center) <= a.Radius + b.Radius;
            }
            if (a.Radius >= 0f)
            {
                return CircleBox(a, b);
            }
            if (b.Radius >= 0f)
            {
                return CircleBox(b, a);
            }
            Vector2 d = a.Center - b.Center;
            return Mathf.Abs(d.x) <= a.HalfSize.x + b.HalfSize.x && Mathf.Abs(d.y) <= a.HalfSize.y + b.HalfSize.y;
        }

        private static bool CircleBox(Collider2D circle, Collider2D box)
        {
            Vector2 c = circle.Center;
            Vector2 center = box.Center;
            Vector2 half = box.HalfSize;
            Vector2 nearest = new Vector2(Mathf.Clamp(c.x, center.x - half.x, center.x + half.x), Mathf.Clamp(c.y, center.y - half.y, center.y + half.y));
            return Vector2.Distance(c, nearest) <= circle.Radius;
        }
    }
}
