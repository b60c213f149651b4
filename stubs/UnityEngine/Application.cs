// Stand-in for the engine's (UnityEngine) application services: Application, Debug, Cursor,
// Screen, QualitySettings, PlayerPrefs (files under the data folder) and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        LinuxPlayer = 13,
        Switch = 32
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian = 18, Icelandic, Indonesian,
        Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
        SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
        ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum FullScreenMode
    {
        FullScreenWindow,
        Windowed
    }

    public static class Application
    {
        /// <summary>The environment variable that names the data folder; a temporary folder by default.</summary>
        public const string DataFolderVariable = "GAME_DATA_PATH";
        /// <summary>The environment variable that names the system language; English by default.</summary>
        public const string LanguageVariable = "GAME_SYSTEM_LANGUAGE";

        public static bool isPlaying => true;
        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        internal static bool quitRequested;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(DataFolderVariable);
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static SystemLanguage systemLanguage =>
            Enum.TryParse(Environment.GetEnvironmentVariable(LanguageVariable), out SystemLanguage language) ? language : SystemLanguage.English;

        public static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            Runtime.Quit();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    [Serializable]
    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        private static readonly Resolution[] defaultModes =
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 }
        };

        private static Resolution current = defaultModes[2];

        static Screen()
        {
            Runtime.Resetting += () =>
            {
                current = defaultModes[2];
                resolutions = defaultModes;
                fullScreenMode = FullScreenMode.FullScreenWindow;
            };
        }

        public static Resolution[] resolutions { get; internal set; } = defaultModes;

        public static Resolution currentResolution => current;
        public static int width => current.width;
        public static int height => current.height;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;

        public static void SetResolution(int width, int height, FullScreenMode mode)
        {
            current = new Resolution { width = width, height = height };
            fullScreenMode = mode;
        }

        public static void SetResolution(int width, int height, bool fullscreen) =>
            SetResolution(width, height, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed);
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    /// <summary>Integer preferences kept in one file in the data folder.</summary>
    public static class PlayerPrefs
    {
        private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        private static Dictionary<string, int> Read()
        {
            if (!File.Exists(FilePath)) return new Dictionary<string, int>();
            return File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 2)
                .ToDictionary(p => p[0], p => int.Parse(p[1]));
        }

        public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Resources
    {
        /// <summary>All objects of the type, inactive ones and prefabs included.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object =>
            Runtime.objects.ToList().SelectMany(g => g.components.OfType<T>().Concat(g is T t ? new[] { t } : new T[0])).ToArray();
    }
}
