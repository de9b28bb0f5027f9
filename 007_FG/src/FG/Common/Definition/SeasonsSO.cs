/*
 * ScriptableObject holding the SeasonsData from Init and answering per-season queries.
 * GetSeasonCMSDataFromId looks the season up by id, and the three reward methods forward a fame
 * tier to that Season, returning null or false when the lookup fails.
 */
using FG.Common.CMS;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/SeasonsSO")]
    public class SeasonsSO : ScriptableObject
    {
        public SeasonsData Seasons { get; private set; }

        public void Init(SeasonsData seasons)
        {
            Seasons = seasons;
        }

        public bool GetSeasonCMSDataFromId(string seasonId, out Season seasonCMSData)
        {
            // Before Init runs the data is null; this case logs a warning and fails instead of
            // throwing.
            if (Seasons == null)
            {
                Debug.LogWarning($"Seasons data is null!");
                seasonCMSData = null;
                return false;
            }

            var result = Seasons.TryGetValue(seasonId, out seasonCMSData);
            // The lookup result is both checked with GDbg.assert, naming the id, and returned.
            GDbg.assert(result, $"Can't retrieve season with id {seasonId} from CMS Data");
            return result;
        }

        public RewardContents GetRewardData(string seasonId, int fameTier)
        {
            if (!GetSeasonCMSDataFromId(seasonId, out var season))
                return null;
            
            return season.GetRewardData(fameTier);
        }

        /// <summary>
        /// Reports false rather than an error when the season cannot be found.
        /// </summary>
        public bool CheckIsRewardPremium(string seasonId, int fameTier)
        {
            if (!GetSeasonCMSDataFromId(seasonId, out var season))
                return false;
            
            return season.CheckIsRewardPremium(fameTier);
        }

        public PassReward GetFameTierPassRewardData(string seasonId, int fameTier)
        {
            if (!GetSeasonCMSDataFromId(seasonId, out var season))
                return null;
            
            return season.GetFameTierPassRewardData(fameTier);
        }
    }
}
