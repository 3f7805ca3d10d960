/*
 * Keeps a UI Text showing the current language's string for localizedKey. Start subscribes to
 * LanguageManager's change event and applies the text once, every later change rewrites it, and
 * OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
    /// <summary>
    /// Behaviour which localizes a Text component.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour
    {
        /// <summary>
        /// The key which the text is localized by.
        /// </summary>
        public string localizedKey = "INSERT_KEY_HERE";

        /// <summary>
        /// Cached in Start; a language change before Start would find it null.
        /// </summary>
        private Text textObject;
        
        void Start()
        {
            // Get the attached Text component.
            textObject = GetComponent<Text>();

            // Add text update when language changes.
            LanguageManager languageManager = LanguageManager.Instance;
            languageManager.OnChangeLanguage += new ChangeLanguageEventHandler(OnChangeLanguage);

            // Update text to make sure it's set on start.
            OnChangeLanguage(languageManager);
        }

        void OnDestroy()
        {
            // Checked first so unsubscribing is skipped when no manager exists, such as when it
            // was destroyed earlier.
            if (LanguageManager.HasInstance)
            {
                // Remove callback to avoid errors after object has been destroyed.
                LanguageManager.Instance.OnChangeLanguage -= new ChangeLanguageEventHandler(OnChangeLanguage);
            }
        }
        
        /// <summary>
        /// The argument is ignored; the value is read from the singleton.
        /// </summary>
        void OnChangeLanguage(LanguageManager languageManager)
        {
            // Update text with the new language.
            textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
        }
    }
}
