// Stand-in for the Unity engine: PlayerPrefs, kept in a file (PLAYER_PREFS, else PlayerPrefs.txt in the working folder) so settings last between runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly object Gate = new object();
        private static Dictionary<string, object> values;

        private static string FilePath => Environment.GetEnvironmentVariable("PLAYER_PREFS") is string path && path != "" ? path : "PlayerPrefs.txt";

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);

        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);

        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetFloat(string key, float value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static bool HasKey(string key)
        {
            lock (Gate)
                return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key) => Change(v => v.Remove(key));

        public static void DeleteAll() => Change(v => v.Clear());

        public static void Save() => Change(v => { });

        /// <summary>
        /// Host side: reads the file again, as a new run of the game would.
        /// </summary>
        public static void Reload()
        {
            lock (Gate)
                values = null;
        }

        private static T Get<T>(string key, T defaultValue)
        {
            lock (Gate)
                return Values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
        }

        private static void Set(string key, object value) => Change(v => v[key] = value);

        /// <summary>
        /// Every set, delete or save writes the whole file at once. Unity instead writes to disk
        /// only on Save or when the application quits.
        /// </summary>
        private static void Change(Action<Dictionary<string, object>> change)
        {
            lock (Gate)
            {
                change(Values);
                File.WriteAllLines(FilePath, values.Select(kv =>
                    (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" +
                    Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
            }
        }

        /// <summary>
        /// Lines of kind (i, f or s), key and value, tab-separated and escaped.
        /// </summary>
        private static Dictionary<string, object> Values
        {
            get
            {
                if (values != null)
                    return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(FilePath))
                    return values;
                foreach (var parts in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                {
                    var text = Uri.UnescapeDataString(parts[2]);
                    values[Uri.UnescapeDataString(parts[1])] = parts[0] == "i" ? int.Parse(text, CultureInfo.InvariantCulture)
                        : parts[0] == "f" ? float.Parse(text, CultureInfo.InvariantCulture)
                        : (object)text;
                }
                return values;
            }
        }
    }
}
