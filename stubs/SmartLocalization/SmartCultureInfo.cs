/*
 * Stands in for the SmartLocalization library's SmartCultureInfo: a language the game can show,
 * known by its culture code; also maps the engine's SystemLanguage names of the languages the game has
 * texts for to those codes.
 */
using System.Collections.Generic;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;

        private static readonly Dictionary<string, string> codes = new Dictionary<string, string>
        {
            {"English", "en"}, {"ChineseSimplified", "zh-CHS"}, {"ChineseTraditional", "zh-CHT"},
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
