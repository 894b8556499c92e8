// Stand-in for UnityEngine's Joint, ConfigurableJoint and SoftJointLimit (plain physics, not Unity's): each fixed step the joint
// keeps its anchor within the limit of the point where it met the connected body (or the world), moving both bodies by
// their inverse masses and removing the velocity that pulls them apart. Rotation is not constrained.
using System;

namespace UnityEngine
{
    public struct SoftJointLimit
    {
        public float limit { get; set; }
        public float spring { get; set; }
        public float damper { get; set; }
        public float bounciness { get; set; }
    }

    public class Joint : Component
    {
        Rigidbody mConnectedBody;
        Vector3 mConnectedAnchor;
        bool mAnchored, mAnchorSet;

        public Rigidbody connectedBody
        {
            get => mConnectedBody;
            set { mConnectedBody = value; if (!mAnchorSet) mAnchored = false; }
        }
        public Vector3 anchor { get; set; }
        public Vector3 axis { get; set; } = Vector3.right;
        public Vector3 connectedAnchor
        {
            get => mConnectedAnchor;
            set { mConnectedAnchor = value; mAnchored = mAnchorSet = true; }
        }
        public float breakForce { get; set; } = float.PositiveInfinity;
        public float breakTorque { get; set; } = float.PositiveInfinity;

        internal virtual void HostLimits(out ConfigurableJointMotion x, out ConfigurableJointMotion y, out ConfigurableJointMotion z, out float limit)
        {
            x = y = z = ConfigurableJointMotion.Locked;
            limit = 0f;
        }

        internal override void HostCloned()
        {
            if (!mAnchorSet) mAnchored = false;
        }

        internal void HostSolve()
        {
            Rigidbody a = GetComponent<Rigidbody>();
            if (a == null) return;
            Rigidbody b = mConnectedBody != null && mConnectedBody.gameObject.activeInHierarchy ? mConnectedBody : null;
            HostLimits(out ConfigurableJointMotion mx, out ConfigurableJointMotion my, out ConfigurableJointMotion mz, out float limit);
            if (mx == ConfigurableJointMotion.Free && my == ConfigurableJointMotion.Free && mz == ConfigurableJointMotion.Free) return;
            Vector3 pa = a.transform.TransformPoint(anchor);
            if (!mAnchored)
            {
                mConnectedAnchor = b != null ? b.transform.InverseTransformPoint(pa) : pa;
                mAnchored = true;
            }
            Vector3 pb = b != null ? b.transform.TransformPoint(mConnectedAnchor) : mConnectedAnchor;
            float wa = a.HostInvMass;
            float wb = b != null ? b.HostInvMass : 0f;
            if (wa + wb <= 0f) return;

            Quaternion q = a.transform.rotation;
            Quaternion qi = Quaternion.Inverse(q);
            Vector3 local = qi * (pa - pb);
            Vector3 target = local;
            ConfigurableJointMotion[] m = { mx, my, mz };
            Vector3 limited = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (m[i] == ConfigurableJointMotion.Locked) target[i] = 0f;
                else if (m[i] == ConfigurableJointMotion.Limited) limited[i] = local[i];
            }
            float len = limited.magnitude, lim = Math.Max(0f, limit);
            if (len > lim)
                for (int i = 0; i < 3; i++)
                    if (m[i] == ConfigurableJointMotion.Limited) target[i] = local[i] * lim / len;
            Vector3 corr = q * (target - local);
            float c = corr.magnitude;
            if (c < 1e-5f) return;
            if (a.HostSleeping) a.WakeUp();
            if (b != null && b.HostSleeping) b.WakeUp();
            float w = wa + wb;
            a.HostPush(corr * (wa / w));
            if (b != null) b.HostPush(corr * (-wb / w));
            Vector3 n = corr / c;
            float vn = Vector3.Dot(a.HostVelocity - (b != null ? b.HostVelocity : Vector3.zero), n);
            if (vn < 0f)
            {
                float j = -vn / w;
                a.HostAddVelocity(n * (j * wa));
                if (b != null) b.HostAddVelocity(n * (-j * wb));
            }
        }
    }

    public class ConfigurableJoint : Joint
    {
        public ConfigurableJointMotion xMotion { get; set; }
        public ConfigurableJointMotion yMotion { get; set; }
        public ConfigurableJointMotion zMotion { get; set; }
        public SoftJointLimit linearLimit { get; set; }
        public Vector3 secondaryAxis { get; set; } = Vector3.up;

        public ConfigurableJoint() { xMotion = yMotion = zMotion = ConfigurableJointMotion.Free; }

        internal override void HostLimits(out ConfigurableJointMotion x, out ConfigurableJointMotion y, out ConfigurableJointMotion z, out float limit)
        {
            x = xMotion; y = yMotion; z = zMotion;
            limit = linearLimit.limit;
        }
    }
}
