// Stand-in for the Unity engine's 2D physics: axis-aligned boxes, gravity, bodies that stand on
// and push what they meet, and the trigger and collision messages. Written from src/'s callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        internal const float step = 0.02f;
        private const float eps = 1e-4f;
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// A collider on a layer of the mask whose bounds overlap the box; touching is not
        /// overlapping.
        /// </summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            Bounds box = new Bounds(point, size);
            return Live().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && Overlap(c.bounds, box, 0) && Overlap(c.bounds, box, 1));
        }

        private static List<Collider2D> Live() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();

        private static bool Overlap(Bounds a, Bounds b, int axis) => a.Min(axis) < b.Max(axis) - eps && b.Min(axis) < a.Max(axis) - eps;

        /// <summary>
        /// One fixed step: motion and gravity of every body, then OnCollisionEnter2D for new
        /// contacts and OnTriggerEnter2D / OnTriggerExit2D for overlaps begun or ended.
        /// </summary>
        internal static void Simulate()
        {
            HashSet<(Collider2D, Collider2D)> met = new HashSet<(Collider2D, Collider2D)>();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (Move(body, 0, body.velocity.x * step, met))
                {
                    body.velocity.x = 0;
                }
                if (Move(body, 1, body.velocity.y * step, met))
                {
                    body.velocity.y = 0;
                }
                // Gained after the move, so a body at rest on the ground reads as falling a little.
                body.velocity.y -= 9.81f * body.gravityScale * step;
            }
            foreach ((Collider2D a, Collider2D b) in met.Except(contacts).ToList())
            {
                a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b }, SendMessageOptions.DontRequireReceiver);
                b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a }, SendMessageOptions.DontRequireReceiver);
            }
            contacts = met;

            // A trigger meets a collider of another body; at least one of them has a body.
            List<Collider2D> live = Live();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if ((a.isTrigger || b.isTrigger) && a.body != b.body && Overlap(a.bounds, b.bounds, 0) && Overlap(a.bounds, b.bounds, 1))
                    {
                        now.Add((a, b));
                    }
                }
            }
            Send(now.Except(touching), "OnTriggerEnter2D");
            Send(touching.Except(now), "OnTriggerExit2D");
            touching = now;
        }

        private static void Send(IEnumerable<(Collider2D, Collider2D)> pairs, string message)
        {
            foreach ((Collider2D a, Collider2D b) in pairs.ToList())
            {
                a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
                b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>
        /// Moves the body along one axis until its solid colliders meet another solid collider,
        /// flush against it; sideways it first pushes the bodies in its way as far as they go.
        /// True when something stopped it.
        /// </summary>
        private static bool Move(Rigidbody2D body, int axis, float distance, HashSet<(Collider2D, Collider2D)> met)
        {
            if (distance == 0)
            {
                return false;
            }
            float dir = Math.Sign(distance), wanted = Math.Abs(distance);
            List<Collider2D> solid = Live().Where(c => !c.isTrigger).ToList();
            List<Collider2D> mine = solid.Where(c => c.body == body).ToList();
            IEnumerable<(Collider2D m, Collider2D o, float gap)> ahead = solid.Where(o => o.body != body)
                .SelectMany(o => mine.Where(m => Overlap(m.bounds, o.bounds, 1 - axis))
                .Select(m => (m, o, gap: dir > 0 ? o.bounds.Min(axis) - m.bounds.Max(axis) : m.bounds.Min(axis) - o.bounds.Max(axis))))
                .Where(h => h.gap > -eps && h.gap < wanted);
            if (axis == 0)
            {
                foreach ((Collider2D m, Collider2D o, float gap) in ahead.Where(h => h.o.body != null).ToList())
                {
                    Move(o.body, 0, dir * (wanted - gap), met);
                }
            }
            List<(Collider2D m, Collider2D o, float gap)> hits = ahead.ToList();
            float moved = Math.Max(0, hits.Select(h => h.gap).DefaultIfEmpty(wanted).Min());
            hits.Where(h => h.gap <= moved + eps).ToList().ForEach(h => met.Add((h.m, h.o)));
            Vector3 position = body.transform.position;
            if (axis == 0)
            {
                position.x += dir * moved;
            }
            else
            {
                position.y += dir * moved;
            }
            body.transform.position = position;
            return hits.Count > 0;
        }
    }
}
