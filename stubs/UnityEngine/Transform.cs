// A stand-in for the Unity engine: the transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal List<Transform> Siblings => parentTransform != null ? parentTransform.children : Engine.roots.Contains(this) ? Engine.roots : null;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        /// <summary>Moves this under a new parent and keeps its place, turn and size in the world.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            Siblings?.Remove(this);
            parentTransform = newParent;
            (newParent != null ? newParent.children : Engine.roots).Add(this);
            position = worldPosition;
            rotation = worldRotation;
            Vector3 parentScale = newParent != null ? newParent.lossyScale : Vector3.one;
            localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
        }

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set
            {
                // As in the engine, a rotation is stored normalized, and one without length counts as none.
                float length = (float)Math.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w);
                value = length < 1e-6f ? Quaternion.identity : new Quaternion(value.x / length, value.y / length, value.z / length, value.w / length);
                localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
            }
        }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position), scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void Translate(Vector3 translation) => position = position + rotation * translation;

        public int GetSiblingIndex() => Siblings?.IndexOf(this) ?? 0;

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = Siblings;
            if (siblings != null)
            {
                siblings.Remove(this);
                siblings.Insert(Math.Clamp(index, 0, siblings.Count), this);
            }
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            // Here anchoredPosition just reads and writes the x and y of localPosition, and
            // sizeDelta affects nothing. In Unity, anchoredPosition is the pivot's offset from the
            // anchor reference point, so it equals localPosition only when anchors and pivot sit
            // at the parent's centre.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
