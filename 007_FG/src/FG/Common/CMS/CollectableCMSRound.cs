/*
 * Serializable round entry that pairs a round number string with its zones. Unity serializes the
 * private backing fields, and the CMS-tagged properties read and write those same fields.
 */
using System;
using UnityEngine;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [Serializable]
    public class CollectableCMSRound : CMSDataCollection 
    {
        [SerializeField]
        private string _roundNumber;

        [SerializeField]
        private CollectableCMSZone[] _zones;

        [CMSField("round_number")]
        public string RoundNumber { get => _roundNumber; set => _roundNumber = value; }

        [CMSField("zones")]
        [CMSDefault(null)]
        public CollectableCMSZone[] Zones { get => _zones; set => _zones = value; }
    }
}
