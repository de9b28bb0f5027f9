/*
 * CMS group "collectable_spawn" holding an image override, the array of spawn rounds, and a lookup
 * that picks the round for a given round number.
 */
using UnityEngine;
using Rennelor.Tools.ParsingUtils;
using FG.Common.CMS;
using System;

namespace FG.Common.CMS
{
    [CMSGroup("collectable_spawn", false)]
    [Serializable]
    public class CollectableSpawnSchema : CMSDataGroup
    {
        [SerializeField]
        private DlcImagesSchema _dlcItem;

        [SerializeField]
        private CollectableCMSRound[] _rounds;

        [CMSField("image_override")]
        [CMSReference]
        [CMSDefault(null)]
        public DlcImagesSchema DlcItem { get => _dlcItem; set => _dlcItem = value; }

        [CMSField("rounds")]
        [CMSDefault(null)]
        public CollectableCMSRound[] Rounds { get => _rounds; set => _rounds = value; }

        /// <summary>
        /// Returns the first round whose RoundNumber equals "Final" when isFinal is true, or
        /// otherwise equals id as text. With no match it falls back to the last round not named
        /// "Final", or to Rounds[0] if every round is "Final". For example, rounds "1", "2",
        /// "Final" with id 4 return round "2". Rounds must be non-null and non-empty.
        /// </summary>
        public CollectableCMSRound FindCorrectRound(bool isFinal, int id)
        {
            string testRound = isFinal ? "Final" : id.ToString();
            int index = 0;
            
            for (int i = 0; i < Rounds.Length; i++)
            {
                if (testRound == Rounds[i].RoundNumber)
                {
                    return Rounds[i];
                }
                else if (Rounds[i].RoundNumber != "Final")
                {
                    index = i;
                }
            }

            return Rounds[index];
        }
    }
}
