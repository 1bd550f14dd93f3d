// Stand-in for the Unity engine, not the engine itself: what Unity's serializer gives a new component or
// ScriptableObject. A serialized field (public or [SerializeField]) holding a string, an array, a List<T>, an
// AnimationCurve or a [Serializable] class is never null in Unity: an empty string, collection, curve or new
// instance stands there.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedDefaults
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 7;

        internal static void Fill(object target, int depth = 0)
        {
            for (Type t = target.GetType(); t != null && t != typeof(object) && t.Namespace != "UnityEngine"; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsLiteral && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(target) == null)
                    {
                        object value = Create(f.FieldType, depth);
                        if (value != null) f.SetValue(target, value);
                    }
        }

        static object Create(Type type, int depth)
        {
            if (type == typeof(string)) return "";
            if (type == typeof(AnimationCurve)) return new AnimationCurve();
            if (type.IsArray && type.GetArrayRank() == 1) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (depth >= MaxDepth || !type.IsClass || type.IsAbstract || type.ContainsGenericParameters
                || typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)
                || !type.IsDefined(typeof(SerializableAttribute), false) || type.GetConstructor(Type.EmptyTypes) == null
                || (type.Namespace != null && type.Namespace.StartsWith("System")))
                return null;
            object value = Activator.CreateInstance(type);
            Fill(value, depth + 1);
            return value;
        }
    }
}
