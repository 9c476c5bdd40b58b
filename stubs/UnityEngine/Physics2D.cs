// Stand-in for the Unity engine: the plainest 2D physics (gravity, sub-stepped moves, one-way platforms, triggers, line casts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Line casts for the game; the once-a-frame physics step for FrameLoop.</summary>
    public static class Physics2D
    {
        /// <summary>Distance within which IsTouching reports contact (larger than a sub-step).</summary>
        internal const double c_touchSkin = 0.01;
        private const float c_gravity = -9.81f;
        private const float c_subStep = 0.005f;
        private static HashSet<(Collider2D, Collider2D)> m_triggerPairs = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>The first collider in the mask (triggers too) the segment reaches from start; else an empty hit.</summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            Collider2D best = null;
            double bestT = double.MaxValue;
            foreach (Collider2D collider in ActiveColliders())
            {
                int layer = collider.gameObject.layer;
                if (layer < 0 || layer > 31 || (layerMask & (1 << layer)) == 0)
                {
                    continue;
                }
                double t = collider.Shape().FirstHit(start.x, start.y, end.x, end.y);
                if (t >= 0.0 && t < bestT)
                {
                    bestT = t;
                    best = collider;
                }
            }
            // Only the collider is kept in the result; Unity's RaycastHit2D also reports point,
            // normal, distance and fraction.
            return new RaycastHit2D(best);
        }

        /// <summary>One physics step: moves every body, then sends trigger messages.</summary>
        internal static void Step()
        {
            List<Collider2D> colliders = ActiveColliders();
            List<Collider2D> bodies = new List<Collider2D>();
            foreach (GameObject g in GameObject.All)
            {
                Rigidbody2D body = g.GetComponent<Rigidbody2D>();
                Collider2D collider = g.GetComponent<Collider2D>();
                // Only the one Collider2D that GetComponent returns is moved and tested here,
                // whereas Unity uses every collider attached to the Rigidbody2D.
                if ((object)body != null && (object)collider != null && collider.IsActive)
                {
                    Move(body, collider, colliders);
                    bodies.Add(collider);
                }
            }
            UpdateTriggers(bodies, colliders);
        }

        /// <summary>Forgets the trigger overlaps.</summary>
        internal static void Reset()
        {
            m_triggerPairs = new HashSet<(Collider2D, Collider2D)>();
        }

        /// <summary>Enabled colliders on live objects, in creation order.</summary>
        private static List<Collider2D> ActiveColliders()
        {
            List<Collider2D> result = new List<Collider2D>();
            foreach (GameObject g in GameObject.All)
            {
                if (!g.IsLive)
                {
                    continue;
                }
                foreach (Component component in g.Components)
                {
                    if (component is Collider2D collider && collider.IsActive)
                    {
                        result.Add(collider);
                    }
                }
            }
            return result;
        }

        /// <summary>Applies gravity, then moves the body in sub-steps, x then y, refusing moves into new overlaps.</summary>
        private static void Move(Rigidbody2D body, Collider2D own, List<Collider2D> colliders)
        {
            Vector2 velocity = body.velocity;
            // Gravity is fixed at -9.81 on y here, scaled only by gravityScale; Unity takes it
            // from the settable Physics2D.gravity, whose default is the same.
            velocity.y += c_gravity * body.gravityScale * Time.c_step;
            float dx = velocity.x * Time.c_step;
            float dy = velocity.y * Time.c_step;
            int count = Math.Max(1, (int)Math.Ceiling(Math.Max(Math.Abs(dx), Math.Abs(dy)) / c_subStep));
            float sx = dx / count;
            float sy = dy / count;
            List<(Shape2D, bool)> obstacles = new List<(Shape2D, bool)>();
            if (!own.isTrigger)
            {
                foreach (Collider2D other in colliders)
                {
                    if (!other.isTrigger && !ReferenceEquals(other, own) && !other.transform.IsUnder(body.transform))
                    {
                        obstacles.Add((other.Shape(), other.IsOneWay));
                    }
                }
            }
            Transform transform = body.transform;
            bool xStopped = sx == 0f;
            bool yStopped = sy == 0f;
            for (int i = 0; i < count; i++)
            {
                // A blocked axis halts for the rest of the step and loses its velocity outright;
                // unlike Unity, there is no friction, bounce, mass exchange or pushing of other
                // bodies.
                if (!xStopped && IsBlocked(own, obstacles, sx, 0f, false))
                {
                    xStopped = true;
                    velocity.x = 0f;
                }
                if (!xStopped)
                {
                    transform.localPosition += new Vector3(sx, 0f, 0f);
                }
                if (!yStopped && IsBlocked(own, obstacles, 0f, sy, sy < 0f))
                {
                    yStopped = true;
                    velocity.y = 0f;
                }
                if (!yStopped)
                {
                    transform.localPosition += new Vector3(0f, sy, 0f);
                }
            }
            body.velocity = velocity;
        }

        /// <summary>True when the move would make the collider overlap an obstacle it does not overlap now.</summary>
        private static bool IsBlocked(Collider2D own, List<(Shape2D, bool)> obstacles, float dx, float dy, bool falling)
        {
            Shape2D now = own.Shape();
            Shape2D moved = own.Shape(dx, dy);
            foreach ((Shape2D shape, bool oneWay) in obstacles)
            {
                if ((!oneWay || falling) && moved.Overlaps(shape) && !now.Overlaps(shape))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Finds overlaps involving a trigger and sends OnTriggerExit2D / OnTriggerEnter2D for the changes.</summary>
        private static void UpdateTriggers(List<Collider2D> bodies, List<Collider2D> colliders)
        {
            HashSet<(Collider2D, Collider2D)> current = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            foreach (Collider2D own in bodies)
            {
                if (!own.IsActive)
                {
                    continue;
                }
                Shape2D shape = own.Shape();
                foreach (Collider2D other in colliders)
                {
                    if (ReferenceEquals(other, own) || !(own.isTrigger || other.isTrigger) || !other.IsActive)
                    {
                        continue;
                    }
                    (Collider2D, Collider2D) key = Key(own, other);
                    if (!current.Contains(key) && shape.Overlaps(other.Shape()))
                    {
                        current.Add(key);
                        if (!m_triggerPairs.Contains(key))
                        {
                            entered.Add(key);
                        }
                    }
                }
            }
            HashSet<(Collider2D, Collider2D)> previous = m_triggerPairs;
            m_triggerPairs = current;
            foreach ((Collider2D a, Collider2D b) in previous)
            {
                if (!current.Contains((a, b)))
                {
                    SendTrigger(a, b, "OnTriggerExit2D");
                    SendTrigger(b, a, "OnTriggerExit2D");
                }
            }
            // Only enter and exit messages are sent here; Unity also sends OnTriggerStay2D on each
            // step that a trigger overlap lasts.
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                SendTrigger(a, b, "OnTriggerEnter2D");
                SendTrigger(b, a, "OnTriggerEnter2D");
            }
        }

        /// <summary>The pair in a fixed order, so each pair is counted once.</summary>
        private static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b) => a.Id <= b.Id ? (a, b) : (b, a);

        /// <summary>Sends a trigger message to every live started behaviour on the collider's object.</summary>
        private static void SendTrigger(Collider2D target, Collider2D other, string message)
        {
            if (target.IsDestroyed || !target.gameObject.IsLive)
            {
                return;
            }
            foreach (Component component in target.gameObject.Components.ToArray())
            {
                if (component is MonoBehaviour behaviour && behaviour.Started && behaviour.IsLive)
                {
                    Messages.SendTrigger(behaviour, message, other);
                }
            }
        }
    }
}
