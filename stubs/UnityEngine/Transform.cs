// Stand-in for the Unity engine, written from this project's calls: Transform (hierarchy, local and world
// position, rotation and scale) and RectTransform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 m_LocalPosition = Vector3.zero;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        internal void TakeOver(Transform old)
        {
            m_GameObject = old.m_GameObject;
            m_Parent = old.m_Parent;
            m_LocalPosition = old.m_LocalPosition; m_LocalRotation = old.m_LocalRotation; m_LocalScale = old.m_LocalScale;
            children.AddRange(old.children);
            foreach (Transform c in children) c.m_Parent = this;
            if (m_Parent != null) m_Parent.children[m_Parent.children.IndexOf(old)] = this;
            old.children.Clear();
            old.destroyed = true;
        }

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }
        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.m_Parent) if (t == parent) return true;
            return false;
        }

        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in cur.children) if (c.m_GameObject.name == part) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot set a parent that is a child of this transform"); return; }
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            bool was = m_GameObject.activeInHierarchy;
            Engine.Reparent(this, p);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            bool now = m_GameObject.activeInHierarchy;
            if (!was && now) Engine.ActivateTree(m_GameObject);
            else if (was && !now) Engine.DeactivateTree(m_GameObject);
        }
        internal void RawSetParent(Transform p)
        {
            if (m_Parent != null) m_Parent.children.Remove(this);
            m_Parent = p;
            if (p != null) p.children.Add(this);
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value.normalized; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        /// <summary>
        /// lossyScale is a component-wise product of the local scales that ignores rotation, unlike
        /// Unity, which accounts for rotated parents, so results differ under a rotated,
        /// non-uniformly scaled parent.
        /// </summary>
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent == null ? local : m_Parent.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(m_LocalRotation) * (q - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }
        // Rotations are relative to the object's own axes (Space.Self), as Unity's default.
        public void Rotate(Vector3 eulers) => localRotation = m_LocalRotation * Quaternion.Euler(eulers);
        public void Rotate(Vector3 axis, float angle) => localRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// This stub has no anchors or pivot: anchoredPosition is just the x and y of
        /// localPosition, unlike Unity, which measures it from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector2 sizeDelta;
        internal RectTransform() { }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
