// A stand-in for the game engine (see README.md): transforms and UI rectangles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform m_parent;
        [NonSerialized] internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return m_parent; } }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            point = localPosition + localRotation * Vector3.Scale(localScale, point);
            return m_parent == null ? point : m_parent.TransformPoint(point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (m_parent != null)
                point = m_parent.InverseTransformPoint(point);
            point = Quaternion.Inverse(localRotation) * (point - localPosition);
            return new Vector3(point.x / localScale.x, point.y / localScale.y, point.z / localScale.z);
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            if (m_parent != null)
                m_parent.m_children.Remove(this);
            m_parent = parent;
            if (parent != null)
                parent.m_children.Add(this);
            // Only position and rotation are kept, and localScale is left as it was, where Unity
            // also adjusts the scale to keep the world scale.
            if (worldPositionStays)
            {
                position = oldPosition;
                rotation = oldRotation;
            }
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
        }
    }

    // A size around a centred pivot, placed by its local position.
    public class RectTransform : Transform
    {
        public enum Edge { Left, Top }

        public Vector2 sizeDelta;

        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }

        // Bottom-left, top-left, top-right, bottom-right.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y));
            fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height));
            fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height));
            fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y));
        }

        /// <summary>
        /// Unlike Unity, no anchors are set: only size and local position are written, and both
        /// pivots are taken as centred.
        /// </summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            Vector2 parentSize = ((RectTransform)parent).sizeDelta;
            if (edge == Edge.Left)
            {
                sizeDelta.x = size;
                localPosition.x = -parentSize.x / 2 + inset + size / 2;
            }
            else
            {
                sizeDelta.y = size;
                localPosition.y = parentSize.y / 2 - inset - size / 2;
            }
        }
    }
}
