/*
 * Maps language codes to fonts for localized text, with a default for unlisted languages.
 */
using System;
using UnityEngine;

public class FontManager : MonoBehaviour {

	public FontEntry[] fonts;
	public Font defaultFont;
	private static FontManager instance;

	/// <summary>
	/// Finds a scene FontManager on first use, otherwise instantiates the "Font Manager" prefab
	/// from Resources, then caches it.
	/// </summary>
	public static FontManager Instance {
		get {
			if (ReferenceEquals (instance, null)) {
				instance = (FontManager)FindObjectOfType (typeof(FontManager));
				if (ReferenceEquals (instance, null)) {
					FontManager fontManager = (FontManager)Resources.Load ("Font Manager", typeof(FontManager));
					instance = Instantiate (fontManager);
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// The first entry whose code matches exactly (case-sensitive) wins; otherwise defaultFont is
	/// returned.
	/// </summary>
	public Font GetFont (string languageCode) {
		for (int i = 0; i < fonts.Length; i++) {
			if (fonts [i].languageCode == languageCode) {
				return fonts [i].font;
			}
		}
		return defaultFont;
	}

	[Serializable]
	public class FontEntry{
		public string languageCode;
		public Font font;
	}
}
