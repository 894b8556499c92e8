// Stand-in for UnityEngine's device classes: Screen (size set by the host), SleepTimeout, AndroidJNI, Handheld (movie
// calls logged) and TouchScreenKeyboard (the host types into the open keyboard with Host.Type).
namespace UnityEngine
{
    public sealed class Screen
    {
        internal static int sWidth = 1024, sHeight = 768;
        public static int width => sWidth;
        public static int height => sHeight;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        internal static void HostReset()
        {
            sWidth = 1024;
            sHeight = 768;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public class AndroidJNI
    {
        /// <summary>
        /// Returns 0 without attaching anything, where Unity attaches the current thread to the
        /// Java VM.
        /// </summary>
        public static int AttachCurrentThread() => 0;
    }

    public sealed class Handheld
    {
        /// <summary>
        /// Only logs the path and reports success: no movie plays, unlike Unity.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Host.Log("Handheld.PlayFullScreenMovie: " + path);
            return true;
        }
    }

    public sealed class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard sOpen;

        public string text { get; set; }
        public bool done { get; internal set; }
        public bool active { get; set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
            bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
        {
            if (sOpen != null) sOpen.active = false;
            sOpen = new TouchScreenKeyboard { text = text ?? "", active = true };
            return sOpen;
        }

        internal static void HostType(string text)
        {
            if (sOpen == null || !sOpen.active)
            {
                Host.Log("TouchScreenKeyboard: no keyboard is open");
                return;
            }
            sOpen.text = text ?? "";
            sOpen.done = true;
            sOpen.active = false;
            sOpen = null;
        }
    }
}
