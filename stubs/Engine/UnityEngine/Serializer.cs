// Stand-in for the Unity engine: its serialization rules, as used when components are added and
// when GameObject trees are cloned by Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Serializer
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, List<FieldInfo>> cache = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>
        /// Public fields and those marked [SerializeField], of a type the engine can store.
        /// </summary>
        static List<FieldInfo> SerializedFields(Type type)
        {
            if (cache.TryGetValue(type, out var list))
                return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))
                        continue;
                    if (IsSerializable(f.FieldType))
                        list.Add(f);
                }
            }
            cache[type] = list;
            return list;
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            // Lists and arrays nest here, so a List<int[]> or an int[][] counts as serialized;
            // Unity does not serialize such nested collections.
            if (IsList(t))
                return IsSerializable(t.GetGenericArguments()[0]);
            return IsSerializableClass(t) || (t.IsValueType && t.IsSerializable && t.Assembly != typeof(object).Assembly);
        }

        static bool IsSerializableClass(Type t) =>
            t.IsClass && t.IsSerializable && !t.IsAbstract && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);

        static object NewInstance(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);

        /// <summary>
        /// Gives each null serialized field of a class, array or list type a new empty instance,
        /// as the engine does when it creates a component or asset.
        /// </summary>
        internal static void FillDefaults(object target, int depth)
        {
            // Filling stops after eight nested levels (depths 0 to 7), while Unity's serialization
            // depth limit is ten.
            if (depth > 7)
                return;
            foreach (var f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(t) || t.IsValueType)
                    continue;
                if (t == typeof(string))
                    f.SetValue(target, "");
                else if (t.IsArray)
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else
                {
                    object value = NewInstance(t);
                    if (IsSerializableClass(t))
                        FillDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        /// <summary>
        /// Clones a GameObject tree: a new component for each, with its serialized fields copied
        /// and references into the tree pointed at their clones.
        /// </summary>
        internal static GameObject CloneTree(GameObject source, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<Object, Object>();
            Runtime.Suspend(true);
            GameObject root;
            try
            {
                root = CloneObject(source, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in map)
                {
                    if (pair.Key is Component c && !(c is Transform))
                        CopyFields(c, pair.Value, map);
                }
                Vector3 pos = source.transform.position;
                Quaternion rot = source.transform.rotation;
                root.transform.SetParent(parent, false);
                if (worldPositionStays)
                {
                    root.transform.position = pos;
                    root.transform.rotation = rot;
                }
            }
            finally
            {
                Runtime.Suspend(false);
            }
            Runtime.Activate(root);
            return root;
        }

        static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { layer = source.layer };
            clone.SetActiveQuiet(source.activeSelf);
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = clone;
                clone.components.Add(copy);
                Runtime.ComponentAdded(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
                CloneObject(child.gameObject, map).transform.SetParent(clone.transform, false);
            return clone;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(source.GetType()))
                f.SetValue(target, Copy(f.GetValue(source), f.FieldType, map));
        }

        static object Copy(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value == null)
                return null;
            if (value is Object o)
                return map.TryGetValue(o, out var clone) ? clone : o;
            if (type.IsValueType || value is string)
                return value;
            // A UnityEvent is replaced by a newly constructed one rather than copied, whereas
            // Unity's Instantiate copies its persistent listeners to the clone.
            if (value is UnityEventBase)
                return NewInstance(value.GetType());
            if (value is Array array)
            {
                Type element = type.GetElementType();
                var copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(Copy(array.GetValue(i), element, map), i);
                return copy;
            }
            if (value is IList list && IsList(type))
            {
                Type element = type.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list)
                    copy.Add(Copy(item, element, map));
                return copy;
            }
            object instance = NewInstance(value.GetType());
            CopyFields(value, instance, map);
            return instance;
        }
    }
}
