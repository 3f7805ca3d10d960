/*
 * Keeps this object's Text in the current language's font: it applies FontManager's font at Start
 * and again on every language change until destroyed.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class LocalizedFont : MonoBehaviour {

	Text textObject;

	void Start () {
		textObject = GetComponent<Text> ();
		LanguageManager instance = LanguageManager.Instance;
		instance.OnChangeLanguage += OnChangeLanguage;
		OnChangeLanguage (instance);
	}

	void OnDestroy () {
		// HasInstance is checked so teardown only unsubscribes from a manager that already exists.
		if (LanguageManager.HasInstance) {
			LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
		}
	}

	void OnChangeLanguage (LanguageManager languageManager) {

		Font usedFont = FontManager.Instance.GetFont (languageManager.CurrentlyLoadedCulture.languageCode);
		if (textObject != null) {
			textObject.font = usedFont;
		}
	}
}
