/*
 * Same shape as CollectableCMSRound, but its zones are CollectableCMSZoneOverride entries. Each
 * property reads and writes a private serialized field, so both access paths share one value.
 */
using System;
using UnityEngine;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [Serializable]
    public class CollectableCMSRoundOverride : CMSDataCollection 
    {
        [SerializeField]
        private string _roundNumber;

        [SerializeField]
        private CollectableCMSZoneOverride[] _zones;

        [CMSField("round_number")]
        public string RoundNumber { get => _roundNumber; set => _roundNumber = value; }

        [CMSField("zones")]
        [CMSDefault(null)]
        public CollectableCMSZoneOverride[] Zones { get => _zones; set => _zones = value; }
    }
}
