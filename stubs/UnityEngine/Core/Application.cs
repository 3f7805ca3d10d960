// Stands in for Unity's Application and SceneManager: a desktop player's paths and platform, scene loading through the runner.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static string dataFolder;

        // The folder the host set (Engine.PersistentDataPath), else $PERSISTENT_DATA_PATH, else one under the user's home.
        public static string persistentDataPath
        {
            get
            {
                if (dataFolder == null)
                {
                    dataFolder = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(dataFolder))
                        dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
                }
                Directory.CreateDirectory(dataFolder);
                return dataFolder;
            }
        }
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage { get { return Language(Environment.GetEnvironmentVariable("LANG")); } }

        public static string loadedLevelName { get; internal set; } = "";
        public static void LoadLevel(int index) { Engine.RequestScene(index, null); }

        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        public static void Quit()
        {
            Console.WriteLine("Quit");
            Engine.Quit();
        }

        // LANG such as "zh_CN.UTF-8": the language part names the SystemLanguage; the languages the game has no texts for are Unknown.
        static SystemLanguage Language(string lang)
        {
            string code = string.IsNullOrEmpty(lang) ? "" : lang.Split('_', '.', '-')[0].ToLowerInvariant();
            switch (code)
            {
                case "": case "c": case "posix": case "en": return SystemLanguage.English;
                case "zh": return lang.Contains("TW") || lang.Contains("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                default: return SystemLanguage.Unknown;
            }
        }
    }

    public enum SystemLanguage { English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex, null); }
        public static void LoadScene(string sceneName) { Engine.RequestScene(-1, sceneName); }
    }
}
