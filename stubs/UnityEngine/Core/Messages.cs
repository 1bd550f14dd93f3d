// Stand-in for the Unity engine, not the engine itself: finds script messages (Awake, Update, OnTriggerEnter2D,
// ...) by name on any access level in the class chain, most derived first, and calls them as Unity does: an
// exception is logged and the frame goes on; an IEnumerator returned (IEnumerator Start) runs as a coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The most derived instance method named name with paramCount parameters, or null.</summary>
        internal static MethodInfo Find(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition) { found = m; break; }
            return cache[key] = found;
        }

        /// <summary>Calls the parameterless message name on target if it has one.</summary>
        internal static void Call(Object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, 0);
            if (m != null) Invoke(target, m, null);
        }

        /// <summary>Calls name with value (or with no parameter); false when target has no such method.</summary>
        internal static bool Send(Object target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name, 1);
            if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
            {
                Invoke(target, m, new[] { value });
                return true;
            }
            m = Find(target.GetType(), name, 0);
            if (m == null) return false;
            Invoke(target, m, null);
            return true;
        }

        static void Invoke(Object target, MethodInfo m, object[] args)
        {
            try
            {
                if (m.Invoke(target, args) is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
