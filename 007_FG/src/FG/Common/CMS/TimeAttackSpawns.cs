/*
 * Holds time attack spawn settings from the CMS. These are gameplay value references for easy,
 * medium and hard, a reset time, and an array of zones, each holding weighted, named groups.
 * TryGetZoneDataById finds a zone by its id with a linear search. Unlike the other CMS types in
 * this document, these setters are public, so other code can change the values after loading.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class TimeAttackSpawnData : System.Collections.Generic.Dictionary<string, TimeAttackSpawnSchema>
    {
    }

    [System.Serializable]
    [CMSGroup("timeattack_spawns")]
    public class TimeAttackSpawnSchema : CMSDataGroup
    {
        [UnityEngine.SerializeField] private GameplayValueSchema _easyValue;
        [CMSField("easy_value"), CMSReference, CMSDefault(null)]
        public GameplayValueSchema EasyValue
        {
            get => _easyValue;
            set => _easyValue = value;
        }
        
        [UnityEngine.SerializeField] private GameplayValueSchema _mediumValue;
        [CMSField("medium_value"), CMSReference, CMSDefault(null)]
        public GameplayValueSchema MediumValue
        {
            get => _mediumValue;
            set => _mediumValue = value;
        }

        [UnityEngine.SerializeField] private GameplayValueSchema _hardValue;
        [CMSField("hard_value"), CMSReference, CMSDefault(null)]
        public GameplayValueSchema HardValue
        {
            get => _hardValue;
            set => _hardValue = value;
        }

        [UnityEngine.SerializeField] private GameplayValueSchema _resetTime;
        [CMSField("reset_time"), CMSReference, CMSDefault(null)]
        public GameplayValueSchema ResetTime
        {
            get => _resetTime;
            set => _resetTime = value;
        }

        [UnityEngine.SerializeField] private TimeAttackZone[] _zones;
        [CMSField("zones"), CMSDefault(null)]
        public TimeAttackZone[] Zones
        {
            get => _zones;
            set => _zones = value;
        }

        /// <summary>
        /// Returns the first zone whose ZoneId equals id by ordinal string comparison. A later zone
        /// with a duplicate id is never returned. A null Zones array or no match gives false, with
        /// zone set to null. Example: for zones with ids "a" and "b", id "b" matches at index 1 and
        /// returns true.
        /// </summary>
        public bool TryGetZoneDataById(string id, out TimeAttackZone zone)
        {
            // An out parameter must be assigned on every path, so zone starts as null before any
            // early return.
            zone = null;
            if (Zones == null)
            {
                return false;
            }

            for (int i = 0; i < Zones.Length; i++)
            {
                if (Zones[i].ZoneId == id)
                {
                    zone = Zones[i];
                    return true;
                }
            }

            return false;
        }
    }

    [System.Serializable]
    public class TimeAttackZone : CMSDataCollection
    {
        [UnityEngine.SerializeField] private string _zoneId;
        [CMSField("zone_id"), CMSDefault("")]
        public string ZoneId
        {
            get => _zoneId;
            set => _zoneId = value;
        }

        [UnityEngine.SerializeField] private TimeAttackGroup[] _groups;
        [CMSField("groups"), CMSDefault(null)]
        public TimeAttackGroup[] Groups
        {
            get => _groups;
            set => _groups = value;
        }
    }

    [System.Serializable]
    public class TimeAttackGroup : CMSDataCollection
    {
        [UnityEngine.SerializeField] private string _groupName;
        [CMSField("group_name"), CMSDefault("")]
        public string GroupName
        {
            get => _groupName;
            set => _groupName = value;
        }

        [UnityEngine.SerializeField] private int _weighting;
        /// <summary>
        /// Weighting falls back to 0 when a group's CMS entry omits it.
        /// </summary>
        [CMSField("weighting"), CMSDefault(0)]
        public int Weighting
        {
            get => _weighting;
            set => _weighting = value;
        }
    }
}
