// Stand-in for Unity's PlayerPrefs: kept in a text file (one "key<TAB>type<TAB>value" line each, escaped), read on first use, written by Save.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string file = Path.Combine(AppContext.BaseDirectory, "game.playerprefs");
        static Dictionary<string, object> prefs;

        // Stand-in: the file the prefs live in; setting it drops the in-memory copy so the next use reads the new file.
        public static string path
        {
            get => file;
            set { file = value; prefs = null; }
        }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (!File.Exists(file)) return prefs;
                foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                {
                    string[] f = line.Split('\t');
                    if (f.Length != 3) continue;
                    string key = Unescape(f[0]), v = Unescape(f[2]);
                    if (f[1] == "i") prefs[key] = int.Parse(v, CultureInfo.InvariantCulture);
                    else if (f[1] == "f") prefs[key] = float.Parse(v, CultureInfo.InvariantCulture);
                    else prefs[key] = v;
                }
                return prefs;
            }
        }

        static T Get<T>(string key, T defaultValue) => Prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void SetString(string key, string value) => Prefs[key] = value ?? "";
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) => Prefs.Remove(key);
        public static void DeleteAll() => Prefs.Clear();

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Prefs)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float fl ? fl.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(v)).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(file, sb.ToString(), new UTF8Encoding(false));
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }
}
