/*
 * Serializable pairing of a referenced collectable type with an integer spawn value. Both live in
 * private serialized fields behind CMS-tagged properties, and SpawnValue declares no default.
 */
using System;
using UnityEngine;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [Serializable]
    public class CollectableTypeCMSSpawn : CMSDataCollection 
    {
        [SerializeField]
        private CollectableTypeCMSSchema _collectableType;

        [SerializeField]
        private int _spawnValue;

        [CMSField("collectable_type")]
        [CMSReference]
        [CMSDefault(null)]
        public CollectableTypeCMSSchema CollectableType { get => _collectableType; set => _collectableType = value; }

        [CMSField("spawn_value")]
        public int SpawnValue{ get => _spawnValue; set => _spawnValue = value; }
    }
}
