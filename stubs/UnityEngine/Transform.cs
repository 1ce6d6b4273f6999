// Stand-in for the Unity engine: the transform hierarchy (position, rotation, scale, parent).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 localEuler;
        Quaternion localRot = Quaternion.identity;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            // Moving under an inactive parent, or out from under one, sends no OnEnable or
            // OnDisable here, unlike Unity.
            set
            {
                // The world position, rotation and scale are kept, as in Unity.
                Vector3 pos = position, scale = lossyScale;
                Quaternion rot = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = pos;
                rotation = rot;
                Vector3 ps = value != null ? value.lossyScale : Vector3.one;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; localEuler = value.eulerAngles; }
        }

        public Vector3 localEulerAngles
        {
            get { return localEuler; }
            set
            {
                localEuler = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360));
                localRot = Quaternion.Euler(value);
            }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        /// <summary>Read back in 0..360.</summary>
        public Vector3 eulerAngles
        {
            get { return parentTransform == null ? localEuler : rotation.eulerAngles; }
            set { if (parentTransform == null) localEulerAngles = value; else rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }

        public void Rotate(float x, float y, float z) { localRotation = localRot * Quaternion.Euler(x, y, z); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }
}
