/*
 * Holds the client-side challenge model: the groups DTO plus lists of ChallengeData and
 * ChallengeGroupData. The constructor leaves both lists empty, and callers fill them with
 * AddChallenge and AddChallengeGroup. Groups refer to challenges only by the Id strings they
 * collect, so GetChallengesByChallengeList resolves those ids against the challenge list at call
 * time. Challenges must therefore be added before lookups can find them. Sorted results are new
 * lists, while the GetAll methods return the stored lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FallGuys.Player.Protocol.Client.Challenges;
using UnityEngine;

namespace BrisaRa.Challenges
{
    public class ChallengesData
    {
        public ChallengeGroupsDto DataDto;
        List<ChallengeGroupData> _challengeGroups;
        List<ChallengeData>      _challenges;

        public ChallengesData(ChallengeGroupsDto dataDto)
        {
            DataDto          = dataDto;
            _challengeGroups = new List<ChallengeGroupData>();
            _challenges      = new List<ChallengeData>();
        }

        public void AddChallenge(ChallengeData challengeData)
        {
            _challenges.Add(challengeData);
        }

        public void AddChallengeGroup(ChallengeGroupData challengeGroup)
        {
            _challengeGroups.Add(challengeGroup);
        }

        /// <summary>
        /// Both getters return the internal lists themselves, so any change a caller makes to them
        /// changes this object.
        /// </summary>
        public List<ChallengeData> GetAllChallenges()
        {
            return _challenges;
        }

        public List<ChallengeGroupData> GetAllChallengeGroups()
        {
            return _challengeGroups;
        }

        /// <summary>
        /// Sorts a copy with ChallengeTabsComparer, which means by OrderPriority, highest first.
        /// The stored list keeps its insertion order.
        /// </summary>
        public List<ChallengeGroupData> GetAllChallengeListsOrderedByCompletion()
        {
            var sortedChallengeLists = new List<ChallengeGroupData>(_challengeGroups);
            sortedChallengeLists.Sort(new ChallengeTabsComparer());
            return sortedChallengeLists;
        }

        /// <summary>
        /// Matches on Id, not ChallengeId, and returns the first match, or null if there is none.
        /// </summary>
        public ChallengeData GetChallenge(string id)
        {
            foreach (ChallengeData challenge in _challenges)
            {
                if (challenge.Id == id)
                {
                    return challenge;
                }
            }

            return null;
        }

        /// <summary>
        /// An empty list returns false rather than true.
        /// </summary>
        public bool AllChallengesCompleted()
        {
            if (_challenges.Count == 0)
            {
                return false;
            }

            foreach (ChallengeData challenge in _challenges)
            {
                if (!challenge.IsCompleted)
                {
                    return false;
                }
            }

            return true;
        }

        public bool HasAnyUnseenChallenges()
        {
            foreach (ChallengeGroupData challengeGroup in _challengeGroups)
            {
                if (challengeGroup.HasAnyUnseenChallenge)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Keeps the order of the group's ChallengeIds unless sortByCompletion is set. An id with
        /// no matching challenge adds null. Sorting puts incomplete challenges first, then higher
        /// Priority, then higher RarityLevel.
        /// </summary>
        public List<ChallengeData> GetChallengesByChallengeList(ChallengeGroupData challengeGroupData, bool sortByCompletion = false)
        {
            List<ChallengeData> challengesFromGroup = new List<ChallengeData>();

            foreach (string challengeId in challengeGroupData.ChallengeIds)
            {
                challengesFromGroup.Add(_challenges.Find(x => x.Id == challengeId));
            }

            if (sortByCompletion)
            {
                challengesFromGroup = challengesFromGroup.OrderBy(e => e.IsCompleted)
                    .ThenByDescending(e => e.Priority)
                    .ThenByDescending(e => e.RarityLevel).ToList();
            }

            return challengesFromGroup;
        }

        /// <summary>
        /// Sorts a copy with MainMenuComparer. The amount is capped at the count, so asking for 5
        /// of 3 challenges returns 3. A negative amount makes GetRange throw.
        /// </summary>
        public List<ChallengeData> GetTopChallenges(int amount)
        {
            List<ChallengeData> sortedChallenges = new List<ChallengeData>(_challenges);
            sortedChallenges.Sort(new MainMenuComparer());

            return sortedChallenges.GetRange(0, Mathf.Min(sortedChallenges.Count, amount));
        }
    }
}
