/*
 * Holds build identity values stored on an asset and turns them into two display strings: a
 * one-line summary, and a multi-line report that adds the app version and plugin versions.
 * CheckToBuildStrings builds both strings together on first demand and then caches them. OnEnable,
 * GetShortString, GetFullString and ToString therefore all read the same text, and field edits
 * made after that first build are not reflected.
 */
using UnityEngine;

namespace FG.Common
{
    [CreateAssetMenuAttribute()]
    public class BuildInfo : ScriptableObject
    {
        const string UnknownString = "unknown";

        public string commit;      // Populated: git rev-parse --short HEAD : eg: f0943188
        public string buildNumber; // Populated: build number of the last build on jenkins. This format is YYYYMMDD.N eg: 20180217.1. Can be '0.X' if created artificially locally.
        public string buildDate;

        // These will be the version of plugins package specified in their respective package-info.json files
        public string eosVersion; 
        public string pewVersion; 
        public string kittVersion; 
        
        /// <summary>
        /// Both stay null until the first build; _fullString also serves as the flag that the build
        /// has already run.
        /// </summary>
        private string _shortString;
        private string _fullString;


        void OnEnable()
        {
            CheckToBuildStrings();
            Debug.Log("BUILD INFO:\n" + _fullString);
        }

        public string GetShortString()
        {
            CheckToBuildStrings();
            return _shortString;
        }

        public string GetFullString()
        {
            CheckToBuildStrings();
            return _fullString;
        }

        public override string ToString()
        {
            return GetShortString();
        }

        /// <summary>
        /// Runs once per instance and fills empty fields with placeholders, e.g. buildNumber
        /// "12.3", commit "abc" and no date give the short string "#12.3 / abc / n/a".
        /// </summary>
        void CheckToBuildStrings()
        {
            if (_fullString != null)
                return;

            // Strings
            string buildNumberDisplay = "Local build";
            string commitDisplay      = "(no commit info)";
            string buildDateDisplay   = "n/a";

            // With neither a build number nor a commit, the short string is just "Local build" and
            // ignores any build date, while the full string still lists every placeholder, e.g. "-
            // Build Number: #Local build".
            if (string.IsNullOrEmpty(commit) && string.IsNullOrEmpty(buildNumber))
            {
                _shortString = buildNumberDisplay;
            }
            else
            {
                if (!string.IsNullOrEmpty(buildNumber))
                    buildNumberDisplay = buildNumber;

                if (!string.IsNullOrEmpty(commit))
                    commitDisplay = commit;

                if (!string.IsNullOrEmpty(buildDate))
                    buildDateDisplay = buildDate;

                _shortString = "#" + buildNumberDisplay + " / " + commitDisplay + " / " + buildDateDisplay;
            }

            string eosVersionDisplay    = string.IsNullOrEmpty(eosVersion)  ? UnknownString : eosVersion;
            string pewVersionDisplay    = string.IsNullOrEmpty(pewVersion)  ? UnknownString : pewVersion;
            string kittVersionDisplay   = string.IsNullOrEmpty(kittVersion) ? UnknownString : kittVersion;
            
            _fullString = $"- AppVersion: {Application.version}\n" +
                          $"- Build Number: #{buildNumberDisplay}\n" +
                          $"- Commit: {commitDisplay}\n" +
                          $"- Build Date: {buildDateDisplay}\n"+
                          $"- EOS SDK: {eosVersionDisplay}\n" + 
                          $"- PEW Plugin: {pewVersionDisplay}\n" + 
                          $"- KITT: {kittVersionDisplay}";
        }
    }
}
