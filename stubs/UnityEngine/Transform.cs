// Stands in for UnityEngine.Transform and RectTransform: the hierarchy, Find with paths, local and world
// position, rotation and scale, and the RectTransform layout values the scripts read and write.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{

    /// <summary>
    /// Keeps each object's parent, child list and local position, rotation and scale, and works out
    /// world position, rotation and scale by walking up the parents on every read. SetParent moves
    /// a root object in or out of World's scene root lists, then has World send any enable or
    /// disable messages the move causes; RectTransform adds only a size delta on top.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform> ();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        public Transform parent {
            get { return m_Parent; }
            set { SetParent (value, true); }
        }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild (int index) { return m_Children [index]; }
        public IEnumerator GetEnumerator () { return new List<Transform> (m_Children).GetEnumerator (); }

        public void SetParent (Transform parent) { SetParent (parent, true); }
        public void SetParent (Transform parent, bool worldPositionStays)
        {
            if (parent == m_Parent) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            GameObject go = m_GameObject;
            bool wasActive = go.activeInHierarchy;
            bool wasLive = World.IsLive (go);
            World.SceneData scene = World.SceneOf (go);
            if (m_Parent != null) m_Parent.m_Children.Remove (this);
            else World.RemoveRoot (go);
            m_Parent = parent;
            if (parent != null) parent.m_Children.Add (this);
            else World.AddRoot (go, scene);
            if (worldPositionStays) {
                position = pos;
                rotation = rot;
                Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
                m_LocalScale = new Vector3 (Div (scale.x, ps.x), Div (scale.y, ps.y), Div (scale.z, ps.z));
            }
            World.ParentChanged (go, wasActive, wasLive);
        }
        static float Div (float a, float b) { return b != 0f ? a / b : a; }

        // A child by name or by path ("a/b/c"), inactive ones included.
        public Transform Find (string name)
        {
            Transform current = this;
            foreach (string part in name.Split ('/')) {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform child in current.m_Children)
                    if (!child.m_Destroyed && child.m_GameObject.name == part) { next = child; break; }
                if (next == null) return null;
                current = next;
            }
            return current;
        }
        public Transform FindChild (string name) { return Find (name); }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler (value); } }

        public Vector3 position {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint (m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint (value); }
        }
        public Quaternion rotation {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse (m_Parent.rotation) * value; }
        }
        public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale (m_Parent.lossyScale, m_LocalScale); } }


        public Vector3 TransformPoint (Vector3 point)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale (m_LocalScale, point);
            return m_Parent == null ? p : m_Parent.TransformPoint (p);
        }
        public Vector3 InverseTransformPoint (Vector3 point)
        {
            Vector3 p = m_Parent == null ? point : m_Parent.InverseTransformPoint (point);
            p = Quaternion.Inverse (m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3 (Div (p.x, m_LocalScale.x), Div (p.y, m_LocalScale.y), Div (p.z, m_LocalScale.z));
        }


        public void Rotate (Vector3 eulers) { m_LocalRotation = m_LocalRotation * Quaternion.Euler (eulers); }
        public void Rotate (float xAngle, float yAngle, float zAngle) { Rotate (new Vector3 (xAngle, yAngle, zAngle)); }

        internal virtual void CopyFrom (Transform other)
        {
            m_LocalPosition = other.m_LocalPosition;
            m_LocalRotation = other.m_LocalRotation;
            m_LocalScale = other.m_LocalScale;
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        /// <summary>
        /// Only a size delta is stored: unlike Unity's RectTransform, there is no sizeDelta, rect,
        /// anchor or pivot property.
        /// </summary>
        Vector2 m_SizeDelta = new Vector2 (100f, 100f);

        public Vector2 anchoredPosition {
            get { return new Vector2 (m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3 (value.x, value.y, m_LocalPosition.z); }
        }
        // The anchors here always sit together, so the size is the size delta.
        public void SetSizeWithCurrentAnchors (Axis axis, float size)
        {
            if (axis == Axis.Horizontal) m_SizeDelta.x = size;
            else m_SizeDelta.y = size;
        }

        internal override void CopyFrom (Transform other)
        {
            base.CopyFrom (other);
            if (other is RectTransform r) m_SizeDelta = r.m_SizeDelta;
        }
    }
}
