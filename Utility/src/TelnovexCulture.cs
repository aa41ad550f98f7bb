using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Utility
{
    /// <summary>
    /// Describes the mapping between a Elnono language exists and its culture attributes.
    /// </summary>
    public class LanguageInfo
    {
        private string culture_name;
        private string language_name;

        /// <summary>
        /// Constructs a LanguageInfo object
        /// </summary>
        /// <param name="culture_name">The culture name associated with the language.</param>
        /// <param name="language_name">The language name associated with the culture
        /// name.</param>
        public LanguageInfo(string culture_name, string language_name)
        {
            this.culture_name = culture_name;
            this.language_name = language_name;
        }

        /// <summary>
        /// Gets the culture name.
        /// </summary>
        public string CultureName
        {
            get { return culture_name; }
        }

        /// <summary>
        /// Gets the language name.
        /// </summary>
        public string LanguageName
        {
            get { return language_name; }
        }
    }

    /// <summary>
    /// Provides language defaults based on Elnono language IDs, language names and language culture names.
    /// </summary>
    public class TelnovexCulture
    {
        private Dictionary<ELANG, LanguageInfo> langs_;

        /// <summary>
        /// Generates a mapping between Elnono language IDs, language names and
        /// language culture names.
        /// </summary>
        /// <returns>Mapping between Elnono language IDs, language names and
        /// language culture names.</returns>
        public Dictionary<ELANG, LanguageInfo> GetLanguageMapping()
        {
            // The mapping is built lazily for each instance, so it can be shared but is not
            // thread-safe.
            if(langs_ == null)
            {
                langs_ = new Dictionary<ELANG, LanguageInfo>();

                this.langs_.Add(ELANG.ENGLISH, new LanguageInfo("en", "English"));
                this.langs_.Add(ELANG.FRENCH, new LanguageInfo("fr", "French"));
                this.langs_.Add(ELANG.GERMAN, new LanguageInfo("de", "German"));
                this.langs_.Add(ELANG.SPANISH, new LanguageInfo("es", "Spanish"));
                this.langs_.Add(ELANG.ITALIAN, new LanguageInfo("it", "Italian"));
                this.langs_.Add(ELANG.SWEDISH, new LanguageInfo("sv", "Swedish"));
                this.langs_.Add(ELANG.JAPANESE, new LanguageInfo("ja", "Japanese"));
                // UK and Latin American Spanish share a culture name with English and Spanish;
                // reverse lookups go in the order the keys are enumerated, which for these
                // insertions is usually insertion order, so these two entries would not be found
                // first.
                this.langs_.Add(ELANG.UK, new LanguageInfo("en", "English"));
                this.langs_.Add(ELANG.CHINESE, new LanguageInfo("zh-CN", "Chinese"));
                this.langs_.Add(ELANG.KOREAN, new LanguageInfo("ko", "Korean"));
                this.langs_.Add(ELANG.POLISH, new LanguageInfo("pl", "Polish"));
                this.langs_.Add(ELANG.LATIN_AMERICAN_SPANISH, new LanguageInfo("es", "Spanish"));
                this.langs_.Add(ELANG.BRAZILIAN_PORTUGUESE, new LanguageInfo("pt", "Portuguese"));
                this.langs_.Add(ELANG.RUSSIAN, new LanguageInfo("ru", "Russian"));
                this.langs_.Add(ELANG.CZECH, new LanguageInfo("cs", "Czech"));
                this.langs_.Add(ELANG.SLOVAK, new LanguageInfo("sk", "Slovak"));
                this.langs_.Add(ELANG.TURKISH, new LanguageInfo("tr", "Turkish"));
                this.langs_.Add(ELANG.DANISH, new LanguageInfo("da", "Danish"));
            }

            return this.langs_;
        }

        /// <summary>
        /// Sets the current thread's culture and UI culture based on the given Elnono
        /// language enum.
        /// </summary>
        /// <param name="l">The Elnono language enum specifying the culture
        /// to set the current thread to.</param>
        public void SetCurrentCultureByElnonoID(ELANG l)
        {
            Dictionary<ELANG, LanguageInfo> langs = GetLanguageMapping();
            // CreateSpecificCulture turns a neutral name into a specific culture, for example "en"
            // into "en-US"; an ELANG with no entry here throws KeyNotFoundException.
            SetCurrentCultureBySpecificCultureName(CultureInfo.CreateSpecificCulture(langs[l].CultureName).Name);
        }

        /// <summary>
        /// Sest the current thread's culture and UI culture based on the given culture
        /// string.
        /// </summary>
        /// <param name="culture">The culture string the current thread will be set to.
        /// </param>
        public void SetCurrentCultureBySpecificCultureName(string culture)
        {
            // Only the UI culture is set, not CurrentCulture, so number and date formatting on
            // this thread do not change.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
        }

        /// <summary>
        /// Gets the current thread's culture name.
        /// </summary>
        /// <returns>The current thread's culture name.</returns>
        public string GetCurrentCultureName()
        {
            return Thread.CurrentThread.CurrentUICulture.Name;
        }

        /// <summary>
        /// Gets the current thread's culture English name.
        /// </summary>
        /// <returns>The current thread's culture English name.</returns>
        public string GetCurrentCultureEnglishName()
        {
            return Thread.CurrentThread.CurrentUICulture.EnglishName;
        }

        /// <summary>
        /// Reads the current culture name dash-delimited subpatterns and returns a cascade
        /// of substrings with mere common substrings weighted/ordered by priority of subpatterns.
        /// q.e. for zh-CN where zh is the Elnono language preferred to CN, also part of
        /// this culture, will give preference to zh-CN before zh.
        /// </summary>
        /// <param name="cultureString">The culture string to parse.</param>
        /// <returns>Cascade of substrings with mere common substrings weighted/ordered
        /// by priority of subpatterns. </returns>
        private List<string> GetCultureSubstrings(string cultureString)
        {
            string[] arr = cultureString.Split(new char[] { '-' });
            List<string> ret = new List<string>();
            // The longest prefix comes first: "zh-Hans-CN" yields "zh-Hans-CN", "zh-Hans", "zh".
            for (int i = arr.Length - 1; i >= 0; i--)
            {
                string s = "";
                for (int j = 0; j <= i; j++)
                {
                    if (s != "")
                    {
                        s += "-";
                    }
                    s += arr[j];
                }
                ret.Add(s);
            }
            return ret;
        }

        /// <summary>
        /// Gets the Elnono name of the current thread's culture.
        /// </summary>
        /// <returns>Elnono name of the current thread's culture if found otherwise
        /// the string 'Unknown:', followed by the thread culture name.</returns>
        public string GetCurrentCultureElnonoName()
        {
            Dictionary<ELANG, LanguageInfo> langs = GetLanguageMapping();
            string cultureName = GetCurrentCultureName();
            List<string> substrings = GetCultureSubstrings(cultureName);

            // The outer loop is over languages, so the first language whose culture name equals
            // any prefix wins, even when a later language matches a longer prefix.
            foreach (ELANG lngId in langs.Keys)
            {
                LanguageInfo langInfo = langs[lngId];
                foreach (string cultureSubstring in substrings)
                {
                    if (langInfo.CultureName == cultureSubstring)
                    {
                        return langInfo.LanguageName;
                    }
                }
            }

            // With no match, the result is "Unknown: " followed by the culture name, and that
            // string becomes part of the help file name.
            return "Unknown: " + cultureName;
        }

        /// <summary>
        /// Gets the current thread's culture Elnono ELANG enum.
        /// </summary>
        /// <returns>Culture Elnono ELANG enum if found, otherwise ELANG.LAST.
        /// </returns>
        public ELANG GetCurrentCultureElnonoID()
        {
            Dictionary<ELANG, LanguageInfo> langs = GetLanguageMapping();
            string cultureName = GetCurrentCultureName();
            List<string> substrings = GetCultureSubstrings(cultureName);

            foreach (ELANG lngId in langs.Keys)
            {
                LanguageInfo langInfo = langs[lngId];
                foreach (string cultureSubstring in substrings)
                {
                    if (langInfo.CultureName == cultureSubstring)
                    {
                        return lngId;
                    }
                }

            }

            // ELANG.LAST serves as the "not found" value.
            return ELANG.LAST;
        }
    }
}
