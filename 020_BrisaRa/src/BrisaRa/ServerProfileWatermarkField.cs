/*
 * Dynamic field that, on entering matchmaking, shows the server matchmaking profile ID together
 * with its CMS name when one is found, and clears on the main menu. GetServerProfile finds the CMS
 * environment whose ClientEnvironmentName matches the client's MatchmakingEnv. It then checks that
 * environment's single Profile before its Profiles array.
 */
using FG.Common;
using FG.Common.CMS;
using static FG.Common.GameStateMachine;
using MIVAREX.Utility;

namespace BrisaRa
{
    public class ServerProfileWatermarkField : BaseBuildWatermarkField
    {
        public override BuildWatermarkText.ValueType ValueType => BuildWatermarkText.ValueType.Dynamic;

        protected override string GetInitialStringValue()
        {
            return null;
        }

        void Start()
        {
            GlobalGameStateClient.Instance.OnStateChanged += OnClientStateChanged;
        }

        void OnClientStateChanged(IGameState gameState)
        {
            // Any other state leaves the current text unchanged.
            if (gameState is StateMatchmaking)
            {
                StringValue.Value = "Profile: " + GetServerProfile();
            }
            else if (gameState is StateMainMenu)
            {
                StringValue.Value = null;
            }
        }

        private string GetServerProfile()
        {
            string profile = GlobalGameStateClient.Instance.PlayerProfile.serverSettings.MatchmakingEnvironmentProfile;

            string profileName = null;

            // Without CMS data, or without environment settings, the raw profile ID is returned.
            if (CMSLoader.Instance.CMSData != null && CMSLoader.Instance.CMSData.SettingsEnvironment != null)
            {
                // find the matching client environment in CMS
                SettingsEnvironment matchingEnv = null;
                foreach (SettingsEnvironment env in CMSLoader.Instance.CMSData.SettingsEnvironment.Values)
                {
                    // Compares against the enum's ToString name; the first match wins.
                    if (env.ClientEnvironmentName.Equals(GlobalGameStateClient.Instance.MatchmakingEnv.ToString()))
                    {
                        matchingEnv = env;
                        break;
                    }
                }

                if (matchingEnv != null && matchingEnv.Config != null)
                {
                    // The single Profile is checked first; Profiles is searched only when Profile
                    // is null or carries a different ID.
                    if (matchingEnv.Config.Profile != null && matchingEnv.Config.Profile.ProfileId == profile)
                    {
                        profileName = matchingEnv.Config.Profile.ProfileName;
                    }
                    else if (matchingEnv.Config.Profiles != null && matchingEnv.Config.Profiles.Length > 0)
                    {
                        foreach (SettingsMatchmakingMultiplayProfiles profileObj in matchingEnv.Config.Profiles)
                        {
                            if (profileObj.ProfileId == profile)
                            {
                                profileName = profileObj.ProfileName;
                                break;
                            }
                        }
                    }
                }
            }

            // For example, name X with ID 42 gives "X (42)", and with no name found the result is
            // just "42".
            if (profileName != null)
            {
                return profileName + " (" + profile + ")";
            }

            return profile;
        }

        private void OnDestroy()
        {
            // HasInstance avoids unsubscribing when no state client exists.
            if (GlobalGameStateClient.HasInstance)
            {
                GlobalGameStateClient.Instance.OnStateChanged -= OnClientStateChanged;
            }
        }
    }
}
