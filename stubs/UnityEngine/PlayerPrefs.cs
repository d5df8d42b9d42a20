// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): kept in memory and written to one file on
// Save, so that a second start sees the first one's profile. Engine-side: PlayerPrefs.FilePath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every pref in one dictionary by key, typed as int, float or string. Setting FilePath
    /// drops the current values and reads the file's tab-separated lines, and Save writes them back
    /// with keys and strings in Base64, so tabs and newlines inside them survive.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string filePath;

        /// <summary>The file the prefs are kept in (null: memory only, as in the tests). Setting it loads the file.</summary>
        public static string FilePath
        {
            get => filePath;
            set
            {
                filePath = value;
                values.Clear();
                if (value == null || !File.Exists(value)) return;
                foreach (var line in File.ReadAllLines(value))
                {
                    var p = line.Split('\t');
                    if (p.Length != 3) continue;
                    var key = Encoding.UTF8.GetString(Convert.FromBase64String(p[1]));
                    values[key] = p[0] switch
                    {
                        "i" => int.Parse(p[2], CultureInfo.InvariantCulture),
                        "f" => float.Parse(p[2], CultureInfo.InvariantCulture),
                        _ => (object)Encoding.UTF8.GetString(Convert.FromBase64String(p[2])),
                    };
                }
            }
        }

        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();

        public static void Save()
        {
            if (filePath == null) return;
            var sb = new StringBuilder();
            foreach (var kv in values)
            {
                string key = Convert.ToBase64String(Encoding.UTF8.GetBytes(kv.Key));
                string text = kv.Value switch
                {
                    int i => "i\t" + key + "\t" + i.ToString(CultureInfo.InvariantCulture),
                    float f => "f\t" + key + "\t" + f.ToString("R", CultureInfo.InvariantCulture),
                    _ => "s\t" + key + "\t" + Convert.ToBase64String(Encoding.UTF8.GetBytes((string)kv.Value)),
                };
                sb.AppendLine(text);
            }
            File.WriteAllText(filePath, sb.ToString());
        }
    }
}
