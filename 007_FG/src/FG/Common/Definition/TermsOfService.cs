/*
 * Tracks whether the player has accepted the current terms of service. The acceptance flag and
 * version live in player prefs; the static constructor reads them, and SetAccepted writes them.
 * TermsOfServiceData must be set, which TermsOfServiceSO.Init does, before LoadCurrentCMSId
 * chooses the schema for the provider and platform. That schema's version is what a stored
 * acceptance is compared against.
 */
using FG.Common.CMS;

namespace FG.Common.Definition
{
	public static class TermsOfService
    {
        public const string TermsOfServiceAcceptedKey = "TermsOfServiceAccepted";
        public const string TermsOfServiceAcceptedVersion = "TermsOfServiceAcceptedVersion";
        private const string ToSDefaultId = "default";
        private const string ToSPrefix = "tos";
        public static int AcceptedVersion { get; private set; }
        /// <summary>
        /// Is -1 while no schema is loaded, so until then only the stored flag decides Accepted.
        /// </summary>
        public static int CurrentVersion => TermsOfServiceSchema?.ToS_Version ?? -1;
        public static TermsOfServiceData TermsOfServiceData;
        public static TermsOfServiceSchema TermsOfServiceSchema { get; private set; }
        public static bool PopupIsVisible { get; set; }

        static TermsOfService()
        {
            _accepted = false;

            GetPlayerPrefValues();
        }

        /// <summary>
        /// Missing keys give version 0 and not accepted.
        /// </summary>
        private static void GetPlayerPrefValues()
        {
            AcceptedVersion = PlayerPrefsWrapper.GetInt(TermsOfServiceAcceptedVersion, defaultValue: 0);
            Accepted = PlayerPrefsUtils.GetBool(TermsOfServiceAcceptedKey, defaultValue: false);
        }

        /// <summary>
        /// Updates memory and persists both prefs together.
        /// </summary>
        public static void SetAccepted(bool accepted, int version)
        {
            Accepted = accepted;

            AcceptedVersion = version;

            PlayerPrefsUtils.SetBool(TermsOfServiceAcceptedKey, accepted);
            PlayerPrefsWrapper.SetInt(TermsOfServiceAcceptedVersion, version);
        }
        
        /// <summary>
        /// If the resolved id is absent from the data, the previously loaded schema stays.
        /// </summary>
        public static void LoadCurrentCMSId(string platformServiceProvider, string platform)
        {
            _platformServiceProvider = platformServiceProvider;
            _platform = platform;

            if (TermsOfServiceData.TryGetValue(GetTermsOfServiceID(), out TermsOfServiceSchema termsOfServiceSchema))
            {
                TermsOfServiceSchema = termsOfServiceSchema;
            }
        }
        
        /// <summary>
        /// Only these four providers try platform-specific ids; every other provider uses the
        /// default entry.
        /// </summary>
        private static string GetTermsOfServiceID()
        {
            string firebaseTermsOfServiceAvailableId = string.Empty;

            if (_platformServiceProvider == "steam" || _platformServiceProvider == "egs" || _platformServiceProvider == "psn" ||
                 _platformServiceProvider == "ports3")
            {
                firebaseTermsOfServiceAvailableId = GetTermsOfServiceSpecificPlatform();
            }
            else
            {
                firebaseTermsOfServiceAvailableId = GetTermsOfServiceDefaultID();
            }

            return firebaseTermsOfServiceAvailableId;
        }
        
        private static string GetTermsOfServiceDefaultID()
        {
            return ToSDefaultId;
        }
        
        /// <summary>
        /// The most specific id wins. Provider "steam" with platform P tries "tos_steam_P", then
        /// "tos_steam", then "default".
        /// </summary>
        private static string GetTermsOfServiceSpecificPlatform()
        {
            string firebaseTermsOfServiceAvailableId = string.Empty;
            
            string platformServiceProviderTermsOfServiceId = ToSPrefix + "_" + _platformServiceProvider;
            string platformServiceProviderAndPlatformTermsOfServiceId = platformServiceProviderTermsOfServiceId + "_" + _platform;

            if (ExistTermOfServiceId(platformServiceProviderAndPlatformTermsOfServiceId))
            {
                firebaseTermsOfServiceAvailableId = platformServiceProviderAndPlatformTermsOfServiceId;
            }
            else if (ExistTermOfServiceId(platformServiceProviderTermsOfServiceId))
            {
                firebaseTermsOfServiceAvailableId = platformServiceProviderTermsOfServiceId;
            }
            else
            {
                firebaseTermsOfServiceAvailableId = GetTermsOfServiceDefaultID();
            }
            
            return firebaseTermsOfServiceAvailableId;
        }

        private static bool ExistTermOfServiceId(string termOfServiceId)
        {
            return TermsOfServiceData.ContainsKey(termOfServiceId);
        }
        
        /// <summary>
        /// True only when accepted and the stored version is at least the current one. Example:
        /// accepted at version 2 with current version 3 reads false until SetAccepted records 3.
        /// </summary>
        public static bool Accepted
        {
            get
            {
                // Check for new version of ToS
                return _accepted && (AcceptedVersion >= CurrentVersion);
            }

            private set
            {
                if (value != _accepted)
                {
                    _accepted = value;
                }
            }
        }

        private static bool _accepted;
        
        private static TermsOfServiceSchema _tosData;
        private static string _platform;
        private static string _platformServiceProvider;
    }
}
