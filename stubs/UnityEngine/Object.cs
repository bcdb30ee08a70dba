// Stand-in for UnityEngine's Object and ScriptableObject (Unity cannot be had here): identity, fake null, Instantiate, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal int generation = Player.generation;
        internal bool destroyed;
        string objectName = "";

        internal bool dead { get { return destroyed || generation != Player.generation; } }

        public string name { get { return getName(); } set { setName(value); } }
        internal virtual string getName() { return objectName; }
        internal virtual void setName(string value) { objectName = value; }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>
        /// Any two dead references compare equal here, even when they are distinct objects. Unity
        /// compares two non-null references by instance ID, so two different destroyed objects are
        /// unequal there.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.dead, bn = (object)b == null || b.dead;
            if (an || bn) { return an && bn; }
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return (object)o != null && !o.dead; }
        /// <summary>
        /// This is plain reference equality, so a destroyed object's Equals(null) is false here.
        /// Unity's Equals goes through the same check as == and gives true.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return id; }

        #region Instantiate
        public static T Instantiate<T>(T original) where T : Object { return (T)clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)clone(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)clone(original, parent, worldPositionStays, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)clone(original, null, false, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)clone(original, parent, false, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return clone(original, null, false, position, rotation); }

        static Object clone(Object original, Transform parent, bool stays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) { throw new ArgumentException("The Object you want to instantiate is null."); }
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                Dictionary<Object, Object> none = new Dictionary<Object, Object>();
                Object copy = (Object)original.MemberwiseClone();
                copy.id = ++lastId; copy.generation = Player.generation; copy.destroyed = false;
                copyFields(original, copy, typeof(Object), none);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Player.deferDepth++;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject result;
            try
            {
                result = cloneTree(go, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component c) { copyComponent(c, (Component)pair.Value, map); }
                }
                result.name = go.name + "(Clone)";
                Transform t = result.transform, o = go.transform;
                t.localPosition = o.position;
                t.localRotation = o.rotation;
                t.localScale = o.localScale;
                if (parent != null) { t.SetParent(parent, stays); }
                if (parent != null && !stays) { t.localPosition = o.localPosition; t.localRotation = o.localRotation; }
                if (position != null) { t.position = position.Value; t.rotation = rotation.Value; }
            }
            finally { Player.deferDepth--; }
            Player.flushPending();
            return original is Component ? map[original] : result;
        }

        static GameObject cloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name, original.transform is RectTransform);
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.activeSelfValue = original.activeSelf;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components)
            {
                if (c is Transform || c.dead) { continue; }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                map[c] = cc;
                copy.attach(cc);
            }
            foreach (Transform child in original.transform.children)
            {
                if (child.dead) { continue; }
                GameObject cg = cloneTree(child.gameObject, map);
                cg.transform.attachTo(copy.transform);
                cg.transform.localPosition = child.localPosition;
                cg.transform.localRotation = child.localRotation;
                cg.transform.localScale = child.localScale;
            }
            return copy;
        }

        static void copyComponent(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) { ((Behaviour)to).enabledValue = b.enabledValue; }
            if (from is Collider col) { ((Collider)to).enabled = col.enabled; }
            Type stop = from is MonoBehaviour ? typeof(MonoBehaviour) : from is Behaviour ? typeof(Behaviour) : from is Transform ? typeof(Transform) : typeof(Component);
            copyFields(from, to, stop, map);
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        const BindingFlags declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // every serializable instance field of the type chain below `stop`
        static List<FieldInfo> fieldsOf(Type type, Type stop)
        {
            if (fieldCache.TryGetValue(type, out List<FieldInfo> list)) { return list; }
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != stop && t != typeof(object) && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(declared))
                {
                    // Fields are chosen by type alone, with no check of public, SerializeField or
                    // NonSerialized, so private and non-serialized fields are copied too. Unity's
                    // Instantiate copies only serialized fields and leaves the rest at their
                    // initializer values.
                    if (serializable(f.FieldType, 0)) { list.Add(f); }
                }
            }
            fieldCache[type] = list;
            return list;
        }

        static bool serializable(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) { return true; }
            if (typeof(Delegate).IsAssignableFrom(t) || depth > 3) { return false; }
            if (t.IsArray) { return serializable(t.GetElementType(), depth + 1); }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { return serializable(t.GetGenericArguments()[0], depth + 1); }
            if (t == typeof(object) || t.IsValueType) { return true; }
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        static void copyFields(object from, object to, Type stop, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in fieldsOf(from.GetType(), stop))
            {
                f.SetValue(to, copyValue(f.GetValue(from), map, 0));
            }
        }

        static object copyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the copy, while Unity's serializer fills a null field of
            // a Serializable class with a new instance.
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) { return v; }
            if (v is Object o) { return map.TryGetValue(o, out Object m) ? m : o; }
            if (depth > 8) { return v; }
            Type t = v.GetType();
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { copy.SetValue(copyValue(a.GetValue(i), map, depth + 1), i); }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) { list.Add(copyValue(item, map, depth + 1)); }
                return list;
            }
            if (!serializable(t, 0) || t == typeof(object) || (t.IsValueType && (t.Namespace ?? "").StartsWith("System")) || (t.IsValueType && t.Namespace == "UnityEngine")) { return v; }
            object result = t.IsValueType ? v : t.GetConstructor(declared, Type.EmptyTypes) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            for (Type c = t; c != null && c != typeof(object) && c != typeof(ValueType); c = c.BaseType)
            {
                foreach (FieldInfo f in c.GetFields(declared))
                {
                    if (serializable(f.FieldType, 0)) { f.SetValue(result, copyValue(f.GetValue(v), map, depth + 1)); }
                }
            }
            return result;
        }
        #endregion

        #region Destroy
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) { return; }
            Player.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
        public static void DestroyImmediate(Object obj) { Player.destroyNow(obj); }
        #endregion
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        /// <summary>
        /// This only constructs the object; Unity's CreateInstance also calls Awake and OnEnable,
        /// which are not run here.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }
}
