// Stand-in for the Unity engine: the host's frame driver (Start, FixedUpdate, physics, Update, LateUpdate, OnGUI, destruction).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Runs frames for a host in place of the Unity player loop.</summary>
    public static class FrameLoop
    {
        private static readonly List<Object> m_pendingDestroy = new List<Object>();

        /// <summary>Runs one frame: Start, FixedUpdate, physics, Update, LateUpdate, OnGUI, destruction.</summary>
        public static void RunFrame()
        {
            StartNewBehaviours();
            Broadcast("FixedUpdate");
            Physics2D.Step();
            Broadcast("Update");
            Broadcast("LateUpdate");
            Broadcast("OnGUI");
            DestroyPending();
        }

        /// <summary>Destroys every object at once and clears input and physics state, for a fresh scene.</summary>
        public static void Reset()
        {
            foreach (GameObject g in GameObject.All.ToArray())
            {
                g.DestroyNow();
            }
            foreach (Object obj in m_pendingDestroy)
            {
                obj.DestroyNow();
            }
            m_pendingDestroy.Clear();
            GameObject.PruneDestroyed();
            Input.Reset();
            Physics2D.Reset();
        }

        /// <summary>Queues an object for destruction at the end of the frame.</summary>
        internal static void QueueDestroy(Object obj)
        {
            m_pendingDestroy.Add(obj);
        }

        /// <summary>Calls Start on live enabled behaviours not yet started, until none are left.</summary>
        private static void StartNewBehaviours()
        {
            while (true)
            {
                List<MonoBehaviour> todo = Collect(false);
                if (todo.Count == 0)
                {
                    return;
                }
                foreach (MonoBehaviour behaviour in todo)
                {
                    if (!behaviour.Started && behaviour.IsLive && behaviour.enabled)
                    {
                        behaviour.Started = true;
                        Messages.Send(behaviour, "Start");
                    }
                }
            }
        }

        /// <summary>Sends a message to a snapshot of the started live enabled behaviours.</summary>
        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour behaviour in Collect(true))
            {
                if (behaviour.IsLive && behaviour.enabled)
                {
                    Messages.Send(behaviour, message);
                }
            }
        }

        /// <summary>The live enabled behaviours whose started flag equals started, in creation order.</summary>
        private static List<MonoBehaviour> Collect(bool started)
        {
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (GameObject g in GameObject.All)
            {
                if (!g.IsLive)
                {
                    continue;
                }
                foreach (Component component in g.Components)
                {
                    if (component is MonoBehaviour behaviour && behaviour.Started == started
                        && behaviour.enabled && behaviour.IsLive)
                    {
                        result.Add(behaviour);
                    }
                }
            }
            return result;
        }

        /// <summary>Destroys everything pending, with whatever is under it now.</summary>
        private static void DestroyPending()
        {
            while (m_pendingDestroy.Count > 0)
            {
                Object[] pending = m_pendingDestroy.ToArray();
                m_pendingDestroy.Clear();
                foreach (Object obj in pending)
                {
                    try
                    {
                        obj.DestroyNow();
                    }
                    catch (Exception e)
                    {
                        Messages.Report(e);
                    }
                }
            }
            GameObject.PruneDestroyed();
        }
    }
}
