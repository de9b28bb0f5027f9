/*
 * Wraps one challenge list: its DTO, its CMS definition and the ids of the challenges that belong
 * to it. ChallengeIds starts empty and is filled through AddChallengeId. ChallengesData later
 * turns those ids back into ChallengeData objects. The unseen flag is copied from the DTO once and
 * then tracked locally.
 */
using System;
using System.Collections.Generic;
using FallGuys.Player.Protocol.Client.Challenges;
using FG.Common.CMS;
using Rennelor.Tools.ParsingUtils;

namespace BrisaRa.Challenges
{
    public class ChallengeGroupData
    {
        public ChallengeGroupDto DataDto;
        public ChallengeList     DataCMS;
        public List<string>      ChallengeIds;

        bool _hasAnyUnseenChallenge;

        public ChallengeGroupData(ChallengeGroupDto dataDto, ChallengeList dataCms)
        {
            DataDto  = dataDto;
            DataCMS  = dataCms;

            ChallengeIds = new List<string>();
            // Seeded from the DTO only here, so later changes to DataDto.IsSeen are not reflected
            // in the flag.
            _hasAnyUnseenChallenge = !DataDto.IsSeen;
        }

        public void AddChallengeId(string challengeId)
        {
            ChallengeIds.Add(challengeId);
        }
        
        /// <summary>
        /// Clears only the local flag and leaves DataDto.IsSeen as it was.
        /// </summary>
        public void MarkChallengesAsSeen()
        {
            _hasAnyUnseenChallenge = false;
        }

        /// <summary>
        /// Reads progress straight from the DTO's own challenge list rather than from ChallengeIds.
        /// An empty list returns false, so a list with no challenges never counts as completed.
        /// </summary>
        public bool HasCompletedAllChallenges()
        {
            if (DataDto.Challenges.Count <= 0)
            {
                return false;
            }

            foreach (ChallengeDto challenge in DataDto.Challenges)
            {
                if (challenge.Progress < challenge.Goal)
                {
                    return false;
                }
            }

            return true;
        }

        public string Id
        {
            get
            {
                return DataDto.Id;
            }
        }

        /// <summary>
        /// Taken from the DTO's NextRefreshDate.
        /// </summary>
        public DateTime? EndDate
        {
            get
            {
                return DataDto.NextRefreshDate;
            }
        }

        public string UIDisplayName
        {
            get
            {
                return (string)DataCMS.ChallengeListUI.DisplayName;
            }
        }

        public string UIDisplayNameID
        {
            get
            {
                return ((CMSDataGroup)DataCMS.ChallengeListUI.DisplayName).Id;
            }
        }

        public int OrderPriority
        {
            get
            {
                return DataCMS.ChallengeListUI.OrderPriority;
            }
        }
        
        public bool HasAnyUnseenChallenge
        {
            get
            {
                return _hasAnyUnseenChallenge;
            }
        }

        public bool ShouldRenew { get => DataCMS.ShouldRenew; }
    }
}
