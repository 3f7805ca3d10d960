/*
 * Stands in for the SmartLocalization library's SmartCultureInfo: a language the game can show,
 * known by its culture code; also maps the engine's SystemLanguage names to those codes.
 */
using System.Collections.Generic;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;

        private static readonly Dictionary<string, string> codes = new Dictionary<string, string>
        {
            {"Afrikaans", "af"}, {"Arabic", "ar"}, {"Basque", "eu"}, {"Belarusian", "be"}, {"Bulgarian", "bg"},
            {"Catalan", "ca"}, {"Chinese", "zh-CHS"}, {"ChineseSimplified", "zh-CHS"}, {"ChineseTraditional", "zh-CHT"},
            {"Czech", "cs"}, {"Danish", "da"}, {"Dutch", "nl"}, {"English", "en"}, {"Estonian", "et"},
            {"Faroese", "fo"}, {"Finnish", "fi"}, {"French", "fr"}, {"German", "de"}, {"Greek", "el"},
            {"Hebrew", "he"}, {"Hungarian", "hu"}, {"Icelandic", "is"}, {"Indonesian", "id"}, {"Italian", "it"},
            {"Japanese", "ja"}, {"Korean", "ko"}, {"Latvian", "lv"}, {"Lithuanian", "lt"}, {"Norwegian", "no"},
            {"Polish", "pl"}, {"Portuguese", "pt"}, {"Romanian", "ro"}, {"Russian", "ru"}, {"SerboCroatian", "sr"},
            {"Slovak", "sk"}, {"Slovenian", "sl"}, {"Spanish", "es"}, {"Swedish", "sv"}, {"Thai", "th"},
            {"Turkish", "tr"}, {"Ukrainian", "uk"}, {"Vietnamese", "vi"},
        };

        public SmartCultureInfo(string languageCode)
        {
            this.languageCode = languageCode;
        }

        /// <summary>
        /// The culture code of a SystemLanguage name, or null for an unknown language.
        /// </summary>
        public static string CodeOf(string systemLanguageName)
        {
            string code;
            return codes.TryGetValue(systemLanguageName, out code) ? code : null;
        }
    }
}
