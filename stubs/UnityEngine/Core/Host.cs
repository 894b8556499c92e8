// The host API of the engine stand-in (not part of Unity): play/ and the tests reset the engine, register scene and
// prefab builders, load scenes, step frames and feed touches, keys, acceleration and keyboard text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        // a frame lasts 1/Application.targetFrameRate once the game has set it, as on a device; 30 fps before
        public static float FrameTime => Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 30f;
        public static Action<string> LogSink = Console.WriteLine;
        public static Vector3 Acceleration = new Vector3(0f, 0f, -1f);

        internal static void Log(string line) => LogSink?.Invoke(line);

        public static void Reset()
        {
            HostLoop.Reset();
            Resources.HostReset();
            Time.HostReset();
            Input.HostReset();
            Screen.HostReset();
            Application.HostReset();
            TouchScreenKeyboard.sOpen = null;
            Acceleration = new Vector3(0f, 0f, -1f);
            PlayerPrefs.HostLoad();
            Physics.HostReset();
            MediaHost.HostReset();
            Random.seed = Random.DefaultSeed;
        }

        public static void RegisterScene(string name, Action build) => HostLoop.sScenes[name] = build;

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            Resources.sPrefabs[path] = build;
            Resources.HostForget(path);
        }

        public static void LoadScene(string name) => HostLoop.LoadNow(name);
        public static void Frame() => HostLoop.Frame();

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void TouchDown(float x, float y)
        {
            Input.sPos = new Vector2(x, y);
            if (!Input.sDown) Input.sBeganPending = true;
            Input.sDown = true;
        }

        public static void TouchMove(float x, float y) => Input.sPos = new Vector2(x, y);
        public static void TouchUp() => Input.sDown = false;

        public static void Tap(float x, float y)
        {
            TouchDown(x, y);
            Frame();
            TouchUp();
            Frame();
            Frame();
        }

        public static void Drag(float x1, float y1, float x2, float y2, float seconds)
        {
            TouchDown(x1, y1);
            Frame();
            int n = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 1; i <= n; i++)
            {
                float t = (float)i / n;
                TouchMove(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t);
                Frame();
            }
            TouchUp();
            Frame();
            Frame();
        }

        public static void Hold(float x, float y, float seconds)
        {
            TouchDown(x, y);
            Frame();
            int n = Math.Max(0, (int)Math.Round(seconds / FrameTime) - 1);
            for (int i = 0; i < n; i++) Frame();
            TouchUp();
            Frame();
            Frame();
        }

        public static void Key(KeyCode key)
        {
            Input.sKeyPending.Add(key);
            Frame();
            Frame();
        }

        public static void Type(string text) => TouchScreenKeyboard.HostType(text);

        public static string DescribeObjects(string nameFilter)
        {
            var sb = new StringBuilder();
            foreach (Object o in Object.sLive.ToArray())
            {
                if (!(o is GameObject g) || g.mDestroyed || !g.activeInHierarchy) continue;
                if (!string.IsNullOrEmpty(nameFilter) && g.mName.IndexOf(nameFilter, StringComparison.Ordinal) < 0) continue;
                string path = g.mName;
                for (Transform p = g.mTransform.mParent; p is not null; p = p.mParent) path = p.mGameObject.mName + "/" + path;
                Vector3 pos = g.mTransform.position;
                var comps = new List<string>();
                foreach (Component c in g.mComponents)
                    if (!(c is Transform) && !c.mDestroyed)
                        comps.Add(c.GetType().Name + (c is Behaviour b && !b.enabled ? "(disabled)" : ""));
                sb.Append(path).Append(string.Format(CultureInfo.InvariantCulture, " ({0:F2}, {1:F2}, {2:F2}) ", pos.x, pos.y, pos.z))
                  .Append('[').Append(string.Join(", ", comps)).Append("]\n");
            }
            return sb.ToString().TrimEnd('\n');
        }
    }
}
