/*
 * Classifies the device's reported language tag as Traditional or Simplified Chinese by substring
 * matching, and falls back to Unknown when no known marker appears.
 */
using System.Runtime.InteropServices;

class LanguageChecker {
  public enum ChineseLanguageType {Unknown, Traditional, Simplified};
  [DllImport("__Internal")]
  private static extern string _getCurrentLanguage();

  /// <summary>
  /// Always returns an empty string, never null. An empty string matches none of the substrings
  /// below, so GetChineseLanguageType then yields Unknown.
  /// </summary>
  public static string GetCurrentLanguage() {
    return string.Empty;
  }

  /// <summary>
  /// Script subtags are tested before region codes because OS X may report zh-CN for either script.
  /// For example, "zh-Hant-CN" returns Traditional, since "Hant" is checked before "zh-CN" could
  /// select Simplified.
  /// </summary>
  public static ChineseLanguageType GetChineseLanguageType() {
    // Some platforms (like Android) do not return anything here, we treat them as "unknown/neutral"
    string language = GetCurrentLanguage();

    // OS X returns 'zh-CN' (Traditional) and 'zh-Hans-CN' (Simplified)
    if(language == null) {
      return ChineseLanguageType.Unknown;
    }
    else if(language.Contains("Hant")) { // TraditionalHan?
      return ChineseLanguageType.Traditional;
    }
    else if(language.Contains("Hans")) { // SimplifiedHan
      return ChineseLanguageType.Simplified;
    }

    // iOS returns 'zh-Hant' (Traditional), 'zh-HK' (Traditional), 'zh-TW' (Traditional), 'zh-MO' (Traditional)
    // and 'zh-Hans' (Simplified), 'zh-CN'(Simplified), 'zh-SG' (Simplified)
    // however, flags will differ from OS to OS:
    // OS X may return 'zh-CN' for both Traditional and Simplified!
    else if(language.Contains("zh-HK") ||
            language.Contains("zh-TW") ||
            language.Contains("zh-MO")) {
      return ChineseLanguageType.Traditional;
    }
    else if(language.Contains("zh-CN")) {
      return ChineseLanguageType.Simplified;
    }

    // we should never get here, as zh indicates Chinese language
    // but just in case make it "unknown/neutral"
    return ChineseLanguageType.Unknown;
  }
}
