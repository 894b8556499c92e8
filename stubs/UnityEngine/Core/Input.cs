// Stand-in for UnityEngine's Input, Touch, TouchPhase and KeyCode: one finger and the keys the host feeds, turned into
// touch phases across frames; the mouse mirrors the finger; acceleration comes from Host.Acceleration.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    /// <summary>
    /// Carries only position, deltaPosition and phase; Unity's fingerId, deltaTime and tapCount are
    /// absent here.
    /// </summary>
    public struct Touch
    {
        internal Vector2 mPosition, mDeltaPosition;
        internal TouchPhase mPhase;

        public Vector2 position => mPosition;
        public Vector2 deltaPosition => mDeltaPosition;
        public TouchPhase phase => mPhase;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public sealed class Input
    {
        static Touch[] sTouches = new Touch[0];
        internal static bool sDown, sBeganPending;
        static bool sPrevDown;
        internal static Vector2 sPos;
        static Vector2 sPrevPos, sDelta;
        internal static readonly List<KeyCode> sKeyPending = new List<KeyCode>();
        static HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();

        public static Touch[] touches => (Touch[])sTouches.Clone();
        public static int touchCount => sTouches.Length;
        public static Touch GetTouch(int index) => sTouches[index];
        public static Vector3 mousePosition => new Vector3(sPos.x, sPos.y, 0f);
        public static Vector3 acceleration => Host.Acceleration;

        static TouchPhase? Phase => sTouches.Length > 0 ? sTouches[0].mPhase : (TouchPhase?)null;
        /// <summary>
        /// Only button 0 is ever reported, and only from the single simulated finger, so buttons 1
        /// and 2 always read false here.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && Phase is TouchPhase p && p != TouchPhase.Ended && p != TouchPhase.Canceled;
        public static bool GetMouseButtonDown(int button) => button == 0 && Phase == TouchPhase.Began;
        public static bool GetMouseButtonUp(int button) => button == 0 && Phase == TouchPhase.Ended;

        /// <summary>
        /// Any other axis name gives 0 here, including Unity's default Horizontal and Vertical
        /// axes, which Unity reads from the keyboard.
        /// </summary>
        public static float GetAxis(string axisName) =>
            axisName == "Mouse X" ? sDelta.x * 0.1f : axisName == "Mouse Y" ? sDelta.y * 0.1f : 0f;

        public static bool GetKeyDown(KeyCode key) => sKeysDown.Contains(key);

        internal static void HostFrame()
        {
            var list = new List<Touch>();
            sDelta = Vector2.zero;
            if (sBeganPending)
            {
                sBeganPending = false;
                sPrevDown = true;
                sPrevPos = sPos;
                list.Add(new Touch { mPosition = sPos, mPhase = TouchPhase.Began });
            }
            else if (sPrevDown)
            {
                sDelta = sPos - sPrevPos;
                sPrevPos = sPos;
                TouchPhase phase = !sDown ? TouchPhase.Ended : sDelta != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
                if (!sDown) sPrevDown = false;
                list.Add(new Touch { mPosition = sPos, mDeltaPosition = sDelta, mPhase = phase });
            }
            sTouches = list.ToArray();
            var down = new HashSet<KeyCode>(sKeyPending);
            sKeyPending.Clear();
            sKeysDown = down;
        }

        internal static void HostReset()
        {
            sTouches = new Touch[0];
            sDown = sBeganPending = sPrevDown = false;
            sPos = sPrevPos = sDelta = Vector2.zero;
            sKeyPending.Clear();
            sKeysDown = new HashSet<KeyCode>();
        }
    }
}
