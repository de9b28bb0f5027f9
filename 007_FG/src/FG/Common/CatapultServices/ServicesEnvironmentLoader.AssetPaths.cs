/*
 * Maps matchmaking environments to asset names and builds each environment's asset path by putting
 * a folder in front of its name. It also holds small services types: an event for forced player
 * disconnects, two exception types with no members, and a save-state store that forwards to
 * PlayerPrefsWrapper. GetPathForEnvironment chooses a name through a switch, and
 * AllEnvironmentAssets lists the same fifteen names for callers that need every asset.
 */
using UnityEngine;

namespace FG.Common.CatapultServices
{
    public static class ServicesEnvironmentLoader
    {
        /// <summary>
        /// Static readonly array built from the const names declared further down; consts are
        /// compile-time values, so it does not matter that they come after the array in the class.
        /// </summary>
        public static readonly string[] AllEnvironmentAssets = new string[]
        {
            DevEnvironmentAssetName,
            UnstableEnvironmentAssetName,
            InternalQAEnvironmentAssetName,
            ExternalQAEnvironmentAssetName,
            ChinaEnvironmentAssetName,
            ClosedBetaEnvironmentAssetName,
            CompatQAEnvironmentAssetName,
            ComplianceQAEnvironmentAssetName,
            LoadTestingEnvironmentAssetName,
            OpenBetaEnvironmentAssetName,
            MobileEnvironmentAssetName,
            StagingEnvironmentAssetName,
            ProductionEnvironmentAssetName,
            MobileQAEnvironmentAssetName,
            PortingEnvironmentAssetName
        };
        /// <summary>
        /// Joins folder and name with no separator, so folder must end with its own: a folder of
        /// "Environments/" with Staging gives "Environments/Staging", while "Environments" would
        /// give "EnvironmentsStaging".
        /// </summary>
        public static string GetPathForEnvironment(string folder, MatchmakingEnvironment environment)
        {
            switch (environment)
            {
                case MatchmakingEnvironment.Dev:
                    return folder + DevEnvironmentAssetName;
                case MatchmakingEnvironment.Unstable:
                    return folder + UnstableEnvironmentAssetName;
                case MatchmakingEnvironment.QA:
                    return folder + InternalQAEnvironmentAssetName;
                case MatchmakingEnvironment.ExternalQA:
                    return folder + ExternalQAEnvironmentAssetName;
                case MatchmakingEnvironment.China:
                    return folder + ChinaEnvironmentAssetName;
                case MatchmakingEnvironment.ClosedBeta:
                    return folder + ClosedBetaEnvironmentAssetName;
                case MatchmakingEnvironment.CompatQA:
                    return folder + CompatQAEnvironmentAssetName;
                case MatchmakingEnvironment.ComplianceQA:
                    return folder + ComplianceQAEnvironmentAssetName;
                case MatchmakingEnvironment.Mobile:
                    return folder + MobileEnvironmentAssetName;
                case MatchmakingEnvironment.LoadTesting:
                    return folder + LoadTestingEnvironmentAssetName;
                case MatchmakingEnvironment.OpenBeta:
                    return folder + OpenBetaEnvironmentAssetName;
                case MatchmakingEnvironment.Staging:
                    return folder + StagingEnvironmentAssetName;
                case MatchmakingEnvironment.Production:
                    return folder + ProductionEnvironmentAssetName;
                case MatchmakingEnvironment.MobileQA:
                    return folder + MobileQAEnvironmentAssetName;
                case MatchmakingEnvironment.Porting:
                    return folder + PortingEnvironmentAssetName;
                default:
                    // An environment with no case logs an error and falls back to the Dev asset
                    // name.
                    Debug.LogError("[ServicesEnvironmentLoader] Could not find a file for " + environment.ToString() + " did you add the path to ServicesEnvironmentLoader? Defaulting to Dev");
                    return DevEnvironmentAssetName;
            }
        }

        /// <summary>
        /// Asset names only; the array and the switch both use these constants, so renaming one
        /// here changes both places.
        /// </summary>
        private const string DevEnvironmentAssetName = "Development";
        private const string UnstableEnvironmentAssetName = "Unstable";
        private const string InternalQAEnvironmentAssetName = "InternalQA";
        private const string ExternalQAEnvironmentAssetName = "ExternalQA";
        private const string ChinaEnvironmentAssetName = "China";
        private const string ClosedBetaEnvironmentAssetName = "ClosedBeta";
        private const string CompatQAEnvironmentAssetName = "CompatQA";
        private const string ComplianceQAEnvironmentAssetName = "ComplianceQA";
        private const string LoadTestingEnvironmentAssetName = "LoadTesting";
        private const string OpenBetaEnvironmentAssetName = "OpenBeta";
        private const string MobileEnvironmentAssetName = "Mobile";
        private const string StagingEnvironmentAssetName = "Staging";
        private const string ProductionEnvironmentAssetName = "Production";
        private const string MobileQAEnvironmentAssetName = "MobileQA";
        private const string PortingEnvironmentAssetName = "Porting";
    }

    /// <summary>
    /// Event that records a forced disconnect's player, episode, reason code and time stamp; its
    /// settable properties let it be filled in after construction.
    /// </summary>
    public class PlayerDisconnectedReasonEvent: Events.IEvent
    {
        public string PlayerId { get; set; }
        public string EpisodeId { get; set; }
        public EnumDisconnectReasonForced ErrorCode { get; set; }
        public System.DateTime TimeStamp { get; set; }
    }

    /// <summary>
    /// Exception types with no added members, told apart only by their type in catch clauses.
    /// </summary>
    public class FailedToLoadServicesEnvironmentDetailsException : System.Exception
    {
        
    }

    public class FailedToLoadSslCredentialsException : System.Exception
    {

    }

    /// <summary>
    /// Implements Catapult's ISaveStateStore on top of PlayerPrefsWrapper; writes and deletions
    /// call Save only when save is true, so a caller making several changes can pass false and call
    /// Save once at the end.
    /// </summary>
    public class PlayerPrefsWrapperSaveStateStore : Catapult.SaveState.ISaveStateStore
    {
        public void SetValue(string key, string value, bool save)
        {
            PlayerPrefsWrapper.SetString(key, value);
            if (save)
            {
                Save();
            }
        }

        public string GetValue(string key, string defaultValue)
        {
            return PlayerPrefsWrapper.GetString(key, defaultValue);
        }

        public void ClearValue(string key, bool save)
        {
            PlayerPrefsWrapper.DeleteKey(key);
            if (save)
            {
                Save();
            }
        }

        public void Save()
        {
            PlayerPrefsWrapper.Save();
        }
    }

}
