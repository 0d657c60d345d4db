// Stand-in for the Unity engine's PlayerPrefs (a prefs.txt file under persistentDataPath), Application and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;

        /// <summary>
        /// This is always true in the stub, whereas in Unity it is false in the editor outside play
        /// mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        /// <summary>Settable by the host; by default $KATYOHUGETSU_DATA, else a folder in the user's data folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                return dataPath ?? (dataPath = Environment.GetEnvironmentVariable("KATYOHUGETSU_DATA")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "katyohugetsu"));
            }
            set { dataPath = value; PlayerPrefs.Forget(); }
        }

        /// <summary>Stand-in only: every address opened, in order.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Host.Output?.Invoke("url: " + url);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, (char type, string value)> data;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

        static Dictionary<string, (char, string)> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, (char, string)>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var p = line.Split('\t', 3);
                        if (p.Length == 3) data[p[1]] = (p[0][0], p[2]);
                    }
                return data;
            }
        }

        /// <summary>Drops what was read, so the next use reads the file again.</summary>
        internal static void Forget() { data = null; }

        static string Get(string key, char type) { return Data.TryGetValue(key, out var v) && v.Item1 == type ? v.Item2 : null; }

        static void Set(string key, char type, string value)
        {
            Data[key] = (type, value);
            // Each set writes the whole file straight away, whereas Unity's PlayerPrefs keep
            // changes in memory until Save or quit.
            Save();
            Host.Output?.Invoke("prefs: " + key + " = " + value);
        }

        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Data.Select(p => p.Value.Item1 + "\t" + p.Key + "\t" + p.Value.Item2));
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Output?.Invoke("log: " + message); }
        public static void LogWarning(object message) { Host.Output?.Invoke("warning: " + message); }
        public static void LogError(object message) { Host.Output?.Invoke("error: " + message); }
    }
}
