// Stands in for Unity's Transform and RectTransform: parent, children, positions, scale, sibling order (world position = parent's + local).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        Vector3 localPos, localScl = Vector3.one;
        Quaternion localRot = Quaternion.identity;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.position + localPos; }
            set { localPos = parentT == null ? value : value - parentT.position; }
        }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        internal Quaternion rotation { get { return parentT == null ? localRot : parentT.rotation * localRot; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        internal Vector3 lossyScale { get { return parentT == null ? localScl : Mul(parentT.lossyScale, localScl); } }
        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        internal Transform root { get { return parentT == null ? this : parentT.root; } }
        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public void SetParent(Transform parent) { SetParent(parent, true); }
        // Keeps the world position and scale when worldPositionStays; moving under an inactive parent disables, as in Unity.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentT) return;
            for (Transform p = parent; p != null; p = p.parentT) if (p == this) return;
            Vector3 wp = position, ws = lossyScale;
            bool was = go.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this);
            parentT = parent;
            if (parent != null) parent.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            bool now = go.activeInHierarchy;
            if (was && !now) World.Deactivate(go);
            else if (!was && now) World.Activate(go);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
        // Finds a child by name, or a path "a/b" down the children.
        public Transform FindChild(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.go.name == part) { next = c; break; }
                if ((t = next) == null) return null;
            }
            return t;
        }
        public void SetAsFirstSibling() { if (parentT != null) { parentT.children.Remove(this); parentT.children.Insert(0, this); } }
        public void SetAsLastSibling() { if (parentT != null) { parentT.children.Remove(this); parentT.children.Add(this); } }

        public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }
        public void Rotate(Vector3 axis, float angle) { localRot = localRot * Quaternion.AngleAxis(angle, axis); }
    }

    // Anchors are taken as centred: anchoredPosition is the local position; rect is the size around the pivot.
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector2 sizeDelta { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
    }
}
