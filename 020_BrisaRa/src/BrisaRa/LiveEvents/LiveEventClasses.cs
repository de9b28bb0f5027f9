/*
 * Pairs live-event server records (DataDto) with their content records (DataCMS) and derives
 * progress from them. LiveEventData starts with empty challenge and milestone lists that callers
 * fill through AddChallenge and AddMilestone after construction. Current XP is the sum of
 * XpAwarded over completed challenges, and a milestone counts as reached once that XP meets its
 * XpRequired. A challenge is completed when server progress reaches the content goal target, and
 * milestones sort by the server's XpRequired.
 */
using System;
using System.Collections.Generic;
using FallGuys.Player.Protocol.Client.LiveEvents;
using Rennelor.Tools.ParsingUtils;

using FG.Common.CMS;

namespace BrisaRa.LiveEvents
{
  public class LiveEventData
  {
    public LiveEventDto DataDto;
    public LiveEvent DataCMS;

    /// <summary>
    /// Cache for GetXpRequiredToComplete; null until the first call fills it.
    /// </summary>
    private int? _maxXp = null;

    public LiveEventData(LiveEventDto dto, LiveEvent cms)
    {
      DataDto = dto;
      DataCMS = cms;
      ChallengeDatas = new List<LiveEventChallengeData>();
      MilestoneDatas = new List<LiveEventMilestoneData>();
    }

    public void AddChallenge(LiveEventChallengeData challengeData)
    {
      ChallengeDatas.Add(challengeData);
    }

    public void AddMilestone(LiveEventMilestoneData milestoneData)
    {
      MilestoneDatas.Add(milestoneData);
    }

    public LiveEventChallengeData GetChallengeData(string id)
    {
      foreach (var challengeData in ChallengeDatas)
      {
        if (challengeData.DataDto.Id == id)
        {
          return challengeData;
        }
      }

      return null;
    }

    public string Id { get => DataDto.ContentId; }
    public string Title { get => (string)DataCMS.Title; }
    public string ToolTipImageId { get => DataCMS.ToolTipImage?.Id; }
    public string RewardIconId { get => DataCMS.RewardIconImage?.Id; }

    public List<LiveEventChallengeData> ChallengeDatas { get; private set; }
    public List<LiveEventMilestoneData> MilestoneDatas { get; private set; }

    public bool IsNewLiveEvent { get; set; }

    /// <summary>
    /// Returns true at the first milestone whose content XpRequired is within current XP and whose
    /// server record is not claimed; returns false if none match, including when there are no
    /// milestones.
    /// </summary>
    public bool HasRewardsToClaim()
    {
      bool hasUnclaimedRewards = false;

      int currentXp = GetCurrentXp();
      foreach (var milestoneData in MilestoneDatas)
      {
        if (currentXp >= milestoneData.DataCMS.XpRequired && !milestoneData.DataDto.IsClaimed)
        {
          return true;
        }
      }

      return hasUnclaimedRewards;
    }

    /// <summary>
    /// Sums XpAwarded over every challenge, completed or not, on the first call and caches the
    /// result, so challenges added after that call are not counted. Example: awards of 5, 10 and 10
    /// give 25.
    /// </summary>
    public int GetXpRequiredToComplete()
    {
      if (!_maxXp.HasValue)
      {
        _maxXp = 0;

        foreach (var challengeData in ChallengeDatas)
        {
          _maxXp += challengeData.DataCMS.XpAwarded;
        }
      }
      
      return _maxXp.Value;
    }

    /// <summary>
    /// Recomputed on every call. Example: challenges awarding 5, 10 and 10, with only the first two
    /// completed, give 15.
    /// </summary>
    public int GetCurrentXp()
    {
      int currentXp = 0;

      foreach (var challengeData in ChallengeDatas)
      {
        if (challengeData.IsCompleted())
        {
          currentXp += challengeData.DataCMS.XpAwarded;
        }
      }

      return currentXp;
    }

    public int GetChallengesCompleted()
    {
      int currentChallengesCompleted = 0;

      foreach (var challengeData in ChallengeDatas)
      {
        if (challengeData.IsCompleted())
        {
          currentChallengesCompleted += 1;
        }
      }

      return currentChallengesCompleted;
    }

