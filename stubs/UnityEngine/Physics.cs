// Stand-in for UnityEngine's physics (Unity cannot be had here): axis-aligned box colliders, trigger messages, sphere queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool enabledValue = true;
        public bool enabled { get { return enabledValue; } set { if (!value) { Physics.forget(this); } enabledValue = value; } }
        public bool isTrigger { get; set; }
        /// <summary>
        /// Colliders other than BoxCollider have no box here, so they never hit a query or a
        /// trigger.
        /// </summary>
        internal virtual bool box(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>
        /// The transform's rotation is ignored, so the box stays aligned with the world axes, while
        /// Unity's BoxCollider turns with its object.
        /// </summary>
        internal override bool box(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.position + Vector3.Scale(center, s);
            Vector3 h = Vector3.Scale(size, s) * 0.5f;
            h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
            min = c - h; max = c + h;
            return true;
        }
    }

    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    /// <summary>
    /// This only stores its settings: nothing moves or falls, because no body is simulated.
    /// </summary>
    public sealed class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
    }

    public class Physics
    {
        public const int AllLayers = -1;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static Physics() { Player.onReset += () => touching = new HashSet<(Collider, Collider)>(); }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> hits = new List<Collider>();
            foreach (Collider c in colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.box(out Vector3 min, out Vector3 max)) { continue; }
                Vector3 p = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                if ((p - position).sqrMagnitude <= radius * radius) { hits.Add(c); }
            }
            return hits.ToArray();
        }
        public static bool CheckSphere(Vector3 position, float radius) { return OverlapSphere(position, radius).Length > 0; }
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return OverlapSphere(position, radius, layerMask).Length > 0; }

        // enabled colliders on active scene objects, in creation order
        static List<Collider> colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Player.liveSceneObjects())
            {
                if (!go.activeInHierarchy) { continue; }
                foreach (Component c in go.components) { if (c is Collider col && col.enabled && !col.dead) { list.Add(col); } }
            }
            return list;
        }

        // a disabled collider leaves its pairs silently, so enabling it again gives new OnTriggerEnter messages
        internal static void forget(Collider c) { touching.RemoveWhere(p => p.Item1 == c || p.Item2 == c); }

        // colliders of one body never trigger each other: under the same Rigidbody, or one inside the other without any
        static bool sameBody(Transform a, Transform b)
        {
            Transform ra = body(a), rb = body(b);
            if (ra != null || rb != null) { return ra == rb; }
            return a.IsChildOf(b) || b.IsChildOf(a);
        }
        static Transform body(Transform t)
        {
            for (; t != null; t = t.parentValue) { if (t.gameObject.GetComponent<Rigidbody>() != null) { return t; } }
            return null;
        }

        // one physics step: OnTriggerEnter / OnTriggerExit for pairs that start / stop overlapping
        internal static void step()
        {
            // Only Enter and Exit are sent, while Unity also sends OnTriggerStay for every
            // overlapping pair on each physics step.
            List<Collider> all = colliders();
            int n = all.Count;
            Vector3[] mins = new Vector3[n], maxs = new Vector3[n];
            bool[] ok = new bool[n];
            for (int i = 0; i < n; i++) { ok[i] = all[i].box(out mins[i], out maxs[i]); }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider, string)> events = new List<(Collider, Collider, string)>();
            for (int i = 0; i < n; i++)
            {
                if (!ok[i]) { continue; }
                for (int j = i + 1; j < n; j++)
                {
                    // A pair needs only one trigger here. Unity also needs a Rigidbody on at least
                    // one of the two before it sends trigger messages.
                    if (!ok[j] || !(all[i].isTrigger || all[j].isTrigger) || sameBody(all[i].transform, all[j].transform)) { continue; }
                    bool overlap = mins[i].x < maxs[j].x && mins[j].x < maxs[i].x && mins[i].y < maxs[j].y && mins[j].y < maxs[i].y
                        && mins[i].z < maxs[j].z && mins[j].z < maxs[i].z;
                    if (!overlap) { continue; }
                    (Collider, Collider) pair = (all[i], all[j]);
                    now.Add(pair);
                    if (!touching.Contains(pair)) { events.Add((all[i], all[j], "OnTriggerEnter")); }
                }
            }
            HashSet<Collider> live = new HashSet<Collider>(all);
            foreach ((Collider a, Collider b) in touching)
            {
                // a pair whose collider got disabled, deactivated or destroyed is dropped without a message
                if (!now.Contains((a, b)) && live.Contains(a) && live.Contains(b)) { events.Add((a, b, "OnTriggerExit")); }
            }
            touching = now;
            foreach ((Collider a, Collider b, string message) in events)
            {
                Player.sendAll(a.gameObject, message, b);
                Player.sendAll(b.gameObject, message, a);
            }
        }
    }
}
