// Stand-in for UnityEngine's ParticleSystem and the legacy ParticleEmitter/ParticleAnimator/ParticleRenderer: no particles are drawn; emission state and particle lifetimes are tracked on scaled time.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool mPlaying;
        /// <summary>
        /// Holds the seconds until the last emitted particle dies rather than a count, since Unity
        /// tracks each particle with its own lifetime.
        /// </summary>
        float mParticlesLeft;
        int mSeen = MediaHost.Never;

        public bool playOnAwake { get; set; } = true;
        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;
        public float startLifetime { get; set; } = 5f;
        public float emissionRate { get; set; } = 10f;
        public bool enableEmission { get; set; } = true;
        public float time { get; set; }

        public void Play()
        {
            Sync();
            if (!mPlaying) time = 0f;
            mPlaying = true;
        }

        public void Stop()
        {
            Sync();
            mPlaying = false;
        }

        public bool IsAlive()
        {
            Sync();
            return mPlaying || mParticlesLeft > 0f;
        }

        void Sync()
        {
            if (!MediaHost.Woke(ref mSeen, gameObject.activeInHierarchy)) return;
            mPlaying = false;
            mParticlesLeft = 0f;
            time = 0f;
            if (playOnAwake) mPlaying = true;
        }

        internal override void HostFrame()
        {
            Sync();
            float dt = Time.deltaTime;
            mParticlesLeft -= dt;
            if (!mPlaying) return;
            if (enableEmission && emissionRate > 0f) mParticlesLeft = startLifetime;
            time += dt;
            if (time < duration) return;
            if (loop && duration > 0f) time %= duration;
            else { time = duration; mPlaying = false; }
        }

        internal override void HostCloned()
        {
            mPlaying = false;
            mParticlesLeft = 0f;
            time = 0f;
            mSeen = MediaHost.Never;
        }
    }

    public class ParticleEmitter : Component
    {
        internal bool mHasEmitted;
        internal float mParticlesLeft;

        public bool emit { get; set; } = true;
        public float maxEnergy { get; set; } = 3f;

        internal bool HasParticles => mParticlesLeft > 0f;

        /// <summary>
        /// Only restarts the lifetime countdown from maxEnergy; Unity's Emit() spawns a batch of
        /// particles from the emitter's settings.
        /// </summary>
        public void Emit()
        {
            mHasEmitted = true;
            mParticlesLeft = maxEnergy;
        }

        internal override void HostFrame()
        {
            if (emit) Emit();
            else mParticlesLeft -= Time.deltaTime;
        }

        internal override void HostCloned()
        {
            mHasEmitted = false;
            mParticlesLeft = 0f;
        }
    }

    public class ParticleAnimator : Component
    {
        public bool autodestruct { get; set; }

        internal override void HostFrame()
        {
            if (!autodestruct) return;
            var emitter = (ParticleEmitter)gameObject.GetComponent(typeof(ParticleEmitter));
            if (emitter != null && emitter.mHasEmitted && !emitter.emit && !emitter.HasParticles)
                Object.Destroy(gameObject);
        }
    }

    public class ParticleRenderer : Renderer { }
}
