// Stand-in for the Unity engine: finds and calls script messages by reflection, printing exceptions.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Reflection lookup (cached per type) and invocation of script messages.</summary>
    internal static class Messages
    {
        private const BindingFlags c_flags =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string), MethodInfo> m_cache = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a parameterless message on the behaviour, if declared.</summary>
        internal static void Send(MonoBehaviour target, string message)
        {
            MethodInfo method = Find(target.GetType(), message);
            if (method != null && method.GetParameters().Length == 0)
            {
                Invoke(method, target, null);
            }
        }

        /// <summary>Calls a trigger message, passing the other collider if the method takes one.</summary>
        internal static void SendTrigger(MonoBehaviour target, string message, Collider2D other)
        {
            MethodInfo method = Find(target.GetType(), message);
            if (method == null)
            {
                return;
            }
            object[] args = method.GetParameters().Length == 1 ? new object[] { other } : null;
            Invoke(method, target, args);
        }

        /// <summary>Prints an exception with its stack trace, as Unity's console does.</summary>
        internal static void Report(Exception e)
        {
            Console.WriteLine("[Exception] " + e);
        }

        /// <summary>The message method with no parameter or one Collider2D parameter, walking up base classes.</summary>
        private static MethodInfo Find(Type type, string message)
        {
            if (m_cache.TryGetValue((type, message), out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(c_flags))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (method.Name == message && (parameters.Length == 0
                        || (parameters.Length == 1 && parameters[0].ParameterType == typeof(Collider2D))))
                    {
                        found = method;
                        break;
                    }
                }
            }
            m_cache[(type, message)] = found;
            return found;
        }

        /// <summary>Invokes a method, printing any exception and going on.</summary>
        private static void Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }
    }
}
