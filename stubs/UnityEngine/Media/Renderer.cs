// Stand-in for UnityEngine's Renderer family (MeshRenderer, TrailRenderer, LineRenderer): materials, enabled, and visibility to Camera.main with OnBecameVisible/OnBecameInvisible.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool mEnabled = true;
        Material[] mShared = new Material[0];
        bool[] mOwned = new bool[0];
        bool mVisible;
        int mSeen = MediaHost.Never;

        public bool enabled { get => mEnabled; set => mEnabled = value; }

        public bool isVisible
        {
            get
            {
                if (MediaHost.Woke(ref mSeen, gameObject.activeInHierarchy)) mVisible = false;
                return mVisible && mEnabled && gameObject.activeInHierarchy;
            }
        }

        public Material material
        {
            get { Ensure(); Own(0); return mShared[0]; }
            set { Ensure(); mShared[0] = value; mOwned[0] = true; }
        }

        public Material[] materials
        {
            get
            {
                Ensure();
                for (int i = 0; i < mShared.Length; i++) Own(i);
                return (Material[])mShared.Clone();
            }
            set
            {
                mShared = value != null ? (Material[])value.Clone() : new Material[0];
                mOwned = new bool[mShared.Length];
                for (int i = 0; i < mOwned.Length; i++) mOwned[i] = true;
            }
        }

        void Ensure()
        {
            if (mShared.Length > 0) return;
            mShared = new Material[1];
            mOwned = new bool[1];
        }

        void Own(int i)
        {
            if (mOwned[i] && mShared[i] != null) return;
            Material src = mShared[i];
            mShared[i] = src != null ? new Material(src) { name = src.name + " (Instance)" } : new Material { name = "Default-Diffuse (Instance)" };
            mOwned[i] = true;
        }

        internal override void HostFrame()
        {
            if (MediaHost.Woke(ref mSeen, true)) mVisible = false;
            bool now = mEnabled && InView();
            if (now == mVisible) return;
            mVisible = now;
            gameObject.SendMessage(now ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
        }

        // a visible renderer whose object is deactivated or destroyed becomes invisible, as in Unity
        internal override void HostDeactivated()
        {
            if (!mVisible) return;
            mVisible = false;
            foreach (Component c in gameObject.mComponents.ToArray())
                if (c is MonoBehaviour && !c.mDestroyed) HostLoop.Call(c, "OnBecameInvisible");
        }

        /// <summary>
        /// Tests only the transform's position against the viewport and clip range of Camera.main;
        /// Unity tests the renderer's bounds against every camera, so an object that is only partly
        /// on screen counts there.
        /// </summary>
        bool InView()
        {
            Camera cam = Camera.HostMainThisFrame();
            if (cam == null || (cam.cullingMask & (1 << gameObject.layer)) == 0) return false;
            Vector3 v = cam.WorldToViewportPoint(transform.position);
            return v.z >= cam.nearClipPlane && v.z <= cam.farClipPlane && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
        }

        internal override void HostCloned()
        {
            mShared = (Material[])mShared.Clone();
            mOwned = new bool[mShared.Length];
            mVisible = false;
            mSeen = MediaHost.Never;
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
    }
}