    /// <summary>
    /// Compares against the server-side XpRequired. Example: with 15 XP and milestones at 10, 15
    /// and 20 the result is 2.
    /// </summary>
    public int GetMilestonesCompleted()
    {
      int currentMilestonesCompleted = 0;

      int currentXp = GetCurrentXp();
      foreach (var milestoneData in MilestoneDatas)
      {
        if (currentXp >= milestoneData.DataDto.XpRequired)
        {
          currentMilestonesCompleted += 1;
        }
      }

      return currentMilestonesCompleted;
    }

    /// <summary>
    /// Matches on the milestone's server Index, not its list position; an index of 0 or below, or
    /// no match, returns null.
    /// </summary>
    public LiveEventMilestoneData GetPreviousMilestone(int actualMilestoneIndex)
    {
      if (actualMilestoneIndex > 0)
      {
        for(int i = 0; i < MilestoneDatas.Count; ++i)
        {
          if (MilestoneDatas[i].Index == actualMilestoneIndex - 1)
          {
            return MilestoneDatas[i];
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Finds the milestone whose content XpRequired equals the value and returns the next one in
    /// list order; no match, or a match on the last milestone, gives null. Example: with 10, 15 and
    /// 20, passing 15 returns the 20 milestone.
    /// </summary>
    public LiveEventMilestoneData GetNextMilestone(int actualMilestoneXp)
    {
      for (int i = 0; i < MilestoneDatas.Count - 1; ++i)
      {
        if (MilestoneDatas[i].DataCMS.XpRequired == actualMilestoneXp)
        {
          return MilestoneDatas[i + 1];
        }
      }

      return null;
    }

    /// <summary>
    /// Expects EndsAt to hold a value.
    /// </summary>
    public System.DateTime GetExpirationTime()
    {
      return DataDto.EndsAt.Value;
    }

    /// <summary>
    /// Same reached-and-unclaimed test as HasRewardsToClaim, but it collects every match in list
    /// order.
    /// </summary>
    public List<LiveEventMilestoneData> GetAllUnclaimedMilestones()
    {
      List<LiveEventMilestoneData> unclaimedMilestones = new List<LiveEventMilestoneData>();
      int currentXp = GetCurrentXp();
      foreach (var milestoneData in MilestoneDatas)
      {
        if (currentXp >= milestoneData.DataCMS.XpRequired && !milestoneData.DataDto.IsClaimed)
        {
          unclaimedMilestones.Add(milestoneData);
        }
      }

      return unclaimedMilestones;
    }

    /// <summary>
    /// Returns the list position, not the server Index, of the first milestone whose content
    /// XpRequired matches, or -1 if none does.
    /// </summary>
    public int GetMilestoneIndex(int milestoneRequiredXp)
    {
      for(int i = 0; i < MilestoneDatas.Count; ++i)
      {
        if (MilestoneDatas[i].DataCMS.XpRequired == milestoneRequiredXp)
        {
          return i;
        }
      }

      return -1;
    }
  }

  public class LiveEventChallengeData
  {
    public LiveEventChallengeDto DataDto;
    public LiveEventChallenge DataCMS;

    public LiveEventChallengeData(LiveEventChallengeDto dto, LiveEventChallenge cms)
    {
      DataDto = dto;
      DataCMS = cms;
    }

    /// <summary>
    /// Expects the content goal to have a Target; progress equal to the target counts as completed.
    /// </summary>
    public bool IsCompleted()
    {
      return DataDto.Progress >= DataCMS.Goal.Target.Value;
    }
  }

  public class LiveEventMilestoneData : IComparable<LiveEventMilestoneData>
  {
    public LiveEventMilestoneDto DataDto;
    public LiveEventMilestone DataCMS;

    public LiveEventMilestoneData(LiveEventMilestoneDto dto, LiveEventMilestone cms)
    {
      DataDto = dto;
      DataCMS = cms;
    }

    public int Index { get => DataDto.Index; }
    public bool IsClaimed { get => DataDto.IsClaimed; }

    /// <summary>
    /// Orders by server XpRequired, ascending; a negative result puts this milestone first.
    /// </summary>
    public int CompareTo(LiveEventMilestoneData other)
    {
      return DataDto.XpRequired - other.DataDto.XpRequired;
    }
  }
}
