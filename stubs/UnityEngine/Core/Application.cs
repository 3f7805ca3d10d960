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
                        dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Game");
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

        // LANG such as "de_DE.UTF-8": the language part names the SystemLanguage.
        static SystemLanguage Language(string lang)
        {
            string code = string.IsNullOrEmpty(lang) ? "" : lang.Split('_', '.', '-')[0].ToLowerInvariant();
            switch (code)
            {
                case "en": return SystemLanguage.English;
                case "de": return SystemLanguage.German;
                case "fr": return SystemLanguage.French;
                case "es": return SystemLanguage.Spanish;
                case "it": return SystemLanguage.Italian;
                case "pt": return SystemLanguage.Portuguese;
                case "nl": return SystemLanguage.Dutch;
                case "ru": return SystemLanguage.Russian;
                case "pl": return SystemLanguage.Polish;
                case "sv": return SystemLanguage.Swedish;
                case "tr": return SystemLanguage.Turkish;
                case "ja": return SystemLanguage.Japanese;
                case "ko": return SystemLanguage.Korean;
                case "zh": return lang.Contains("TW") || lang.Contains("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                case "": case "c": case "posix": return SystemLanguage.English;
                default:
                    foreach (var c in System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.NeutralCultures))
                        if (c.TwoLetterISOLanguageName == code && Enum.TryParse(c.EnglishName, out SystemLanguage l)) return l;
                    return SystemLanguage.Unknown;
            }
        }
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9,
        English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Hungarian = 18,
        Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26,
        Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34,
        Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex, null); }
        public static void LoadScene(string sceneName) { Engine.RequestScene(-1, sceneName); }
    }
}
