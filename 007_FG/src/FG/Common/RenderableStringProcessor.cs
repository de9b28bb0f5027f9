/*
 * Filters player names with shared static state that Setup builds from the localisation settings.
 * Setup records the replacement text and turns the enabled Unicode ranges into one negated
 * character class regex. The replace and remove methods run that regex over a string, and return
 * it unchanged when filtering is off or no regex exists. HasInvalidCharacters then looks for the
 * replacement character in text that was already replaced.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace FG.Common
{
    public static class RenderableStringProcessor
    {
        public static bool Enabled { get ; private set; } = false;

        private static Regex _currentRegex = null;

        private static string _replacement = null;

        public static void Setup(CMS.SettingsLocalisationSchema.PlayerNameFilterSchema playerNameFilter)
        {
            Enabled = playerNameFilter?.Enabled ?? false;

            if (!Enabled)
            {
                return;
            }

            if (playerNameFilter == null)
            {
                return;
            }

            // A null replacement is stored as string.Empty, so later calls never see null.
            if (string.IsNullOrEmpty(playerNameFilter.Replacement))
            {
                _replacement = string.Empty;
            }
            else
            {
                _replacement = playerNameFilter.Replacement;
            }

            // Without a range list this call builds no regex.
            if (playerNameFilter?.AllowUnicodeRanges == null)
            {
                return;
            }

            var allowedUnicodeRanges = new List<string>(playerNameFilter.AllowUnicodeRanges.Length);
            foreach (var unicodeRange in playerNameFilter.AllowUnicodeRanges)
            {
                if (!unicodeRange.Enabled)
                {
                    continue;
                }
                // Add the format "\uXXXX-\uXXXX" for each range
                var regexRange = $"(\\u{unicodeRange.From}-\\u{unicodeRange.To})";
                allowedUnicodeRanges.Add(regexRange);
            }

            if (allowedUnicodeRanges.Count > 0)
            {
                var regexPattern = "[^" + string.Join("&", allowedUnicodeRanges) + "]";
                // A malformed range makes the Regex constructor throw ArgumentException. The error
                // is logged and _currentRegex keeps its earlier value, which is null on the first
                // setup.
                try
                { 
                    // Create the regular expression with options
                    _currentRegex = new Regex(regexPattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                    Debug.Log("[LocalisationUtils] Generated regex: " + regexPattern + " | Replacement: " + _replacement);
                }
                catch (System.Exception ex)
                {
                    Debug.LogError("[LocalisationUtils] Error generating regex. RegexPattern: " + regexPattern + " | Error: " + ex.Message);
                }
            }
            else
            {
                Debug.LogWarning("[LocalisationUtils] No available patterns, regex not generated.");
            }
        }
        public static string ReplaceOffendingCharacters(string value)
        {
            return ProcessString(value, _replacement);
        }

        public static string RemoveOffendingCharacters(string value)
        {
            return ProcessString(value, string.Empty);
        }

        private static string ProcessString(string value, string replacement)
        {
            // Null, empty and whitespace-only strings come back as given, as do all strings before
            // a regex is built.
            if(!Enabled || _currentRegex == null || string.IsNullOrWhiteSpace(value))
            {
                return value; // Return early for empty strings or if not enabled
            }
            return _currentRegex.Replace(value, replacement);
        }

        /// <summary>
        /// Only the first character of _replacement is compared. With replacement "*", "a**"
        /// returns true with allCharactersInvalid false, and "**" returns true with it true.
        /// </summary>
        public static bool HasInvalidCharacters(string playerName, out bool allCharactersInvalid)
        {
            bool allCharacterswerereplace = true;
            // With no replacement character there is nothing to look for, so both results are
            // false.
            if (!Enabled || string.IsNullOrWhiteSpace(playerName) || string.IsNullOrEmpty(_replacement))
            {
                allCharactersInvalid = false;
                return false;
            }
            allCharactersInvalid = true;
            bool hasInvalidCharacters = false;
            for(int idx=0; idx < playerName.Length; idx ++)
            {
                if(playerName[idx].Equals(_replacement[0]))
                {
                    // allCharacterswerereplace stays true, so any match sets the result to true.
                    hasInvalidCharacters |= allCharacterswerereplace;
                }
                else
                {
                    allCharactersInvalid = false;
                }   
            }
            return hasInvalidCharacters;
        }
    }
}
