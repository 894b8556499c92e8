// Engine-side helper shared by the media stand-ins (not a Unity type): frame index, (re)activation tracking, reset of their statics.
using System;

namespace UnityEngine
{
    internal static class MediaHost
    {
        internal const int Never = int.MinValue;

        internal static int Frame => Time.frameCount;

        // True when a component is live now but was not live on the previous frame (first seen, or back after being off).
        internal static bool Woke(ref int seen, bool live)
        {
            if (!live) return false;
            int f = Frame;
            bool woke = seen == Never || seen < f - 1;
            seen = f;
            return woke;
        }

        internal static void HostReset()
        {
            RenderSettings.fog = false;
            RenderSettings.fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            AudioListener.volume = 1f;
            GUI.HostReset();
        }
    }
}
