// Stand-in for UnityEngine.Application: level loading through the scene builders the host registered (deferred to the
// next frame), the running platform (Android), OpenURL and Quit logged.
namespace UnityEngine
{
    public sealed class Application
    {
        internal static string sLoaded = "", sPending;

        public static string loadedLevelName => sLoaded;
        public static bool isLoadingLevel => sPending != null || HostLoop.sLoadingNow;
        /// <summary>
        /// Always Android in this stub, whereas Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int targetFrameRate { get; set; } = -1;

        public static void LoadLevel(string name)
        {
            if (name == null || !HostLoop.sScenes.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            sPending = name;
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            LoadLevel(name);
            if (sPending == name && name != null) HostLoop.AddLoadOp(op); else op.mDone = true;
            return op;
        }

        /// <summary>
        /// Only logged here, where Unity would open the URL.
        /// </summary>
        public static void OpenURL(string url) => Host.Log("Application.OpenURL: " + url);
        public static void Quit() => Host.Log("Application.Quit");

        internal static void HostReset()
        {
            sLoaded = "";
            sPending = null;
            targetFrameRate = -1;
        }
    }
}
