// Stand-in for UnityEngine's Transform, RectTransform and Space (Unity cannot be had here): hierarchy and local/world space.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent and child hierarchy of local position, rotation and scale, and derives world
    /// values by walking up the parent chain. SetParent keeps world placement by default and then
    /// refreshes the scripts of the moved tree.
    /// </summary>
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lpos = Vector3.zero, lscale = Vector3.one;
        Quaternion lrot = Quaternion.identity;

        #region Hierarchy
        public Transform parent { get { return parentValue; } set { SetParent(value, true); } }
        public Transform root { get { return parentValue == null ? this : parentValue.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentValue) { if (t == p) { return true; } }
            return false;
        }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentValue) { return; }
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot parent '" + name + "' under its own child"); return; }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            attachTo(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(div(scale.x, ps.x), div(scale.y, ps.y), div(scale.z, ps.z));
            }
            Player.refreshTree(gameObject);
        }
        static float div(float a, float b) { return b == 0 ? a : a / b; }

        internal void attachTo(Transform p)
        {
            if (parentValue != null) { parentValue.children.Remove(this); }
            parentValue = p;
            if (p != null) { p.children.Add(this); }
        }

        // hands hierarchy and placement over to a replacing transform (AddComponent<RectTransform>)
        internal void moveInto(Transform t)
        {
            t.lpos = lpos; t.lrot = lrot; t.lscale = lscale;
            t.parentValue = parentValue;
            if (parentValue != null) { parentValue.children[parentValue.children.IndexOf(this)] = t; }
            foreach (Transform c in children) { c.parentValue = t; t.children.Add(c); }
            children.Clear();
            parentValue = null;
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) { if (c.name == part && !c.dead) { next = c; break; } }
                if (next == null) { return null; }
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
        #endregion

        #region Space
        public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
        public Quaternion localRotation { get { return lrot; } set { lrot = value; } }
        public Vector3 localScale { get { return lscale; } set { lscale = value; } }
        public Vector3 localEulerAngles { get { return lrot.eulerAngles; } set { lrot = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentValue == null ? lpos : parentValue.TransformPoint(lpos); }
            set { lpos = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentValue == null ? lrot : parentValue.rotation * lrot; }
            set { lrot = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentValue == null ? lscale : Vector3.Scale(parentValue.lossyScale, lscale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lrot * Vector3.Scale(lscale, p) + lpos;
            return parentValue == null ? v : parentValue.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(lrot) * ((parentValue == null ? p : parentValue.InverseTransformPoint(p)) - lpos);
            return new Vector3(div(v.x, lscale.x), div(v.y, lscale.y), div(v.z, lscale.z));
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }
        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) { lrot = lrot * q; } else { rotation = q * rotation; }
        }
        #endregion
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            // Reads plain local x and y, whereas Unity measures anchoredPosition from the anchor
            // reference point, which this stub does not model.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
