// Stand-in for UnityEngine.PlayerPrefs: a real int/float/string store written through to a file (SMASHBALL_PREFS,
// default ./smashball-prefs.txt), one `type<TAB>key<TAB>value` line per key.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        static Dictionary<string, object> sStore;

        static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("SMASHBALL_PREFS");
                return string.IsNullOrEmpty(p) ? Path.Combine(Directory.GetCurrentDirectory(), "smashball-prefs.txt") : p;
            }
        }

        static Dictionary<string, object> Store
        {
            get
            {
                if (sStore == null) HostLoad();
                return sStore;
            }
        }

        internal static void HostLoad()
        {
            sStore = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] f = line.Split('\t');
                if (f.Length != 3) continue;
                string key = Unescape(f[1]), value = Unescape(f[2]);
                if (f[0] == "i" && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) sStore[key] = i;
                else if (f[0] == "f" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float x)) sStore[key] = x;
                else if (f[0] == "s") sStore[key] = value;
            }
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Store)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string value = kv.Value is float x ? x.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            string path = FilePath;
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(path, sb.ToString());
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Each Set, like DeleteKey and DeleteAll, rewrites the whole file straight away. Unity
        /// keeps changes in memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value)
        {
            Store[key ?? ""] = value;
            Save();
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static int GetInt(string key, int defaultValue = 0) => Store.TryGetValue(key ?? "", out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Store.TryGetValue(key ?? "", out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Store.TryGetValue(key ?? "", out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Store.ContainsKey(key ?? "");

        public static void DeleteKey(string key)
        {
            if (Store.Remove(key ?? "")) Save();
        }

        public static void DeleteAll()
        {
            Store.Clear();
            Save();
        }
    }
}
