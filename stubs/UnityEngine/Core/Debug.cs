// Stand-in for UnityEngine.Debug: log lines go to Host.LogSink (errors "Error: " prefixed); drawing is a no-op.
namespace UnityEngine
{
    public sealed class Debug
    {
        static bool sDebugBuild;

        // fixed when the game is built: a player's build is not a debug build; only a test's own call changes it
        public static bool isDebugBuild => sDebugBuild;
        public static void TestSetDebugBuild(bool aOn) => sDebugBuild = aOn;

        public static void Log(object message) => Host.Log(Text(message));
        public static void LogError(object message) => Host.Log("Error: " + Text(message));
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        static string Text(object message) => message == null ? "Null" : message.ToString();
    }
}
