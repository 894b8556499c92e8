// Stand-in for UnityEngine's Rigidbody (plain physics, not Unity's): each fixed step integrates gravity, forces, drag and
// velocities into its Transform, honours constraints, sleeps when still; inertia is taken as the mass.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        const float SleepSpeed = 0.14f;
        const int SleepSteps = 25;
        const float MaxAngularVelocity = 7f;

        Vector3 mVelocity, mAngularVelocity;
        float mMass = 1f;
        bool mKinematic, mSleeping;
        int mStill;
        Vector3 mAccel, mDeltaV, mAngAccel, mDeltaW;
        Vector3 mLastPos, mKinVel;
        bool mHasLast;

        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        /// <summary>
        /// This class only stores the setting and never reads it, whereas Unity uses it to smooth
        /// the rendered Transform between fixed steps.
        /// </summary>
        public RigidbodyInterpolation interpolation { get; set; }
        public bool detectCollisions { get; set; } = true;
        public int solverIterationCount { get; set; } = 6;

        public Vector3 velocity
        {
            get => mVelocity;
            set { mVelocity = value; if (value.sqrMagnitude > 0f) WakeUp(); }
        }
        public Vector3 angularVelocity
        {
            get => mAngularVelocity;
            set { mAngularVelocity = value; if (value.sqrMagnitude > 0f) WakeUp(); }
        }
        public float mass { get => mMass; set => mMass = Math.Max(1e-7f, value); }
        public bool isKinematic
        {
            get => mKinematic;
            set { if (mKinematic && !value) WakeUp(); mKinematic = value; }
        }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public bool IsSleeping() => mSleeping;
        public void Sleep() { mSleeping = true; mStill = 0; mVelocity = Vector3.zero; mAngularVelocity = Vector3.zero; }
        public void WakeUp() { mSleeping = false; mStill = 0; }

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            Apply(force, mode, ref mAccel, ref mDeltaV);
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            Apply(torque, mode, ref mAngAccel, ref mDeltaW);
        }

        // Force and Impulse are divided by the mass; Force and Acceleration act over the next step, the others at once
        void Apply(Vector3 v, ForceMode mode, ref Vector3 accel, ref Vector3 delta)
        {
            if (mKinematic) return;
            if (mode == ForceMode.Force || mode == ForceMode.Impulse) v /= mMass;
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) accel += v; else delta += v;
            WakeUp();
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) =>
            AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force);
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 p = transform.position;
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 d = p - from;
            float dist = (p - explosionPosition).magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            Vector3 dir = d.sqrMagnitude > 1e-12f ? d.normalized : Vector3.up;
            AddForce(dir * (explosionForce * scale), mode);
        }

        internal bool HostDynamic => !mKinematic;
        internal bool HostSleeping => mSleeping;
        internal float HostInvMass => mKinematic ? 0f : 1f / mMass;
        internal Vector3 HostVelocity => mKinematic ? mKinVel : mVelocity;

        internal void HostIntegrate(float dt)
        {
            if (mKinematic)
            {
                mKinVel = mHasLast && dt > 0f ? (transform.position - mLastPos) / dt : Vector3.zero;
                mAccel = mDeltaV = mAngAccel = mDeltaW = Vector3.zero;
                return;
            }
            ConstantForce cf = GetComponent<ConstantForce>();
            if (cf != null && cf.enabled)
            {
                Quaternion q = transform.rotation;
                Vector3 force = cf.force + q * cf.relativeForce, torque = cf.torque + q * cf.relativeTorque;
                if (force.sqrMagnitude > 0f || torque.sqrMagnitude > 0f) WakeUp(); // a constant force pushes every step and keeps its body awake
                mAccel += force / mMass;
                mAngAccel += torque / mMass;
            }
            if (mSleeping) return;
            Vector3 g = useGravity ? Physics.gravity : Vector3.zero;
            mVelocity += (mAccel + g) * dt + mDeltaV;
            mAngularVelocity += mAngAccel * dt + mDeltaW;
            mAccel = mDeltaV = mAngAccel = mDeltaW = Vector3.zero;
            mVelocity *= Math.Max(0f, 1f - drag * dt);
            mAngularVelocity *= Math.Max(0f, 1f - angularDrag * dt);
            // The cap is fixed at the constant here, whereas Unity lets each body change it
            // through maxAngularVelocity.
            if (mAngularVelocity.magnitude > MaxAngularVelocity) mAngularVelocity = mAngularVelocity.normalized * MaxAngularVelocity;
            HostApplyConstraints();
        }

        internal void HostApplyConstraints()
        {
            RigidbodyConstraints c = constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) mVelocity.x = 0f;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) mVelocity.y = 0f;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) mVelocity.z = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) mAngularVelocity.x = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) mAngularVelocity.y = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) mAngularVelocity.z = 0f;
        }

        internal Vector3 HostMask(Vector3 move)
        {
            RigidbodyConstraints c = constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) move.x = 0f;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) move.y = 0f;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) move.z = 0f;
            return move;
        }

        internal void HostMove(float h)
        {
            if (mKinematic || mSleeping) return;
            Transform t = transform;
            if (mVelocity.sqrMagnitude > 0f) t.position += HostMask(mVelocity * h);
            float w = mAngularVelocity.magnitude;
            if (w > 1e-6f)
            {
                Quaternion q = Quaternion.AngleAxis(w * h * Mathf.Rad2Deg, mAngularVelocity / w) * t.rotation;
                float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
                if (n > 1e-6f) t.rotation = new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
            }
        }

        internal void HostPush(Vector3 move)
        {
            move = HostMask(move);
            if (move.sqrMagnitude > 0f) transform.position += move;
        }

        internal void HostAddVelocity(Vector3 dv)
        {
            if (mKinematic) return;
            mVelocity += dv;
            HostApplyConstraints();
        }

        internal void HostEndStep()
        {
            mLastPos = transform.position;
            mHasLast = true;
            if (mKinematic || mSleeping) return;
            // Sleep is judged here on both speeds staying under a fixed limit for a fixed number
            // of steps, whereas Unity compares the mass-normalised kinetic energy with the body's
            // sleepThreshold.
            if (mVelocity.magnitude < SleepSpeed && mAngularVelocity.magnitude < SleepSpeed)
            {
                if (++mStill >= SleepSteps) Sleep();
            }
            else mStill = 0;
        }
    }
}
