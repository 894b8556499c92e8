// Stand-in for UnityEngine.Resources, TextAsset and ScriptableObject: prefabs from the host's builders (kept as templates
// outside the scene), text assets from the shipped data files, and blank placeholders for missing art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Resources
    {
        internal static Dictionary<string, Func<GameObject>> sPrefabs = new Dictionary<string, Func<GameObject>>();
        static Dictionary<string, Object> sAssets = new Dictionary<string, Object>();
        static readonly string[] sDataExtensions = { ".txt", ".csv", ".json", ".xml", ".bytes" };

        // Asset types of the game's art that untyped Load calls are cast to (what Unity's asset database would know).
        static readonly (string prefix, Type type)[] sUntypedArt =
        {
            ("Shadow/Meterials/", typeof(Material)), ("Ball_alpha", typeof(Material)), ("barrel_explode", typeof(Material)), ("crate_explode", typeof(Material)),
            ("Shadow/", typeof(Texture)), ("Mine/MineFlash", typeof(Texture)),
            ("Metal", typeof(PhysicMaterial)), ("Bouncy", typeof(PhysicMaterial)),
        };

        public static Object Load(string path) => Load(path, null);

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = path ?? "";
            Type type = systemTypeInstance ?? typeof(Object);
            if (sPrefabs.TryGetValue(path, out Func<GameObject> build))
            {
                GameObject template = Template(path, build);
                if (type.IsAssignableFrom(typeof(GameObject))) return template;
                if (typeof(Component).IsAssignableFrom(type) && template.GetComponent(type) is Component c) return c;
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string file = DataFile(path);
                if (file != null) return Cached(path, typeof(TextAsset), () => new TextAsset(File.ReadAllText(file)));
            }
            if (systemTypeInstance == null)
                foreach (var (prefix, t) in sUntypedArt)
                    if (prefix.EndsWith("/") ? path.StartsWith(prefix) : path == prefix)
                    {
                        type = t;
                        break;
                    }
            if (type == typeof(Object)) type = typeof(GameObject);
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            // A path with no prefab or data file still gives a cached blank object of the
            // requested type, and an untyped load gets a new GameObject. Unity's Load returns null
            // for a missing asset. Here null comes back only for abstract or non-Object types.
            return Cached(path, type, () => Placeholder(path, type));
        }

        static GameObject Template(string path, Func<GameObject> build)
        {
            string key = "prefab|" + path;
            if (sAssets.TryGetValue(key, out Object o) && o) return (GameObject)o;
            GameObject g;
            HostLoop.sTemplateDepth++;
            try { g = build(); }
            finally { HostLoop.sTemplateDepth--; }
            foreach (GameObject x in g.HostSubtree())
            {
                x.mTemplate = true;
                x.mNotifiedActive = false;
            }
            sAssets[key] = g;
            return g;
        }

        static Object Cached(string path, Type type, Func<Object> make)
        {
            string key = type.FullName + "|" + path;
            if (sAssets.TryGetValue(key, out Object o) && o) return o;
            o = make();
            sAssets[key] = o;
            return o;
        }

        static Object Placeholder(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                HostLoop.sTemplateDepth++;
                try
                {
                    var g = new GameObject(name);
                    return type == typeof(GameObject) ? g : g.AddComponent(type);
                }
                finally { HostLoop.sTemplateDepth--; }
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        static string DataFile(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (string ext in sDataExtensions)
            {
                string f = Path.Combine(dir, path + ext);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        /// <summary>
        /// Returns an operation already marked done and frees nothing, unlike Unity, which unloads
        /// unreferenced assets asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { mDone = true };

        internal static void HostReset()
        {
            sPrefabs = new Dictionary<string, Func<GameObject>>();
            sAssets = new Dictionary<string, Object>();
        }

        internal static void HostForget(string path) => sAssets.Remove("prefab|" + path);
    }

    public class TextAsset : Object
    {
        readonly string mText = "";
        public TextAsset() { }
        public TextAsset(string text) { mText = text ?? ""; }
        public string text => mText;
        public override string ToString() => mText;
    }

    public class ScriptableObject : Object
    {
        public ScriptableObject() { }
    }
}
