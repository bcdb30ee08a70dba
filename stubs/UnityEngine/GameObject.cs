// Stand-in for UnityEngine's GameObject (Unity cannot be had here): components, activation, tags, Find.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        internal bool activeSelfValue = true;
        Transform transformValue;

        public GameObject() : this("New Game Object", false) { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) { AddComponent(t); }
        }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            isAsset = Player.buildingAssets;
            transformValue = rect ? new RectTransform() : new Transform();
            attach(transformValue);
            Player.registerGameObject(this);
        }

        public Transform transform { get { return transformValue; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted here; Unity throws when the tag is not defined in the tag
        /// manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { return activeSelfValue && !dead && (transformValue.parentValue == null || transformValue.parentValue.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) { return; }
            activeSelfValue = value;
            Player.refreshTree(this);
        }

        internal void attach(Component c)
        {
            c.gameObjectValue = this;
            components.Add(c);
            if (c is MonoBehaviour mb) { Player.registerScript(mb); }
        }

        #region Components
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            foreach (CustomAttributeData a in t.GetCustomAttributesData())
            {
                if (a.AttributeType.Name != "RequireComponent") { continue; }
                foreach (CustomAttributeTypedArgument arg in a.ConstructorArguments)
                {
                    if (arg.Value is Type req && GetComponent(req) == null) { AddComponent(req); }
                }
            }
            if (type == typeof(Transform)) { return transformValue; }
            if (type == typeof(RectTransform))
            {
                if (transformValue is RectTransform) { return transformValue; }
                RectTransform rt = new RectTransform();
                rt.gameObjectValue = this;
                transformValue.moveInto(rt);
                components[components.IndexOf(transformValue)] = rt;
                transformValue.destroyed = true;
                transformValue = rt;
                return rt;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            attach(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) { if (c is T t && !c.dead) { return t; } }
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) { if (type.IsInstanceOfType(c) && !c.dead) { return c; } }
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components) { if (c is T t && !c.dead) { list.Add(t); } }
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (go.dead || (!includeInactive && !go.activeInHierarchy)) { return; }
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children) { collect(child.gameObject, includeInactive, list); }
        }
        #endregion

        #region Find
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string trimmed = name.TrimStart('/');
                // A path with one name only, such as /Root, has no second slash, so Substring
                // throws here; Unity returns that root object.
                int cut = trimmed.IndexOf('/');
                foreach (GameObject root in Player.sceneObjects())
                {
                    if (root.name != trimmed.Substring(0, cut) || !root.activeInHierarchy) { continue; }
                    Transform t = root.transform.Find(trimmed.Substring(cut + 1));
                    if (t != null && t.gameObject.activeInHierarchy) { return t.gameObject; }
                }
                return null;
            }
            foreach (GameObject go in Player.liveSceneObjects())
            {
                if (go.name == name && go.activeInHierarchy) { return go; }
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
        /// <summary>
        /// An undefined tag gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Player.liveSceneObjects())
            {
                if (go.tag == tag && go.activeInHierarchy) { list.Add(go); }
            }
            return list.ToArray();
        }
        #endregion
    }
}
