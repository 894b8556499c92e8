// Stand-in for UnityEngine's Component, Behaviour, MonoBehaviour and RequireComponent: lifecycle state, `enabled`,
// shortcuts, coroutines, plus the hooks the other engine parts override (HostFrame, HostCloned, HostDestroyed).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal static GameObject sConstructingFor;
        internal GameObject mGameObject;
        internal bool mAwoken, mEnableNotified, mStarted;

        public Component()
        {
            mGameObject = sConstructingFor;
            sConstructingFor = null;
        }

        internal virtual void HostFrame() { }
        internal virtual void HostCloned() { }
        internal virtual void HostDestroyed() { }
        internal virtual void HostDeactivated() { }

        internal void HostActivate()
        {
            if (mDestroyed) return;
            if (!mAwoken)
            {
                mAwoken = true;
                if (this is MonoBehaviour) HostLoop.Call(this, "Awake");
            }
            if (this is Behaviour b && b.mEnabled && !mEnableNotified && !mDestroyed && mGameObject.mNotifiedActive)
            {
                mEnableNotified = true;
                if (this is MonoBehaviour) HostLoop.Call(this, "OnEnable");
            }
        }

        internal void HostDeactivate()
        {
            HostDeactivated();
            if (mEnableNotified)
            {
                mEnableNotified = false;
                if (this is MonoBehaviour) HostLoop.Call(this, "OnDisable");
            }
            HostLoop.StopCoroutines(this);
        }

        public GameObject gameObject => mGameObject;
        public Transform transform => mGameObject?.mTransform;
        public bool active { get => mGameObject.active; set => mGameObject.active = value; }

        public Component GetComponent(Type type) => mGameObject.GetComponent(type);
        public T GetComponent<T>() => mGameObject.GetComponent<T>();
        public Component GetComponentInChildren(Type type) => mGameObject.GetComponentInChildren(type);
        public Component[] GetComponentsInChildren(Type type) => mGameObject.GetComponentsInChildren(type);

        public Rigidbody rigidbody => mGameObject.rigidbody;
        public Animation animation => mGameObject.animation;
        public Renderer renderer => mGameObject.renderer;
        public Collider collider => mGameObject.collider;
        public GUITexture guiTexture => mGameObject.guiTexture;
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;

        public bool enabled
        {
            get => mEnabled;
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (mDestroyed || mGameObject is null || !mGameObject.mNotifiedActive || !mAwoken) return;
                if (value && !mEnableNotified)
                {
                    mEnableNotified = true;
                    if (this is MonoBehaviour) HostLoop.Call(this, "OnEnable");
                }
                else if (!value && mEnableNotified)
                {
                    mEnableNotified = false;
                    if (this is MonoBehaviour) HostLoop.Call(this, "OnDisable");
                }
            }
        }

        internal bool HostLive => !mDestroyed && mEnabled && mGameObject is not null && mGameObject.mNotifiedActive;
    }

    public class MonoBehaviour : Behaviour
    {
        public MonoBehaviour() { }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (mDestroyed || mGameObject is null || !mGameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            HostLoop.sCoroutines.Add(co);
            co.HostStep();
            return co;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored, and AddComponent never adds it, whereas Unity adds
        /// required components automatically.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }
}
