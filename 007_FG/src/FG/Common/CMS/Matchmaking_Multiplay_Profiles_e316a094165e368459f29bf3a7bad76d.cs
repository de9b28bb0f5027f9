using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
    public class SettingsMatchmakingMultiplayProfilesData : Dictionary<string, SettingsMatchmakingMultiplayProfiles>{}
    
    [CMSGroup("settings_matchmaking_multiplay_profiles", true)]
    public class SettingsMatchmakingMultiplayProfiles : CMSDataGroup
    {
        /// <summary>
        /// A profile is referenced by environment configs through Config.Profile and
        /// Config.Profiles.
        /// </summary>
        [CMSField("profile_id")]
        public string ProfileId { get; private set; }
        [CMSField("profile_name")]
        public string ProfileName { get; private set; }
        [CMSField("solo")]
        [CMSDefault(null)]
        public SoloConfig SoloConfig { get; private set; }
        [CMSField("squads")]
        [CMSDefault(null)]
        public SquadsConfig SquadsConfig { get; private set; }
    }

    public class SoloConfig : CMSDataCollection
    {
        /// <summary>
        /// A value of -1 means the field was absent from the CMS data.
        /// </summary>
        [CMSField("default_show_min")]
        [CMSDefault(-1)]
        public int DefaultShowMin { get; private set; }
        [CMSField("default_show_max")]
        [CMSDefault(-1)]
        public int DefaultShowMax { get; private set; }
    }

    public class SquadsConfig : CMSDataCollection
    {
        [CMSField("default_show_min")]
        [CMSDefault(-1)]
        public int DefaultShowMin { get; private set; }
        [CMSField("default_show_max")]
        [CMSDefault(-1)]
        public int DefaultShowMax { get; private set; }
        /// <summary>
        /// Squad counts are multiplied by SquadSize in the GetDefault methods to give player
        /// counts.
        /// </summary>
        [CMSField("default_min_squad_count")]
        [CMSDefault(-1)]
        public int DefaultShowMinSquadCount { get; private set; }
        [CMSField("default_max_squad_count")]
        [CMSDefault(-1)]
        public int DefaultShowMaxSquadCount { get; private set; }
        [CMSField("squad_size")]
        [CMSDefault(-1)]
        public int SquadSize { get; private set; }

        /// <summary>
        /// Returns a value based off the squad size and default min squad count, in the case the new cms data is available, otherwise
        /// goes for the legacy field of DefaultShowMin.
        /// </summary>
        /// <returns></returns>
        public int GetDefaultMinPlayerCount()
        {
            //Initial assigment.
            int count = -1;
            
            //Check if new CMS data exists.
            if (SquadSize != -1 && DefaultShowMinSquadCount != -1)
            {
                // Squad count and squad size are both present here. For example, a squad size of 4
                // and a min squad count of 10 give 40 players. If either is -1, the legacy field
                // is used instead.
                count = SquadSize * DefaultShowMinSquadCount;
            }
            // New CMS data doesn't exist, lets go with legacy field.
            else
            {
                // This is still -1 when the legacy field is also absent, so callers must handle
                // -1.
                count = DefaultShowMin;
            }

            return count;
        }
        
        /// <summary>
        /// Returns a value based off the squad size and default max squad count, in the case the new cms data is available, otherwise
        /// goes for the legacy field of DefaultShowMax.
        /// </summary>
        /// <returns></returns>
        public int GetDefaultMaxPlayerCount()
        {
            //Initial assigment.
            int count = -1;
            
            //Check if new CMS data exists.
            if (SquadSize != -1 && DefaultShowMaxSquadCount != -1)
            {
                // For example, a squad size of 4 and a max squad count of 15 give 60 players.
                count = SquadSize * DefaultShowMaxSquadCount;
            }
            // New CMS data doesn't exist, lets go with legacy field.
            else
            {
                // This is still -1 when DefaultShowMax is absent as well.
                count = DefaultShowMax;
            }

            return count;
        }
    }
}
