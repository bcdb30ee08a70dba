// Stand-in for UnityEngine.Events' UnityAction and UnityEvent (Unity cannot be had here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        // the host wires listeners as the editor would, so Instantiate copies this list (items are UnityActions)
        [SerializeField] List<object> calls;

        List<object> list { get { return calls ?? (calls = new List<object>()); } }

        public void AddListener(UnityAction call) { list.Add(call); }
        public void RemoveListener(UnityAction call) { list.Remove(call); }
        /// <summary>
        /// Also clears host-wired listeners; Unity's RemoveAllListeners keeps Inspector-set ones.
        /// </summary>
        public void RemoveAllListeners() { list.Clear(); }

        public void Invoke()
        {
            foreach (object call in list.ToArray()) { ((UnityAction)call)(); }
        }
    }
}
