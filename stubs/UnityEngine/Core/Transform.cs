// Stand-in for UnityEngine.Transform: local position/rotation/scale in a parent hierarchy, world values composed from them,
// parenting that keeps the world pose, child lookup and enumeration.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 mLocalPosition = Vector3.zero;
        internal Quaternion mLocalRotation = Quaternion.identity;
        internal Vector3 mLocalScale = Vector3.one;
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();

        protected Transform() { }

        public Vector3 localPosition { get => mLocalPosition; set => mLocalPosition = value; }
        public Quaternion localRotation { get => mLocalRotation; set => mLocalRotation = value; }
        public Vector3 localScale { get => mLocalScale; set => mLocalScale = value; }

        public Vector3 position
        {
            get => mParent is null ? mLocalPosition : mParent.TransformPoint(mLocalPosition);
            set => mLocalPosition = mParent is null ? value : mParent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => mParent is null ? mLocalRotation : mParent.rotation * mLocalRotation;
            set => mLocalRotation = mParent is null ? value : Quaternion.Inverse(mParent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Multiplies the scales down the parent chain component by component and ignores rotation.
        /// Unity derives lossyScale from the full world matrix, so the two differ when a rotated
        /// child sits under a non-uniformly scaled parent.
        /// </summary>
        public Vector3 lossyScale => mParent is null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, p);
            return mParent is null ? local : mParent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = mParent is null ? p : mParent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(mLocalRotation) * (local - mLocalPosition);
            return new Vector3(Div(v.x, mLocalScale.x), Div(v.y, mLocalScale.y), Div(v.z, mLocalScale.z));
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public void Rotate(Vector3 eulerAngles) => Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z);
        public void Rotate(float xAngle, float yAngle, float zAngle) => mLocalRotation = mLocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        public Transform parent { get => mParent; set => SetParent(value, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent is not null && parent.mDestroyed) parent = null;
            if (ReferenceEquals(parent, mParent)) return;
            for (Transform p = parent; p is not null; p = p.mParent)
                if (ReferenceEquals(p, this))
                {
                    Debug.LogError("Cannot make '" + name + "' a child of its own descendant");
                    return;
                }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            mParent?.mChildren.Remove(this);
            mParent = null;
            if (parent is not null) HostLink(parent);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = parent is null ? Vector3.one : parent.lossyScale;
                mLocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            mGameObject.HostRefresh();
        }

        internal void HostLink(Transform parent)
        {
            mParent = parent;
            parent.mChildren.Add(this);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.mParent is not null) t = t.mParent;
                return t;
            }
        }

        public int childCount => mChildren.Count;
        public Transform GetChild(int index) => mChildren[index];

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.mChildren)
                    if (!c.mDestroyed && c.mGameObject.mName == part) { next = c; break; }
                if (next is null) return null;
                t = next;
            }
            return t;
        }

        /// <summary>
        /// Enumerates a copy of the child list taken at the call, so reparenting during the loop
        /// changes nothing the loop sees. Unity's enumerator reads the live children by index.
        /// </summary>
        public IEnumerator GetEnumerator() => mChildren.ToArray().GetEnumerator();
    }
}
