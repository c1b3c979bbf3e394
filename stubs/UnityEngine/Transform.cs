// Stand-in for the Unity engine (UnityEngine): Transform, every GameObject's place in the hierarchy.
// It keeps local position, rotation and scale; the world values are worked out through the parents'
// matrices, and setting a world value sets the local one that gives it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> childList = new List<Transform>();
        Vector3 mLocalPosition = Vector3.zero;
        Quaternion mLocalRotation = Quaternion.identity;
        Vector3 mLocalScale = Vector3.one;

        public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
        public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
        public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }

        public Vector3 localEulerAngles
        {
            get { return mLocalRotation.eulerAngles; }
            set { mLocalRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? mLocalPosition : parentTransform.TransformPoint(mLocalPosition); }
            set { mLocalPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? mLocalRotation : parentTransform.rotation * mLocalRotation; }
            set { mLocalRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(mLocalPosition, mLocalRotation, mLocalScale);
                return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public Vector3 TransformPoint(Vector3 position) { return localToWorldMatrix.MultiplyPoint3x4(position); }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 position) { return worldToLocalMatrix.MultiplyPoint3x4(position); }
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

        // Setting the parent keeps the world position and rotation, and the world scale as far as it can.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (value == parentTransform) return;
                for (Transform t = value; t != null; t = t.parentTransform)
                {
                    if (t == this) { Debug.LogError("Can't make '" + name + "' a child of itself or of its own child."); return; }
                }
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = LossyScale();
                gameObject.ChangeActivity(delegate
                {
                    if (parentTransform != null) parentTransform.childList.Remove(this);
                    parentTransform = value;
                    if (parentTransform != null) parentTransform.childList.Add(this);
                    position = worldPosition;
                    rotation = worldRotation;
                    Vector3 parentScale = parentTransform == null ? Vector3.one : parentTransform.LossyScale();
                    mLocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
                });
            }
        }

        /// <summary>
        /// Multiplies the local scales up the parent chain and ignores every rotation, so under a
        /// rotated parent with uneven scale this differs from Unity's lossyScale, which also takes
        /// the parents' rotations into account.
        /// </summary>
        Vector3 LossyScale()
        {
            Vector3 s = mLocalScale;
            for (Transform t = parentTransform; t != null; t = t.parentTransform) s = new Vector3(s.x * t.mLocalScale.x, s.y * t.mLocalScale.y, s.z * t.mLocalScale.z);
            return s;
        }

        static float Divide(float a, float b) { return b == 0f ? a : a / b; }

        public int childCount { get { return childList.Count; } }

        public Transform GetChild(int index) { return childList[index]; }

        public void DetachChildren()
        {
            foreach (Transform child in childList.ToArray()) child.parent = null;
        }

        // A child's name, or a path "B/C" down through the children; inactive ones count.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.FindDirect(part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }

        internal Transform FindDirect(string name)
        {
            foreach (Transform child in childList) if (child.name == name) return child;
            return null;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(direction);
        }

        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
            if (relativeTo == Space.Self) mLocalRotation = mLocalRotation * q;
            else rotation = q * rotation;
        }
    }

    public enum Space
    {
        World = 0,
        Self = 1
    }
}
