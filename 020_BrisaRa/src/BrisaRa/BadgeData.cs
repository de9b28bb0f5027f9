/*
 * Turns a badge id and level id, taken from a round report or a completed-round record, into their
 * CMS badge and round entries, and exposes display fields with fallbacks when a lookup fails. The
 * constructor does both lookups once and keeps the results in private properties. The computed
 * properties read those cached entries on every access. Both lookups go through the CMSLoader
 * singleton and return null when an entry can't be found.
 */
using FG.Common.CMS;
using FallGuys.Player.Protocol.Client.Episodes;
using System;
using UnityEngine;

namespace BrisaRa
{
    [Serializable]
    public class BadgeData
    {
        public string BadgeId { get; private set; }
        /// <summary>
        /// Falls back to true when no badge entry was found.
        /// </summary>
        public bool UseLevelInfo => this.CMSBadgeData?.UseLevelInfo ?? true;
        public string LevelId { get; private set; }
        public string LevelBadgeName => this.CMSRoundData?.LevelBadgeName ?? "";
        public string Description { get; private set; }

        private CMSBadgeSchema CMSBadgeData { get; set; }
        private FG.Common.CMS.Round CMSRoundData { get; set; }

        public BadgeData(string badgeId,string levelId)
        {
            this.LevelId = levelId;
            this.BadgeId = badgeId;
            // Both ids must be assigned first, because these lookups read the properties rather
            // than the parameters.
            this.CMSRoundData = BadgeData.GetRoundDataFromId(this.LevelId);
            this.CMSBadgeData = BadgeData.GetBadgeDataFromId(this.BadgeId);
            // Yields an empty string if the round, its Bonus section or the description is
            // missing.
            this.Description = this.CMSRoundData?.Bonus?.GetBadgeDescription(this.BadgeId) ?? "";
        }

        public static CMSBadgeSchema GetBadgeDataFromId(string badgeId)
        {
            CMSBadgeSchema result;
            // An empty id returns null quietly, without logging a warning.
            if (string.IsNullOrEmpty(badgeId))
            {
                return null;
            }
            else if (((CMSLoader.Instance != null) && (CMSLoader.Instance.CMSData?.Badges != null)) && CMSLoader.Instance.CMSData.Badges.TryGetValue(badgeId, out result))
            {
                return result;
            }
            else
            {
                // Also reached when the loader or its badge table is absent, not only when the key
                // is unknown.
                Debug.LogWarning("Can't find badge with id: " + badgeId);
                return null;
            }
        }

        public static FG.Common.CMS.Round GetRoundDataFromId(string levelId)
        {
            FG.Common.CMS.Round result;
            if (string.IsNullOrEmpty(levelId))
            {
                return null;
            }
            else if ((CMSLoader.Instance != null) && (CMSLoader.Instance.CMSData?.Rounds != null) && CMSLoader.Instance.CMSData.Rounds.TryGetValue(levelId, out result))
            {
                return result;
            }
            else
            {
                Debug.LogWarning("Can't find round with id: " + levelId);
                return null;
            }
        }
    }

    public static class BadgeDataExtensions
    {

        /// <summary>
        /// Each call builds a new instance, so both CMS lookups run again.
        /// </summary>
        public static BadgeData GetBadgeData(this RoundReportDto roundReportDto)
        {
            return new BadgeData(roundReportDto.BadgeId, roundReportDto.LevelId);
        }

        public static BadgeData GetBadgeData(this CompletedRoundDto completedRoundDto)
        {
            return new BadgeData(completedRoundDto.BadgeId, completedRoundDto.LevelId);
        }
    }
}
