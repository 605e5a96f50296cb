// Stand-in for the Unity engine: Object, ScriptableObject and the Instantiate/Destroy rules.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine owns; a destroyed object compares equal to null and converts
    /// to false, as in the engine.
    /// </summary>
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public string name
        {
            get => this is Component c && !(c.gameObject is null) ? c.gameObject.name : objectName;
            set
            {
                if (this is Component c && !(c.gameObject is null))
                    c.gameObject.name = value;
                else
                    objectName = value;
            }
        }

        public override string ToString() => name;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public override bool Equals(object other) => other is null ? destroyed : other is Object o && this == o;

        public override int GetHashCode() => id;

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, true);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        /// <summary>
        /// Clones the whole GameObject tree; with worldPositionStays false the clone keeps the
        /// original's local pose under the new parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            if (original is null || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            GameObject clone = Serializer.CloneTree(source, parent, worldPositionStays);
            if (original is GameObject)
                return (T)(Object)clone;
            int index = source.components.IndexOf((Component)(Object)original);
            return (T)(Object)clone.components[index];
        }

        /// <summary>
        /// Carried out at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj)
                Runtime.QueueDestroy(obj);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T instance = (T)Activator.CreateInstance(typeof(T), true);
            Serializer.FillDefaults(instance, 0);
            instance.name = typeof(T).Name;
            return instance;
        }
    }
}
