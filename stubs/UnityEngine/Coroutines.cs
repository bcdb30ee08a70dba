// Stand-in for Unity's coroutines, yield instructions and MonoBehaviour.Invoke (Unity cannot be had here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object waitFor;
        internal float resumeAt;
        internal int steppedFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    internal static class Coroutines
    {
        static List<Coroutine> running = new List<Coroutine>();
        static List<Invocation> invokes = new List<Invocation>();

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        static Coroutines() { Player.onReset += () => { running = new List<Coroutine>(); invokes = new List<Invocation>(); }; }

        internal static void start(Coroutine c)
        {
            running.Add(c);
            step(c);
        }

        internal static void stop(MonoBehaviour owner)
        {
            foreach (Coroutine c in running) { if (c.owner == owner) { c.done = true; } }
        }

        static bool ready(Coroutine c)
        {
            switch (c.waitFor)
            {
                case WaitForSeconds _: return Time.reached(c.resumeAt);
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.done;
                // Any other yielded object resumes on the next frame. So WaitForEndOfFrame here
                // does not resume later in the same frame, as it does in Unity.
                default: return true;
            }
        }

        // runs the coroutine to its next yield
        static void step(Coroutine c)
        {
            c.steppedFrame = Time.frameCount;
            c.waitFor = null;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Player.logException(ex); c.done = true; return; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitFor = y;
                if (y is WaitForSeconds w) { c.resumeAt = Time.time + w.seconds; }
                return;
            }
        }

        internal static void runFrame()
        {
            List<Invocation> dueInvokes = invokes.FindAll(i => Time.reached(i.due));
            invokes.RemoveAll(i => Time.reached(i.due));
            foreach (Invocation i in dueInvokes)
            {
                if (i.target.dead || !i.target.gameObject.activeInHierarchy) { continue; }
                MethodInfo m = Player.findMessage(i.target.GetType(), i.method, 0);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called."); continue; }
                Player.invoke(i.target, m, null);
            }
            foreach (Coroutine c in running.ToArray())
            {
                if (c.owner.dead || !c.owner.gameObject.activeInHierarchy) { c.done = true; }
                if (c.done || c.steppedFrame == Time.frameCount || !ready(c)) { continue; }
                step(c);
            }
            running.RemoveAll(c => c.done);
        }

        internal static void invoke(MonoBehaviour target, string method, float time)
        {
            invokes.Add(new Invocation { target = target, method = method, due = Time.time + time });
        }
        internal static void cancelInvoke(MonoBehaviour target)
        {
            invokes.RemoveAll(i => i.target == target);
        }
    }
}
