/*
 * Stands in for the SmartLocalization library's LanguageManager: the singleton the game asks for its
 * texts in the current language.
 *
 * Data format: one file per language in the game's Resources folder, Resources/Localization/<code>.json
 * (read with Resources.Load<TextAsset>("Localization/<code>")), holding one flat JSON object
 * {"Key.Name": "text", ...}. <code> is the culture code the game uses ("en", "de", "zh-CHS", ...).
 * A language is available when its file is there; "en" is the fallback.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager languageManager);

    public class LanguageManager : MonoBehaviour
    {
        public const string DefaultLanguage = "en";

        private static LanguageManager instance;

        private Dictionary<string, string> texts = new Dictionary<string, string>();

        public event ChangeLanguageEventHandler OnChangeLanguage;

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("LanguageManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<LanguageManager>();
                    SmartCultureInfo device = instance.GetDeviceCultureIfSupported();
                    instance.ChangeLanguage(device != null ? device.languageCode : DefaultLanguage);
                }
                return instance;
            }
        }

        void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        public string GetTextValue(string key)
        {
            string text;
            if (key != null && texts.TryGetValue(key, out text))
            {
                return text;
            }
            Debug.LogWarning("LanguageManager: no text for key " + key);
            return key;
        }

        public bool HasKey(string key)
        {
            return key != null && texts.ContainsKey(key);
        }

        /// <summary>
        /// The culture of the device's language (Application.systemLanguage) when its file exists, else null.
        /// </summary>
        public SmartCultureInfo GetDeviceCultureIfSupported()
        {
            string code = SmartCultureInfo.CodeOf(Application.systemLanguage.ToString());
            return code != null && Load(code) != null ? new SmartCultureInfo(code) : null;
        }

        /// <summary>
        /// Loads the language's texts and tells the listeners; a language without a file keeps the
        /// current one (or falls back to English when none is loaded yet).
        /// </summary>
        public void ChangeLanguage(string languageCode)
        {
            Dictionary<string, string> loaded = Load(languageCode);
            if (loaded == null)
            {
                Debug.LogError("LanguageManager: no localisation file for " + languageCode);
                if (CurrentlyLoadedCulture != null || languageCode == DefaultLanguage)
                {
                    return;
                }
                languageCode = DefaultLanguage;
                loaded = Load(languageCode) ?? new Dictionary<string, string>();
            }
            texts = loaded;
            CurrentlyLoadedCulture = new SmartCultureInfo(languageCode);
            if (OnChangeLanguage != null)
            {
                OnChangeLanguage(this);
            }
        }

        private static Dictionary<string, string> Load(string languageCode)
        {
            if (string.IsNullOrEmpty(languageCode))
            {
                return null;
            }
            TextAsset asset = Resources.Load<TextAsset>("Localization/" + languageCode);
            if (asset == null || string.IsNullOrEmpty(asset.text))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
        }
    }
}
