// Stands in for the engine's platform services: PlayerPrefs, Application, Screen, Resolution, QualitySettings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string filePath;

        // Host side: where Save writes and from where the values are read when it is set (null: memory only).
        public static string FilePath { get => filePath; set { filePath = value; Load(); } }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();

        // One line per key: "i<TAB>key<TAB>value" or "s<TAB>key<TAB>value".
        public static void Save()
        {
            if (filePath == null) return;
            string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(filePath, values.Select(p => (p.Value is int ? "i\t" : "s\t") + p.Key + "\t" + p.Value));
        }

        internal static void Load()
        {
            values.Clear();
            if (filePath == null || !File.Exists(filePath)) return;
            foreach (string line in File.ReadAllLines(filePath))
            {
                string[] f = line.Split('\t');
                if (f.Length != 3) continue;
                if (f[0] == "i" && int.TryParse(f[2], out int i)) values[f[1]] = i;
                else if (f[0] == "s") values[f[1]] = f[2];
            }
        }

        internal static void ResetState() { values.Clear(); filePath = null; }
    }

    public static class Application
    {
        public static bool QuitRequested;   // host side: the host's loop ends once it is set
        public static string LastURL;       // host side: the last address OpenURL was given

        /// <summary>
        /// Fixed at true in this stub; in Unity it is false in the editor outside Play mode.
        /// </summary>
        public static bool isPlaying => true;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        /// <summary>
        /// This stub only prints the address and keeps it in LastURL; Unity hands it to the
        /// operating system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL: " + url);
            LastURL = url;
        }

        internal static void ResetState() { QuitRequested = false; LastURL = null; }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public Resolution(int width, int height, int refreshRate) { this.width = width; this.height = height; this.refreshRate = refreshRate; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        // Host side: the stand-in display's modes (a display may list a mode twice) and its current mode.
        public static Resolution[] Modes;
        public static Resolution currentResolution { get; private set; }
        public static bool fullScreen { get; set; }
        public static Resolution[] resolutions => (Resolution[])Modes.Clone();

        static Screen() => ResetState();

        /// <summary>
        /// Here the new size shows in currentResolution at once and keeps the old refresh rate; in
        /// Unity the switch happens only when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution(width, height, currentResolution.refreshRate);
            fullScreen = fullscreen;
        }

        internal static void ResetState()
        {
            Modes = new[] { new Resolution(1280, 720, 60), new Resolution(1366, 768, 60), new Resolution(1600, 900, 60),
                            new Resolution(1920, 1080, 60), new Resolution(1920, 1080, 60) };
            currentResolution = new Resolution(1920, 1080, 60);
            fullScreen = true;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        internal static void ResetState() => vSyncCount = 1;
    }
}
