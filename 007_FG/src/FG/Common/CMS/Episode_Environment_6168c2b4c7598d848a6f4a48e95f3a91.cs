/*
 * Models settings_environment entries, each naming an environment and optionally carrying a Config
 * that selects matchmaking profiles. A Config is either locked to a single Profile or ranged over
 * a Profiles array. GetPossibleProfiles turns both cases into an array, and
 * SettingsEnvironment.Profiles simply forwards to it.
 */
using System;
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;
using UnityEngine.Assertions;

namespace FG.Common.CMS
{
    public class SettingsEnvironmentData : Dictionary<string, SettingsEnvironment>
    {
    }

    [CMSGroup("settings_environment", true)]
    public class SettingsEnvironment : CMSDataGroup
    {
        [CMSField("environment_id")]
        public int EnvironmentId { get; private set; }
        [CMSField("environment_name")]
        public string EnvironmentName { get; private set; }
        [CMSField("config")]
        [CMSDefault(null)]
        
        public Config Config { get; private set; }
        [CMSField("client_environment_name")]
        public string ClientEnvironmentName { get; private set; }

        /// <summary>
        /// Config has null as its declared default, so reading Profiles on an environment without a
        /// config throws NullReferenceException.
        /// </summary>
        public SettingsMatchmakingMultiplayProfiles[] Profiles => Config.GetPossibleProfiles();
    }

    public class Config : CMSDataCollection
    {
        public enum ConfigType
        {
            locked,
            ranged
        }
        
        [CMSField("type")]
        public ConfigType Type { get; private set; }
        
        [CMSField("profile")]
        [CMSDefault(null)]
        public SettingsMatchmakingMultiplayProfiles Profile { get; private set; }
        
        [CMSField("profiles")]
        [CMSDefault(null)]
        public SettingsMatchmakingMultiplayProfiles[] Profiles { get; private set; }


        
        public bool IsLocked()
        {
            return Type == ConfigType.locked;
        }
        
        public SettingsMatchmakingMultiplayProfiles[] GetPossibleProfiles()
        {
            switch (Type)
            {
                case ConfigType.locked:
                    // A locked config wraps its one profile in a one-element array, so a null
                    // Profile yields an array holding a single null entry.
                    return new[] { Profile };
                case ConfigType.ranged:
                    // Ranged returns the stored array itself, which can be null because of its
                    // declared default.
                    return Profiles;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
