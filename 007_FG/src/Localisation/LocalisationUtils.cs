/*
 * Resolves the player's language and locale once, in the static constructor, and keeps them in a
 * dictionary keyed by the same strings used as player-pref keys. Each value comes, in order, from
 * a one-shot cheat pref that is deleted after reading, a saved override pref, or the device:
 * Unity's system language for language and the current .NET culture name for locale.
 * OverrideDeviceLanguage replaces both values, writes the prefs, optionally saves them and
 * broadcasts a language-changed event. LocaleCode feeds CurrentCultureInfoFromLocale, which
 * formats integers for display.
 */
using Events;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Localisation
{
    public static class LocalisationUtils
    {
        // string constants
        public const string kDefaultLocale = LocalisationUtils.LocaleEnglishUS;
        public const string kDefaultLanguage = LocalisationUtils.English;
        public static string kDebugLanguage = "debug";
        public const string kUserLanguageOverride = "lang_override";       // used as the key name for the player pref (essentially the current language, e.g. fr)
        public const string kUserLocaleOverride = "locale_override";       // used as the key name for the player pref (essentially the current locale, e.g. fr-FR)

        // language codes
        public const string English = "en";
        public const string French = "fr";
        public const string German = "de";
        public const string Spanish = "es";
        public const string Russian = "ru";
        public const string Portuguese = "pt";
        public const string Chinese = "zh";
        public const string Japanese = "ja";
        public const string Korean = "ko";
        public const string Italian = "it";
        public const string Polish = "pl";
        public const string LocaleEnglishUS = "en-US";
        public const string LocaleEnglishGB = "en-GB";

        public const string LocaleFrenchFR = "fr-FR";
        public const string LocaleFrenchCA = "fr-CA";

        public const string LocaleGerman = "de-DE";

        public const string LocaleSpanish = "es-ES";
        /// <summary>
        /// Latin American Spanish is represented by Argentina's code; IsLocaleSpanishLA accepts a
        /// wider set of regions.
        /// </summary>
        public const string LocaleSpanishLA = "es-AR";

        public const string LocalePortugueseBR = "pt-BR";

        public const string LocaleRussian = "ru-RU";

        public const string LocaleChineseSM = "zh-CN";
        public const string LocaleChineseTR = "zh-TW";

        public const string LocaleKorean = "ko-KR";

        public const string LocaleJapanese = "ja-JP";

        public const string LocaleItalian = "it-IT";

        public const string LocalePolish = "pl-PL";

        /// <summary>
        /// Locales counted as Latin American Spanish. Contains here uses default string equality,
        /// which is case-sensitive, so "es-mx" does not match.
        /// </summary>
        private static readonly string[] LocalesSpanishLA = { LocalisationUtils.LocaleSpanishLA, "es-BO", "es-CL", "es-CO", "es-CR", "es-DO", "es-EC", "es-GT", "es-HN", "es-MX", "es-NI", "es-PA", "es-PE", "es-PR", "es-PY", "es-SV", "es-US", "es-UY", "es-VE" };
        /// <summary>
        /// Traditional Chinese variants, including script-tagged names; matched ignoring case, so
        /// "zh-Hant" matches "zh-HANT".
        /// </summary>
        private static readonly string[] LocalesChineseTR = { LocalisationUtils.LocaleChineseTR, "zh-HK", "zh-MO", "zh-HANT", "zh-CHT" };

        /// <summary>
        /// Built by the static constructor with two entries, under kUserLanguageOverride and
        /// kUserLocaleOverride; OverrideDeviceLanguage writes both.
        /// </summary>
        public static Dictionary<string, string> LanguageLocaleDict { get; private set; }

        public static bool IsLocaleSpanishLA(string locale)
        {
            return LocalesSpanishLA.Contains(locale);
        }

        public static bool IsLocaleChineseTR(string locale)
        {
            return LocalesChineseTR.Contains(locale, System.StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the stored locale, or en-US when the dictionary is null or lacks the key.
        /// </summary>
        public static string LocaleCode
        {
            get
            {
                if (LocalisationUtils.LanguageLocaleDict != null && LocalisationUtils.LanguageLocaleDict.ContainsKey(kUserLocaleOverride))
                {
                    return LocalisationUtils.LanguageLocaleDict[kUserLocaleOverride];
                }
                else
                {
                    return LocalisationUtils.kDefaultLocale;
                }
            }
        }

        public static string LanguageCode
        {
            get
            {
                if (LocalisationUtils.LanguageLocaleDict != null && LocalisationUtils.LanguageLocaleDict.ContainsKey(kUserLanguageOverride))
                {
                    return LocalisationUtils.LanguageLocaleDict[kUserLanguageOverride];
                }
                else
                {
                    return LocalisationUtils.kUserLanguageOverride;
                }
            }
        }

        /// <summary>
        /// CultureInfo.GetCultureInfo throws CultureNotFoundException for a name the runtime
        /// doesn't recognise, so an unusual stored locale fails here.
        /// </summary>
        public static CultureInfo CurrentCultureInfoFromLocale
        {
            get
            {
                return CultureInfo.GetCultureInfo(LocaleCode);
            }
        }

        /// <summary>
        /// Runs once, before the first access to a static member (constants excluded), so prefs and
        /// device settings are read at that moment and later pref edits made elsewhere are not
        /// seen.
        /// </summary>
        static LocalisationUtils()
        {
            LocalisationUtils.LoadLanguageAndLocale();
        }

        /// <summary>
        /// N0 adds group separators and no decimals: 1234567 gives "1,234,567" under en-US, and
        /// other locales use their own separator.
        /// </summary>
        public static string ToLocalizedCultureString(this int i)
        {
            return i.ToString("N0", CurrentCultureInfoFromLocale);
        }

        /// <summary>
        /// Language and locale are resolved independently, so the stored language need not match
        /// the stored locale.
        /// </summary>
        private static void LoadLanguageAndLocale()
        {
            //check language from our user's device in case they have already requested a specific language
            string savedLanguage = GetLanguageDevicePrefOverride();
            string savedLocale = GetLocaleDevicePrefOverride();

            LanguageLocaleDict = new Dictionary<string, string>()
            {
                {kUserLanguageOverride, savedLanguage},
                {kUserLocaleOverride, savedLocale}
            };
        }

        /// <summary>
        /// Use this method to bypass the default system language. e.g. the UI for changing languages and debug options for FE
        /// </summary>
        /// <param name="newLanguage">Language to force the game into</param>
        /// <param name="newLocale">Locale to force the game into</param>
        /// <param name="savePrefs">Optional parameter to save to device</param>
        public static void OverrideDeviceLanguage(string newLanguage, string newLocale, bool savePrefs = false)
        {
            // In-memory values change first so readers see the new language at once; the prefs are
            // then set under the same keys, which the next static load reads back through its
            // saved-override branch.
            LanguageLocaleDict[kUserLanguageOverride] = newLanguage;
            LanguageLocaleDict[kUserLocaleOverride] = newLocale;
            PlayerPrefsWrapper.SetString(kUserLanguageOverride, newLanguage);
            PlayerPrefsWrapper.SetString(kUserLocaleOverride, newLocale);
            // Without savePrefs the prefs are only set; Save is not called here.
            if (savePrefs) 
            { 
                PlayerPrefsWrapper.Save(); 
            }

            // Sent last, after values and prefs are updated, so listeners read the new codes.
            Broadcaster.Instance.Broadcast(new OnLanguageChangedEvent());
        }

        /// <summary>
        /// Priority is cheat key, then saved override, then device.
        /// </summary>
        private static string GetLanguageDevicePrefOverride()
        {
            string pref = LocalisationUtils.kDefaultLanguage;

            if (PlayerPrefsWrapper.HasKey("cheat_lang_override"))
            {
                pref = PlayerPrefsWrapper.GetString("cheat_lang_override", "");
                // Deleting the cheat key makes it apply to this load only; its value isn't copied
                // to the override key, so a later load falls through to the other sources.
                PlayerPrefsWrapper.DeleteKey("cheat_lang_override");
                Debug.Log("/////Language code (cheat) from this device is: " + pref);

                return pref;
            }
            else if (PlayerPrefsWrapper.HasKey(kUserLanguageOverride))
            {
                pref = PlayerPrefsWrapper.GetString(kUserLanguageOverride, "");
                Debug.Log("/////Language code (override) from this device is: " + pref);

                return pref;
            }
            else
            {
                pref = LocalisationUtils.GetLanguageCodeFromDevice();
                Debug.Log("/////Language code from this device is: " + pref);
                return pref;
            }
        }

        /// <summary>
        /// Same priority order as the language lookup, using the locale keys.
        /// </summary>
        private static string GetLocaleDevicePrefOverride()
        {
            string pref = LocalisationUtils.kDefaultLocale;

            if (PlayerPrefsWrapper.HasKey("cheat_locale_override"))
            {
                pref = PlayerPrefsWrapper.GetString("cheat_locale_override", "");
                PlayerPrefsWrapper.DeleteKey("cheat_locale_override");
                Debug.Log("/////Locale code (cheat) from this device is: " + pref);
                return pref;
            }
            else if (PlayerPrefsWrapper.HasKey(LocalisationUtils.kUserLocaleOverride))
            {
                pref = PlayerPrefsWrapper.GetString(kUserLocaleOverride, "");

                Debug.Log("/////Locale code (override) from this device is: " + pref);
                return pref;
            }
            else
            {
                pref = LocalisationUtils.GetLocaleCodeFromDevice();
                Debug.Log("/////Locale code from this device is: " + pref);
                return pref;
            }
        }

        /// <summary>
        /// Returns the .NET current culture name, for example "fr-FR".
        /// </summary>
        public static string GetLocaleCodeFromDevice()
        {
            return CultureInfo.CurrentCulture.Name;
        }

        /// <summary>
        /// All three Chinese variants fold into "zh", so only the locale keeps the simplified or
        /// traditional distinction; any language not listed yields English.
        /// </summary>
        public static string GetLanguageCodeFromDevice()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.English:
                    return LocalisationUtils.English;

                case SystemLanguage.French:
                    return LocalisationUtils.French;

                case SystemLanguage.German:
                    return LocalisationUtils.German;

                case SystemLanguage.Spanish:
                    return LocalisationUtils.Spanish;

                case SystemLanguage.Russian:
                    return LocalisationUtils.Russian;

                case SystemLanguage.Portuguese:
                    return LocalisationUtils.Portuguese;

                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                case SystemLanguage.Chinese:
                    return LocalisationUtils.Chinese;

                case SystemLanguage.Japanese:
                    return LocalisationUtils.Japanese;

                case SystemLanguage.Korean:
                    return LocalisationUtils.Korean;

                case SystemLanguage.Italian:
                    return LocalisationUtils.Italian;

                case SystemLanguage.Polish:
                    return LocalisationUtils.Polish;
            }
            return LocalisationUtils.English;
        }
    }
}
