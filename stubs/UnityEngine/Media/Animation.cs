// Stand-in for UnityEngine's legacy Animation, AnimationState, AnimationClip, AnimationEvent and WrapMode: states whose time advances each frame; clip events are sent as messages when their time passes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; } = "";
        public float time { get; set; }
        public Object objectReferenceParameter { get; set; }
        public string stringParameter { get; set; } = "";
        public float floatParameter { get; set; }
        public int intParameter { get; set; }

        /// <summary>
        /// An event sends one argument: the first of object, string, float or int that is set, or
        /// none. A zero float or int counts as unset. Unity instead picks by the receiving method's
        /// parameter type and can pass the AnimationEvent itself.
        /// </summary>
        internal object Argument =>
            objectReferenceParameter != null ? objectReferenceParameter
            : !string.IsNullOrEmpty(stringParameter) ? stringParameter
            : floatParameter != 0f ? floatParameter
            : intParameter != 0 ? (object)intParameter : null;
    }

    public sealed class AnimationClip : Object
    {
        List<AnimationEvent> mEvents = new List<AnimationEvent>();

        /// <summary>
        /// Clips carry no curves, so length is a plain settable value that defaults to one second.
        /// Unity's length is read-only and comes from the clip's keys.
        /// </summary>
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }

        public void AddEvent(AnimationEvent evt) => mEvents = new List<AnimationEvent>(mEvents) { evt };

        internal List<AnimationEvent> EventList => mEvents;
    }

    public sealed class AnimationState : TrackedReference
    {
        internal Animation mOwner;
        internal bool mEnabled;
        bool mStarted;
        float mFadeTarget, mFadeSpeed;
        WrapMode mWrap;

        internal AnimationState(Animation owner, string name, AnimationClip clip)
        {
            mOwner = owner;
            this.name = name;
            this.clip = clip;
        }

        public string name { get; set; }
        public AnimationClip clip { get; private set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; }
        public float length => clip != null ? clip.length : 0f;

        public float time
        {
            get { mOwner?.Sync(); return mTime; }
            set => mTime = value;
        }
        float mTime;

        public bool enabled
        {
            get { mOwner?.Sync(); return mEnabled; }
            set { if (value) Begin(); else Halt(); }
        }

        public WrapMode wrapMode
        {
            get => mWrap != WrapMode.Default ? mWrap
                : clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode
                : mOwner != null ? mOwner.wrapMode : WrapMode.Default;
            set => mWrap = value;
        }

        bool Looping => wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong;

        internal void Begin()
        {
            if (mEnabled) return;
            mEnabled = true;
            mStarted = true;
        }

        internal void Halt()
        {
            mEnabled = false;
            mTime = 0f;
            weight = 0f;
            mFadeSpeed = 0f;
        }

        internal void FadeTo(float target, float fadeLength)
        {
            mFadeTarget = target;
            mFadeSpeed = fadeLength > 0f ? 1f / fadeLength : 0f;
            if (fadeLength > 0f) return;
            weight = target;
            if (target <= 0f) Halt();
        }

        internal AnimationState CloneFor(Animation owner)
        {
            var c = (AnimationState)MemberwiseClone();
            c.mOwner = owner;
            return c;
        }

        internal void Advance(float dt)
        {
            if (mFadeSpeed > 0f)
            {
                float step = mFadeSpeed * dt;
                weight = Math.Abs(mFadeTarget - weight) <= step ? mFadeTarget : weight + Math.Sign(mFadeTarget - weight) * step;
                if (weight == mFadeTarget)
                {
                    mFadeSpeed = 0f;
                    if (mFadeTarget <= 0f) { Halt(); return; }
                }
            }
            float prev = mTime;
            bool first = mStarted;
            mStarted = false;
            mTime += dt * speed;
            float len = length;
            if (speed > 0f) Fire(prev, Looping ? mTime : Math.Min(mTime, len), first, len);
            if (!mEnabled || Looping || wrapMode == WrapMode.ClampForever) return;
            if ((speed > 0f && mTime >= len) || (speed < 0f && mTime <= 0f)) Halt();
        }

        void Fire(float from, float to, bool includeFrom, float len)
        {
            if (clip == null || clip.EventList.Count == 0 || to < from) return;
            var evs = clip.EventList.ToArray();
            Array.Sort(evs, (a, b) => a.time.CompareTo(b.time));
            int k0 = 0, k1 = 0;
            if (Looping && len > 0f)
            {
                k0 = (int)Math.Floor(from / len);
                k1 = Math.Min((int)Math.Floor(to / len), k0 + 1000);
            }
            for (int k = k0; k <= k1; k++)
                foreach (var e in evs)
                {
                    float u = e.time + k * len;
                    if ((u > from || (includeFrom && u == from)) && u <= to) Send(e);
                }
        }

        void Send(AnimationEvent e)
        {
            if (mOwner == null || mOwner.gameObject == null || string.IsNullOrEmpty(e.functionName)) return;
            mOwner.gameObject.SendMessage(e.functionName, e.Argument, SendMessageOptions.DontRequireReceiver);
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> mStates = new List<AnimationState>();
        List<KeyValuePair<string, float>> mQueue = new List<KeyValuePair<string, float>>();
        int mSeen = MediaHost.Never;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name]
        {
            get { Sync(); return Find(name); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState s = Find(newName);
            if (s != null) mStates.Remove(s);
            mStates.Add(new AnimationState(this, newName, clip));
        }

        public bool Play() => clip != null && Play(DefaultState().name);

        /// <summary>
        /// Always returns true. An unknown name gets a fresh state over an empty one-second clip
        /// from State, and that state then plays. Unity logs an error and returns false when no
        /// state has that name.
        /// </summary>
        public bool Play(string animation)
        {
            Sync();
            mQueue.Clear();
            PlayNow(State(animation));
            return true;
        }

        public void CrossFade(string animation, float fadeLength = 0.3f)
        {
            Sync();
            mQueue.Clear();
            Fade(animation, fadeLength);
        }

        /// <summary>
        /// Queues the name and fades it in only once no state is playing, and it returns that same
        /// shared state. Unity instead returns a new copy of the state for each queued play.
        /// </summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f)
        {
            Sync();
            AnimationState s = State(animation);
            if (AnyPlaying) mQueue.Add(new KeyValuePair<string, float>(animation, fadeLength));
            else Fade(animation, fadeLength);
            return s;
        }

        public void Stop()
        {
            Sync();
            mQueue.Clear();
            foreach (var s in mStates) s.Halt();
        }

        public bool IsPlaying(string name)
        {
            Sync();
            AnimationState s = Find(name);
            return s != null && s.mEnabled;
        }

        public IEnumerator GetEnumerator()
        {
            Sync();
            return mStates.ToArray().GetEnumerator();
        }

        bool Live => enabled && gameObject.activeInHierarchy;
        bool AnyPlaying => mStates.Exists(s => s.mEnabled);

        AnimationState Find(string name) => mStates.Find(s => s.name == name);

        AnimationState State(string name)
        {
            AnimationState s = Find(name);
            if (s != null) return s;
            AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
            s = new AnimationState(this, name, c);
            mStates.Add(s);
            return s;
        }

        AnimationState DefaultState()
        {
            AnimationState s = mStates.Find(x => x.clip == clip);
            if (s != null) return s;
            s = new AnimationState(this, clip.name, clip);
            mStates.Add(s);
            return s;
        }

        void PlayNow(AnimationState s)
        {
            foreach (var o in mStates) if (o != s) o.Halt();
            s.Begin();
            s.FadeTo(1f, 0f);
        }

        void Fade(string name, float fadeLength)
        {
            AnimationState s = State(name);
            if (fadeLength <= 0f) { PlayNow(s); return; }
            if (!s.mEnabled) { s.Begin(); s.weight = 0f; }
            s.FadeTo(1f, fadeLength);
            foreach (var o in mStates) if (o != s && o.mEnabled) o.FadeTo(0f, fadeLength);
        }

        internal void Sync()
        {
            if (!MediaHost.Woke(ref mSeen, Live)) return;
            if (!playAutomatically || clip == null) return;
            foreach (var s in mStates) s.Halt();
            mQueue.Clear();
            PlayNow(DefaultState());
        }

        internal override void HostFrame()
        {
            if (!enabled) return;
            Sync();
            float dt = Time.deltaTime;
            foreach (var s in mStates.ToArray()) if (s.mEnabled) s.Advance(dt);
            if (mQueue.Count > 0 && !AnyPlaying)
            {
                var q = mQueue[0];
                mQueue.RemoveAt(0);
                Fade(q.Key, q.Value);
            }
        }

        internal override void HostCloned()
        {
            var states = new List<AnimationState>();
            foreach (var s in mStates) states.Add(s.CloneFor(this));
            mStates = states;
            mQueue = new List<KeyValuePair<string, float>>(mQueue);
            mSeen = MediaHost.Never;
        }
    }
}
