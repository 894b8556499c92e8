// Stand-in for UnityEngine's Camera (real perspective/orthographic projection from its transform and the screen size; nothing is drawn) and GUILayer.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float mAspect = -1f;
        static Camera sFrameMain;
        static int sFrameMainAt = -1;

        internal static Camera HostMainThisFrame()
        {
            if (sFrameMainAt == Time.frameCount && sFrameMain != null) return sFrameMain;
            sFrameMainAt = Time.frameCount;
            return sFrameMain = main;
        }

        /// <summary>
        /// When no active, enabled camera is tagged MainCamera, this returns the first active,
        /// enabled camera it finds; Unity's Camera.main returns null then.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Object.HostAll<Camera>())
                {
                    if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        public int cullingMask { get; set; } = -1;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                Rect r = rect;
                return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
            }
        }

        public float aspect
        {
            get
            {
                if (mAspect > 0f) return mAspect;
                Rect p = pixelRect;
                return p.height > 0f ? p.width / p.height : 1f;
            }
            set => mAspect = value;
        }

        public void DoClear() { }

        float HalfHeightAt(float z) => orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = position - t.position;
            float x = Vector3.Dot(d, t.right), y = Vector3.Dot(d, t.up), z = Vector3.Dot(d, t.forward);
            float hh = HalfHeightAt(z);
            if (Math.Abs(hh) < 1e-7f) hh = hh < 0f ? -1e-7f : 1e-7f;
            return new Vector3(0.5f + x / (2f * hh * aspect), 0.5f + y / (2f * hh), z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            float hh = HalfHeightAt(position.z);
            float x = (position.x - 0.5f) * 2f * hh * aspect, y = (position.y - 0.5f) * 2f * hh;
            return t.position + t.right * x + t.up * y + t.forward * position.z;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect p = pixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }

        Vector3 ScreenToViewport(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }

        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewport(position));
    }

    public sealed class GUILayer : Behaviour { }
}
