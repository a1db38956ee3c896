// Stand-in for I2 Localization (I2.Loc): only the members the game's scripts call.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static string currentLanguage = "English";

        public static string CurrentLanguage
        {
            get { return currentLanguage; }
            set { currentLanguage = value; }
        }
    }

    /// <summary>
    /// Looks terms up in the language source Resources/I2Languages
    /// ({"English": {"term": "text"}, "Vietnamese": {...}}): the current language first, then
    /// English, then the term itself.
    /// </summary>
    public static class ScriptLocalization
    {
        const string SourcePath = "I2Languages";
        const string FallbackLanguage = "English";

        static Dictionary<string, Dictionary<string, string>> source;

        public static string Get(string term)
        {
            return Get(term, false);
        }

        /// <summary>fixForRTL only changes right-to-left languages; the source holds none.</summary>
        public static string Get(string term, bool fixForRTL)
        {
            Dictionary<string, Dictionary<string, string>> languages = Source();
            string text;
            if (languages != null)
            {
                if (Find(languages, LocalizationManager.CurrentLanguage, term, out text))
                {
                    return text;
                }
                if (Find(languages, FallbackLanguage, term, out text))
                {
                    return text;
                }
            }
            return term;
        }

        static bool Find(Dictionary<string, Dictionary<string, string>> languages, string language, string term, out string text)
        {
            Dictionary<string, string> terms;
            text = null;
            return language != null && languages.TryGetValue(language, out terms) && terms.TryGetValue(term, out text);
        }

        /// <summary>Parsed once; a missing source is looked for again on the next call.</summary>
        static Dictionary<string, Dictionary<string, string>> Source()
        {
            if (source == null)
            {
                string json = Resources.LoadText(SourcePath);
                if (json != null)
                {
                    source = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(json);
                }
            }
            return source;
        }
    }
}
