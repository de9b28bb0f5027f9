/*
 * Serializable spawn configuration for one zone: an id, the per-type spawn entries, and a minimum
 * and a maximum spawn value. Each value is kept in a private serialized field behind a public
 * CMS-tagged property, so Unity serialization and property access work on the same data.
 */
using System;
using UnityEngine;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [Serializable]
    public class CollectableCMSZone : CMSDataCollection 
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
        /// MinSpawnValue and MaxSpawnValue declare no default, and nothing in this class checks
        /// that the minimum stays at or below the maximum.
        /// </summary>
        [CMSField("min_spawn_value")]
        public int MinSpawnValue { get => _minSpawnValue; set => _minSpawnValue = value; }

        [CMSField("max_spawn_value")]
        public int MaxSpawnValue { get => _maxSpawnValue; set => _maxSpawnValue = value; }
    }
}
