// Stand-in for UnityEngine.Time on a simulated clock: each frame is Host.FrameTime of real time, scaled by timeScale.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's time, fixedTime and other clock properties have no public getter here; only these
    /// five exist.
    /// </summary>
    public sealed class Time
    {
        internal static double sTime, sRealTime, sFixedAccum;
        internal static float sDelta, sTimeScale = 1f, sFixedDelta = 0.02f;
        internal static int sFrame;
        internal static bool sInFixed;

        public static float deltaTime => sInFixed ? sFixedDelta : sDelta;
        public static float timeScale { get => sTimeScale; set => sTimeScale = Math.Max(0f, value); }
        public static float realtimeSinceStartup => (float)sRealTime;
        public static float fixedDeltaTime { get => sFixedDelta; set => sFixedDelta = value; }
        public static int frameCount => sFrame;

        internal static void HostReset()
        {
            sTime = sRealTime = sFixedAccum = 0;
            sDelta = 0f;
            sTimeScale = 1f;
            sFixedDelta = 0.02f;
            sFrame = 0;
            sInFixed = false;
        }
    }
}
