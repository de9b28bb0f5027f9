/*
 * Turns int-keyed challenge dictionaries into lists ordered by ascending key, and reports whether
 * any challenge has an unclaimed reward. Both list builders collect and sort the keys through
 * GetSortedKeys, then look up each value by its key. The output order therefore never depends on
 * the dictionary's enumeration order. The reward checks cover both the flat keyed challenge set
 * and the grouped challenge lists.
 */
using System;
using System.Collections.Generic;
using FallGuys.Player.Protocol.Client.Challenges;

public static class ChallengeDtoExtensions
{
    /// <summary>
    /// Returns an empty list, never null, when Challenges is null. With keys 5, 1 and 3, the result
    /// holds the challenges for 1, 3 and 5 in that order.
    /// </summary>
    public static List<ChallengeDto> ToSortedChallengesList(this ChallengesDto challengesDto)
    {
        List<ChallengeDto> sortedChallenges = new List<ChallengeDto>();
        if (challengesDto.Challenges != null)
        {
            List<int> sortedKeys = GetSortedKeys(challengesDto.Challenges);

            foreach (var key in sortedKeys)
            {
                sortedChallenges.Add(challengesDto.Challenges[key]);
            }
        }
        return sortedChallenges;
    }

    /// <summary>
    /// Uses the same ordering as the plain list but keeps each key beside its challenge, so callers
    /// can still address the dictionary entry.
    /// </summary>
    public static List<KeyValuePair<int, ChallengeDto>> ToSortedChallengesKeyPair(this ChallengesDto challengesDto)
    {
        List<KeyValuePair<int, ChallengeDto>> sortedChallenges = new List<KeyValuePair<int, ChallengeDto>>();
        if (challengesDto.Challenges != null)
        {
            List<int> sortedKeys = GetSortedKeys(challengesDto.Challenges);

            foreach (var key in sortedKeys)
            {
                sortedChallenges.Add(new KeyValuePair<int, ChallengeDto>(key, challengesDto.Challenges[key]));
            }
        }
        return sortedChallenges;
    }

    /// <summary>
    /// Copies the keys into a list sized to the dictionary count and sorts them ascending with the
    /// default int comparer.
    /// </summary>
    private static List<int> GetSortedKeys(Dictionary<int, ChallengeDto> dictionary)
    {
        if (dictionary == null)
        {
            return null;
        }
        else
        {
            List<int> sortedKeys = new List<int>(dictionary.Count);
            foreach (int k in dictionary.Keys)
            {
                sortedKeys.Add(k);
            }
            sortedKeys.Sort();

            return sortedKeys;
        }
    }

    /// <summary>
    /// A reward is pending when a challenge is not yet acknowledged and carries a non-empty reward
    /// id. The scan stops at the first such challenge and returns false for a null dto.
    /// </summary>
    public static bool HasRewardsToClaim(this ChallengesDto challengesDto)
    {
        if (challengesDto == null || challengesDto.Challenges.IsNullOrEmpty())
        {
            return false;
        }

        foreach (var challenge in challengesDto.Challenges.Values)
        {
            if (challenge.IsAcknowledged == false && String.IsNullOrEmpty(challenge.RewardId) == false)
            {
                return true;
            }
        }

        return false;
    }

    public static bool HasRewardsToClaim(this ChallengeGroupsDto challengeGroupsDto)
    {
        if (challengeGroupsDto == null || challengeGroupsDto.ChallengeGroups.IsNullOrEmpty())
        {
            return false;
        }

        foreach (var group in challengeGroupsDto.ChallengeGroups)
        {
            // Groups without challenges are skipped rather than ending the search, so a later
            // group can still report a pending reward.
            if (group.Challenges.IsNullOrEmpty())
            {
                continue;
            }

            foreach (var challenge in group.Challenges)
            {
                if (challenge.IsAcknowledged == false && String.IsNullOrEmpty(challenge.RewardId) == false)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
