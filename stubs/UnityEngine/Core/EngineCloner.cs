// Stand-in for the Unity engine, not the engine itself: Instantiate's copy. A GameObject is cloned with its
// children and components; every field of each component is copied, references into the original hierarchy
// pointing to their clones. A ScriptableObject's copy gets its serialized fields copied the same way; the others
// keep the copy's own initial value. Arrays, List<T>, serialized dictionaries (public, [SerializeField] or [OdinSerialize])
// and [Serializable] classes are copied anew; C# events, coroutines and other System collections take the clone's
// own initial value (Unity does not copy them); other objects are shared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class EngineCloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 10;

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, so.GetType(), new Dictionary<Object, Object>(), 0, true);
                copy.name = so.name + "(Clone)";
                copy.Register();
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject clone = CloneTree(source, map, pairs);
            clone.name = source.name + "(Clone)";
            // The transforms' fields copied here link each cloned child to its cloned parent, in sibling order.
            foreach (var (from, to) in pairs) CopyFields(from, to, from.GetType(), map, 0);

            Transform t = clone.transform;
            t.parentTransform = null;
            if (parent != null)
            {
                t.parentTransform = parent;
                parent.children.Add(t);
                clone.sceneData = parent.root.gameObject.sceneData;
            }
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            else if (worldSpace || parent == null) { t.position = source.transform.position; t.rotation = source.transform.rotation; }
            if (clone.activeInHierarchy) EngineLoop.ActiveChanged(clone, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            Transform st = source.transform;
            var go = new GameObject(source.name, st is RectTransform ? new[] { typeof(RectTransform) } : null);
            go.SetActiveFlag(source.activeSelf);
            go.layer = source.layer;
            go.tag = source.tag;
            Transform t = go.transform;
            map[source] = go;
            map[st] = t;
            pairs.Add((st, t));
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                EngineLoop.Components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in st.children) CloneTree(child.gameObject, map, pairs);
            return go;
        }

        /// <summary>Copies the fields declared from type down to the engine's own base classes.</summary>
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth, bool serializedOnly = false)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsLiteral && (!serializedOnly || Serialized(f))) f.SetValue(to, Copy(f.GetValue(from), f.GetValue(to), map, depth, Serialized(f)));
            if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
        }

        /// <summary>Whether Unity (or Odin, for a dictionary) would serialize the field.</summary>
        static bool Serialized(FieldInfo f) => f.IsPublic || f.IsDefined(typeof(SerializeField))
            || Array.Exists(f.GetCustomAttributes(false), a => a.GetType().Name == "OdinSerializeAttribute");

        static object Copy(object value, object initial, Dictionary<Object, Object> map, int depth, bool serialized = true)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object clone) ? clone : o;
                case string _: return value;
                case Delegate _: return depth == 0 ? initial : value;
                case YieldInstruction _: case IEnumerator _: return initial;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Copy(array.GetValue(i), null, map, depth + 1), i);
                    return newArray;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum) return value;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(Copy(item, null, map, depth + 1));
                return list;
            }
            bool system = type.Namespace != null && type.Namespace.StartsWith("System");
            if (system && value is IDictionary dictionary && serialized)
            {
                var newDictionary = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dictionary) newDictionary[Copy(e.Key, null, map, depth + 1)] = Copy(e.Value, null, map, depth + 1);
                return newDictionary;
            }
            if (system && value is IEnumerable) return initial;
            if (!type.IsDefined(typeof(SerializableAttribute), false) || system || depth >= MaxDepth) return value;
            object copy = type.IsValueType || type.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, copy, type, map, depth + 1);
            return copy;
        }
    }
}
