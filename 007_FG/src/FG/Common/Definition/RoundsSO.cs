/*
 * ScriptableObject holding the RoundsData from Init, plus RoundIDLookup, a list of the round keys
 * in the order the data enumerates them.
 */
using System.Collections.Generic;
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/RoundSO")]
    public class RoundsSO : ScriptableObject
    {
        public RoundsData Rounds { get; private set; }
        public List<string> RoundIDLookup { get; private set; }
        public void Init(RoundsData rounds)
        {
            // A null rounds throws here, before anything is stored.
            RoundIDLookup = new List<string>(rounds.Count);
            Rounds = rounds;
            
            foreach (var round in rounds)
            {
                RoundIDLookup.Add(round.Key);
            }
        }
    }
}
