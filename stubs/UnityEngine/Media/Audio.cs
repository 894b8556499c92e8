// Stand-in for UnityEngine's AudioSource, AudioClip and AudioListener: no sound; a source "plays" for its clip's length (over pitch) of scaled time.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Settable here and one second by default; Unity's AudioClip.length is read-only and comes
        /// from the clip's audio data.
        /// </summary>
        public float length { get; set; } = 1f;
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        bool mPlaying;
        int mSeen = MediaHost.Never;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public int priority { get; set; } = 128;
        public float time { get; set; }

        bool Live => enabled && gameObject.activeInHierarchy;

        public bool isPlaying
        {
            get { Sync(); return mPlaying && Live; }
        }

        public void Play()
        {
            Sync();
            Start();
        }

        public void Stop()
        {
            mPlaying = false;
            time = 0f;
        }

        void Start()
        {
            time = 0f;
            mPlaying = clip != null && Live;
        }

        void Sync()
        {
            if (!MediaHost.Woke(ref mSeen, Live)) return;
            Stop();
            if (playOnAwake) Start();
        }

        internal override void HostFrame()
        {
            if (!enabled) return;
            Sync();
            if (!mPlaying) return;
            if (clip == null) { Stop(); return; }
            // Time always moves forward by the absolute pitch here, while Unity plays a clip
            // backwards under a negative pitch.
            time += Host.FrameTime * Math.Abs(pitch);
            if (time < clip.length) return;
            if (loop && clip.length > 0f) time %= clip.length;
            else Stop();
        }

        internal override void HostCloned()
        {
            mPlaying = false;
            time = 0f;
            mSeen = MediaHost.Never;
        }
    }
}
