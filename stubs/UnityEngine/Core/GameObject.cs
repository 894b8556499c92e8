// Stand-in for UnityEngine.GameObject: components, hierarchical active state (Unity 4 rules, with Unity 3's `active`),
// tag, layer, Find, SendMessage and the component shortcuts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal Transform mTransform;
        internal bool mActiveSelf = true, mNotifiedActive, mTemplate, mDontDestroy;
        string mTag = "Untagged";

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool created)
        {
            mName = name ?? "";
            mTemplate = HostLoop.sTemplateDepth > 0;
            mTransform = (Transform)HostAttach(typeof(Transform));
            if (created) HostLoop.Created(this);
        }

        public Transform transform => mTransform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is kept here, while Unity rejects layers outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted and null becomes Untagged, while Unity throws for a tag not
        /// defined in the tag manager.
        /// </summary>
        public string tag { get => mTag; set => mTag = value ?? "Untagged"; }

        public bool activeSelf => mActiveSelf;
        public bool activeInHierarchy => !mTemplate && HostActiveChain;
        internal bool HostActiveChain => mActiveSelf && (mTransform.mParent is null || mTransform.mParent.mGameObject.HostActiveChain);
        public bool active
        {
            get => activeInHierarchy;
            set
            {
                if (mActiveSelf == value) return;
                mActiveSelf = value;
                HostRefresh();
            }
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (GameObject g in HostSubtree()) g.mActiveSelf = state;
            HostRefresh();
        }

        internal List<GameObject> HostSubtree()
        {
            var list = new List<GameObject>();
            void Walk(GameObject g)
            {
                list.Add(g);
                foreach (Transform c in g.mTransform.mChildren.ToArray()) Walk(c.mGameObject);
            }
            Walk(this);
            return list;
        }

        internal void HostRefresh()
        {
            if (HostLoop.sBuildDepth > 0 || mDestroyed) return;
            RefreshTree();
        }

        void RefreshTree()
        {
            bool now = activeInHierarchy;
            if (now != mNotifiedActive)
            {
                mNotifiedActive = now;
                foreach (Component c in mComponents.ToArray())
                {
                    if (mNotifiedActive != now || mDestroyed) break;
                    if (now) c.HostActivate(); else c.HostDeactivate();
                }
            }
            foreach (Transform t in mTransform.mChildren.ToArray())
                if (!t.mDestroyed && ReferenceEquals(t.mParent, mTransform)) t.mGameObject.RefreshTree();
        }

        internal Component HostAttach(Type t)
        {
            Component.sConstructingFor = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(t, true); }
            finally { Component.sConstructingFor = null; }
            c.mGameObject = this;
            mComponents.Add(c);
            return c;
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (componentType == typeof(Transform)) return mTransform;
            Component c = HostAttach(componentType);
            if (mNotifiedActive && !mDestroyed) c.HostActivate();
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(string className)
        {
            Type t = HostLoop.FindComponentType(className);
            if (t == null)
            {
                Debug.LogError("AddComponent asking for invalid class name '" + className + "'");
                return null;
            }
            return AddComponent(t);
        }

        public Component GetComponent(Type type)
        {
            if (type == null) return null;
            foreach (Component c in mComponents)
                if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(string type)
        {
            Type t = HostLoop.FindComponentType(type);
            return t == null ? null : GetComponent(t);
        }

        public Component GetComponentInChildren(Type type)
        {
            Component[] all = Collect(type, true, false);
            return all.Length > 0 ? all[0] : null;
        }
        public Component[] GetComponentsInChildren(Type type) => Collect(type, true, false);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) => Collect(type, true, includeInactive);

        Component[] Collect(Type type, bool children, bool includeInactive)
        {
            var list = new List<Component>();
            foreach (GameObject g in children ? HostSubtree() : new List<GameObject> { this })
            {
                if (!includeInactive && children && !g.HostActiveChain) continue;
                foreach (Component c in g.mComponents)
                    if (!c.mDestroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (Object o in sLive.ToArray())
            {
                if (!(o is GameObject g) || g.mDestroyed || !g.activeInHierarchy || g.mName != parts[0]) continue;
                if (rooted && g.mTransform.mParent is not null) continue;
                if (parts.Length == 1) return g;
                Transform t = g.mTransform.Find(string.Join("/", parts, 1, parts.Length - 1));
                if (t is not null && t.mGameObject.activeInHierarchy) return t.mGameObject;
            }
            return null;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            HostLoop.SendMessage(this, methodName, value, options);

        public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));
        public Animation animation => (Animation)GetComponent(typeof(Animation));
        public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
        public Collider collider => (Collider)GetComponent(typeof(Collider));
        public GUITexture guiTexture => (GUITexture)GetComponent(typeof(GUITexture));
        public ParticleEmitter particleEmitter => (ParticleEmitter)GetComponent(typeof(ParticleEmitter));
    }
}
