// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (Unity cannot be had here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectValue;

        public GameObject gameObject { get { return gameObjectValue; } }
        public Transform transform { get { return gameObjectValue.transform; } }
        public string tag { get { return gameObjectValue.tag; } set { gameObjectValue.tag = value; } }
        internal override string getName() { return gameObjectValue != null ? gameObjectValue.name : base.getName(); }
        internal override void setName(string value) { if (gameObjectValue != null) { gameObjectValue.name = value; } else { base.setName(value); } }

        public T GetComponent<T>() { return gameObjectValue.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObjectValue.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObjectValue.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObjectValue.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return gameObjectValue.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectValue.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) { return; }
                enabledValue = value;
                if (this is MonoBehaviour mb) { Player.refresh(mb); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started, pending;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) { return null; }
            Coroutine c = new Coroutine(this, routine);
            // An owner that is inactive or destroyed gets back a Coroutine already marked done in
            // this stub, where Unity returns null after logging.
            if (!gameObjectValue.activeInHierarchy || dead)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                c.done = true;
                return c;
            }
            Coroutines.start(c);
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.done = true; } }
        public void StopAllCoroutines() { Coroutines.stop(this); }

        public void Invoke(string methodName, float time) { Coroutines.invoke(this, methodName, time); }
        public void CancelInvoke() { Coroutines.cancelInvoke(this); }
    }
}
