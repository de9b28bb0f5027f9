/*
 * Matches CollectableCMSZone field for field and is the zone type that CollectableCMSRoundOverride
 * holds. Private serialized fields store the id, the spawn entries and both bounds, and public
 * CMS-tagged properties read and write them.
 */
using System;
using UnityEngine;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [Serializable]
    public class CollectableCMSZoneOverride : CMSDataCollection 
    {
        [SerializeField]
        private string _zoneId;

        [SerializeField]
        private CollectableTypeCMSSpawn[] _collectableTypeSpawns;

        [SerializeField]
        private int _minSpawnValue;

        [SerializeField]
        private int _maxSpawnValue;

        [CMSField("zone_id")]
        public string ZoneId { get => _zoneId; set => _zoneId = value; }

        [CMSField("collectable_type_spawns")]
        [CMSDefault(null)]
        public CollectableTypeCMSSpawn[] CollectableTypeSpawns { get => _collectableTypeSpawns; set => _collectableTypeSpawns = value; }

        /// <summary>
        /// The two bounds declare no default, and this class does not check that the minimum stays
        /// at or below the maximum.
        /// </summary>
        [CMSField("min_spawn_value")]
        public int MinSpawnValue { get => _minSpawnValue; set => _minSpawnValue = value; }

        [CMSField("max_spawn_value")]
        public int MaxSpawnValue { get => _maxSpawnValue; set => _maxSpawnValue = value; }
    }
}
