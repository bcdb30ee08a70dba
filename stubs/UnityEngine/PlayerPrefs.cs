// Stand-in for UnityEngine's PlayerPrefs: one plain text file PlayerPrefs.txt under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Keeps preferences in memory, read once from the text file and dropped on Player.reset.
    /// Unlike Unity, which writes to disk on Save or on quit, every Set call here rewrites the
    /// whole file at once.
    /// </summary>
    public sealed class PlayerPrefs
    {
        static Dictionary<string, object> cache;

        static PlayerPrefs()
        {
            Player.onReset += () => cache = null;
        }

        static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        // line: type<TAB>key<TAB>value, type i/f/s; \t \n \\ escaped
        static Dictionary<string, object> prefs
        {
            get
            {
                if (cache != null) { return cache; }
                cache = new Dictionary<string, object>();
                if (!File.Exists(file)) { return cache; }
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) { continue; }
                    string key = unescape(p[1]), val = unescape(p[2]);
                    if (p[0] == "i") { cache[key] = int.Parse(val, CultureInfo.InvariantCulture); }
                    else if (p[0] == "f") { cache[key] = float.Parse(val, CultureInfo.InvariantCulture); }
                    else { cache[key] = val; }
                }
                return cache;
            }
        }

        static string escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }

        static void set(string key, object value)
        {
            prefs[key] = value;
            Save();
        }

        public static void Save()
        {
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in prefs)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string val = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)
                    : kv.Value is int ? ((int)kv.Value).ToString(CultureInfo.InvariantCulture) : (string)kv.Value;
                b.Append(type).Append('\t').Append(escape(kv.Key)).Append('\t').Append(escape(val)).Append('\n');
            }
            File.WriteAllText(file, b.ToString());
        }

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }

        public static void SetInt(string key, int value) { set(key, value); }
        public static void SetFloat(string key, float value) { set(key, value); }
        public static void SetString(string key, string value) { set(key, value ?? ""); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
    }
}
