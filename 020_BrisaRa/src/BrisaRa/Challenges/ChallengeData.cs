/*
 * Combines a challenge's progress record (DataDto) with its content definition (DataCMS) and
 * exposes read-only views over both for sorting and display. Ids, progress, goal and completion
 * time come from the DTO. Rarity, priority and colour come from the CMS entry. EndDate and
 * ShouldRenew are fixed by the caller at construction.
 */
using System;
using FallGuys.Player.Protocol.Client.Challenges;
using FG.Common.CMS;
using UnityEngine;

namespace BrisaRa.Challenges
{
    public class ChallengeData
    {
        public ChallengeDto DataDto;
        public Challenge     DataCMS;

        /// <summary>
        /// Set only in the constructor. MainMenuComparer puts incomplete challenges that have an
        /// EndDate ahead of those without one.
        /// </summary>
        public DateTime? EndDate { get; private set; }
        public bool ShouldRenew { get; private set; }

        public ChallengeData(ChallengeDto dataDto, Challenge dataCms, DateTime? endDate, bool shouldRenew)
        {
            DataDto = dataDto;
            DataCMS = dataCms;
            
            EndDate = endDate;
            ShouldRenew = shouldRenew;
        }

        public string Id
        {
            get
            {
                return DataDto.Id;
            }
        }

        public string ChallengeId
        {
            get
            {
                return DataDto.ChallengeId;
            }
        }

        public int Progress
        {
            get
            {
                return DataDto.Progress;
            }
        }

        public int Goal
        {
            get
            {
                return DataDto.Goal;
            }
        }

        public DateTime? CompletedAt
        {
            get
            {
                return DataDto.CompletedAt;
            }
        }

        public int RarityLevel
        {
            get
            {
                return DataCMS.ChallengeRarity.Level;
            }
        }

        public int Priority
        {
            get
            {
                return DataCMS.Priority;
            }
        }

        public string RarityDisplayName
        {
            get
            {
                return (string)DataCMS.ChallengeRarity.DisplayName;
            }
        }

        public CMSColour ColorOverride
        {
            get
            {
                return DataCMS.ChallengeRarity.ColorOverride;
            }
        }

        /// <summary>
        /// Uses &gt;= so progress beyond the goal, such as 5 of 4, still counts as complete.
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                return Progress >= Goal;
            }
        }

        /// <summary>
        /// Returns a fraction, not a percent: Progress 3 and Goal 4 give 0.75. The float cast
        /// avoids integer division, which would give 0 here. A Goal of 0 gives Infinity, or NaN
        /// when Progress is also 0.
        /// </summary>
        public float GetCompletionPercentage()
        {
            return Progress / (float)Goal;
        }
    }
}
