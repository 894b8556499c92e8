// Stand-in for UnityEngine's Joint, ConfigurableJoint and SoftJointLimit (plain physics, not Unity's): each fixed step the joints,
// solved together in several sweeps, keep each anchor within the limit of the point where it met the connected body (or the
// world), moving the bodies by their inverse masses and removing the velocity that pulls them apart. Rotation is not constrained.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps only limit; Unity's SoftJointLimit also carries further settings such as bounciness,
    /// which this stub lacks.
    /// </summary>
    public struct SoftJointLimit
    {
        public float limit { get; set; }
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
        public Vector3 connectedAnchor
        {
            get => mConnectedAnchor;
            set { mConnectedAnchor = value; mAnchored = mAnchorSet = true; }
        }

        internal virtual void HostLimits(out ConfigurableJointMotion x, out ConfigurableJointMotion y, out ConfigurableJointMotion z, out float limit)
        {
            x = y = z = ConfigurableJointMotion.Locked;
            limit = 0f;
        }

        internal override void HostCloned()
        {
            if (!mAnchorSet) mAnchored = false;
        }

        internal sealed class Body
        {
            public Rigidbody rb;
            public Vector3 p0, p, v0, v;
            public float w;
            public bool masked;
        }

        internal sealed class Row
        {
            public Body a, b;
            public Vector3 offA, offB, fixedB;
            public Quaternion q, qi;
            public ConfigurableJointMotion mx, my, mz;
            public float limit;
            public bool round;
        }

        // The joints of a physics step, gathered once (anchors, limits, bodies); HostSolve works on copies of the bodies'
        // positions and velocities. Per solver iteration (the largest solverIterationCount of the bodies concerned) a sweep
        // each way of projections, each moving the two bodies by their inverse masses to meet the joint and removing the
        // velocity that pulls them apart.
        internal sealed class HostSet
        {
            internal readonly List<Row> rows = new List<Row>();
            internal readonly List<Body> bodies = new List<Body>();
            internal int iterations = 1;
        }

        internal static HostSet HostGather(List<Joint> joints)
        {
            HostSet set = new HostSet();
            var index = new Dictionary<Rigidbody, Body>(ReferenceEqualityComparer.Instance);
            foreach (Joint j in joints)
            {
                Rigidbody a = j != null ? j.GetComponent<Rigidbody>() : null;
                if (a == null) continue;
                Rigidbody b = j.mConnectedBody != null && j.mConnectedBody.gameObject.activeInHierarchy ? j.mConnectedBody : null;
                Row r = new Row();
                j.HostLimits(out r.mx, out r.my, out r.mz, out r.limit);
                if (r.mx == ConfigurableJointMotion.Free && r.my == ConfigurableJointMotion.Free && r.mz == ConfigurableJointMotion.Free) continue;
                Vector3 pa = a.transform.TransformPoint(j.anchor);
                if (!j.mAnchored)
                {
                    j.mConnectedAnchor = b != null ? b.transform.InverseTransformPoint(pa) : pa;
                    j.mAnchored = true;
                }
                r.a = Get(set, index, a);
                r.offA = pa - a.position;
                if (b != null) { r.b = Get(set, index, b); r.offB = b.transform.TransformPoint(j.mConnectedAnchor) - b.position; }
                else r.fixedB = j.mConnectedAnchor;
                r.q = a.transform.rotation;
                r.qi = Quaternion.Inverse(r.q);
                r.round = r.mx == ConfigurableJointMotion.Limited && r.my == ConfigurableJointMotion.Limited && r.mz == ConfigurableJointMotion.Limited;
                set.iterations = Math.Max(set.iterations, Math.Max(a.solverIterationCount, b != null ? b.solverIterationCount : 1));
                set.rows.Add(r);
            }
            return set;
        }

        static Body Get(HostSet set, Dictionary<Rigidbody, Body> index, Rigidbody rb)
        {
            if (!index.TryGetValue(rb, out Body b)) { index[rb] = b = new Body { rb = rb }; set.bodies.Add(b); }
            return b;
        }

        /// <summary>
        /// Unity leaves joints to its physics engine, but this stub corrects them itself. It shifts
        /// working copies of positions and velocities, then applies only the net change to each
        /// body with positive inverse mass, waking sleeping ones first.
        /// </summary>
        internal static void HostSolve(HostSet set)
        {
            if (set.rows.Count == 0) return;
            foreach (Body b in set.bodies)
            {
                b.p0 = b.p = b.rb.position;
                b.v0 = b.v = b.rb.HostVelocity;
                b.w = b.rb.HostInvMass;
                b.masked = (b.rb.constraints & RigidbodyConstraints.FreezePosition) != 0;
            }
            List<Row> rows = set.rows;
            for (int it = 0; it < 2 * set.iterations; it++)
            {
                float worst = 0f;
                for (int k = 0; k < rows.Count; k++) worst = Math.Max(worst, Project(rows[(it & 1) == 0 ? k : rows.Count - 1 - k]));
                if (worst < 1e-3f) break;
            }
            foreach (Body b in set.bodies)
            {
                if (b.w <= 0f || (b.p == b.p0 && b.v == b.v0)) continue;
                if (b.rb.HostSleeping) b.rb.WakeUp();
                b.rb.HostPush(b.p - b.p0);
                b.rb.HostAddVelocity(b.v - b.v0);
            }
        }

        static float Project(Row r)
        {
            Body A = r.a, B = r.b;
            float wa = A.w, wb = B != null ? B.w : 0f, w = wa + wb;
            if (w <= 0f) return 0f;
            float dx = A.p.x + r.offA.x, dy = A.p.y + r.offA.y, dz = A.p.z + r.offA.z;
            if (B != null) { dx -= B.p.x + r.offB.x; dy -= B.p.y + r.offB.y; dz -= B.p.z + r.offB.z; }
            else { dx -= r.fixedB.x; dy -= r.fixedB.y; dz -= r.fixedB.z; }
            float lim = Math.Max(0f, r.limit), c;
            Vector3 n;
            if (r.round)
            {
                float len2 = dx * dx + dy * dy + dz * dz;
                if (len2 <= lim * lim) return 0f;
                float len = (float)Math.Sqrt(len2);
                c = len - lim;
                n = new Vector3(-dx / len, -dy / len, -dz / len);
            }
            else
            {
                Vector3 local = r.qi * new Vector3(dx, dy, dz), target = local, limited = Vector3.zero;
                for (int i = 0; i < 3; i++)
                {
                    ConfigurableJointMotion m = i == 0 ? r.mx : i == 1 ? r.my : r.mz;
                    if (m == ConfigurableJointMotion.Locked) target[i] = 0f;
                    else if (m == ConfigurableJointMotion.Limited) limited[i] = local[i];
                }
                float len = limited.magnitude;
                if (len > lim)
                    for (int i = 0; i < 3; i++)
                        if (limited[i] != 0f) target[i] = local[i] * lim / len;
                Vector3 corr = r.q * (target - local);
                c = corr.magnitude;
                if (c < 1e-5f) return c;
                n = corr / c;
            }
            Vector3 va = A.v, vb = B != null ? B.v : Vector3.zero;
            float vn = n.x * (va.x - vb.x) + n.y * (va.y - vb.y) + n.z * (va.z - vb.z), jv = vn < 0f ? -vn / w : 0f;
            Move(A, n, c * wa / w, jv * wa);
            if (B != null) Move(B, n, -c * wb / w, -jv * wb);
            return c;
        }

        static void Move(Body b, Vector3 n, float dp, float dv)
        {
            if (b.w <= 0f) return;
            Vector3 p = new Vector3(n.x * dp, n.y * dp, n.z * dp), v = new Vector3(n.x * dv, n.y * dv, n.z * dv);
            if (b.masked) { p = b.rb.HostMask(p); v = b.rb.HostMask(v); }
            b.p = new Vector3(b.p.x + p.x, b.p.y + p.y, b.p.z + p.z);
            if (dv != 0f) b.v = new Vector3(b.v.x + v.x, b.v.y + v.y, b.v.z + v.z);
        }
    }

    public class ConfigurableJoint : Joint
    {
        public ConfigurableJointMotion xMotion { get; set; }
        public ConfigurableJointMotion yMotion { get; set; }
        public ConfigurableJointMotion zMotion { get; set; }
        public SoftJointLimit linearLimit { get; set; }

        public ConfigurableJoint() { xMotion = yMotion = zMotion = ConfigurableJointMotion.Free; }

        internal override void HostLimits(out ConfigurableJointMotion x, out ConfigurableJointMotion y, out ConfigurableJointMotion z, out float limit)
        {
            x = xMotion; y = yMotion; z = zMotion;
            limit = linearLimit.limit;
        }
    }
}
