/*
 * Debug handlers that either change live-event state on the backend or feed made-up live-event
 * data into the client. Start registers one handler per debug event on the Broadcaster and keeps
 * the handles, and OnDestroy deregisters them. The complete, reset and progress handlers take the
 * active live event from LiveEventsManager and call a LiveEventsService debug method, either for
 * the whole event or for the goal of the challenge at a given slot. Every backend call reports
 * failures through OnDebugOptionError. The show handlers broadcast LiveEventsUpdatedEvent with
 * mock DTOs built by the static helpers.
 */
using System.Collections.Generic;
using UnityEngine;

using MIVAREX.Utility;

using Events;
using Catapult;
using Catapult.Protocol;
using Catapult.Modules.Items.Protocol.Dtos;

using FG.Common.CMS;
using FallGuys.Player.Protocol.Client.LiveEvents;
using BrisaRa.CatapultServices;
using static SROptions;
using System;

namespace BrisaRa.LiveEvents
{
  public class LiveEventsDebugCommands : MonoBehaviour
  {
    /// <summary>
    /// Handles returned by Start's registrations, kept so OnDestroy can deregister each one.
    /// </summary>
    private readonly List<EventSystem.Handle> _liveEventHandles = new List<EventSystem.Handle>();

    void Start()
    {
      _liveEventHandles.Add(Broadcaster.Instance.Register<CompleteLiveEventsEvent>(CompleteLiveEventChallenge));
      _liveEventHandles.Add(Broadcaster.Instance.Register<ResetLiveEventsEvent>(ResetLiveEventChallenge));
      _liveEventHandles.Add(Broadcaster.Instance.Register<UpdateLiveEventsProgressEvent>(UpdateLiveEventChallengeProgress));
      _liveEventHandles.Add(Broadcaster.Instance.Register<ShowUnclaimedRewardsEvent>(ShowUnclaimRewardsPopup));
      _liveEventHandles.Add(Broadcaster.Instance.Register<ShowFakeLiveEventsEvent>(ShowFakeLiveEvent));
    }

    void OnDestroy()
    {
      foreach (var handle in _liveEventHandles)
        Broadcaster.Instance.Deregister(handle);
    }

    /// <summary>
    /// With no slot the whole event is completed. With a slot, only that challenge's content goal
    /// is completed, and an out-of-range slot is ignored without logging.
    /// </summary>
    private void CompleteLiveEventChallenge(CompleteLiveEventsEvent evt)
    {
      LiveEventData currentLiveEventData = LiveEventsManager.Instance.GetActiveLiveEvent();
      if (currentLiveEventData == null)
      {
        Debug.LogError("=== No Active Live Event to complete ===");
        return;
      }

      // No debug slot specified
      if (!evt.Slot.HasValue)
      {
        CatapultServices.CatapultServices.Instance.LiveEventsService.DebugCompleteLiveEvent(currentLiveEventData.Id).SubscribeWithOnError(OnDebugOptionError);
      }
      else
      {
        // Bounds check on the slot: slot 2 with three challenges passes, slot 3 does not.
        if (currentLiveEventData.ChallengeDatas != null && currentLiveEventData.ChallengeDatas.Count > evt.Slot)
        {
          var challengeGoal = currentLiveEventData.ChallengeDatas[evt.Slot.Value].DataCMS.Goal;
          CatapultServices.CatapultServices.Instance.LiveEventsService.DebugCompleteGoal(challengeGoal.Id).SubscribeWithOnError(OnDebugOptionError);
        }
      }
    }

    /// <summary>
    /// Mirrors CompleteLiveEventChallenge: no slot resets the whole event, while a slot clears only
    /// that challenge's goal.
    /// </summary>
    private void ResetLiveEventChallenge(ResetLiveEventsEvent evt)
    {
      LiveEventData currentLiveEventData = LiveEventsManager.Instance.GetActiveLiveEvent();
      if (currentLiveEventData == null)
      {
        Debug.LogError("=== No Active Live Event to reset ===");
        return;
      }

      // No debug slot specified
      if (!evt.Slot.HasValue)
      {
        CatapultServices.CatapultServices.Instance.LiveEventsService.DebugResetLiveEvent(currentLiveEventData.Id).SubscribeWithOnError(OnDebugOptionError);
      }
      else
      {
        if (currentLiveEventData.ChallengeDatas != null && currentLiveEventData.ChallengeDatas.Count > evt.Slot)
        {
          var challengeGoal = currentLiveEventData.ChallengeDatas[evt.Slot.Value].DataCMS.Goal;
          CatapultServices.CatapultServices.Instance.LiveEventsService.DebugClearGoal(challengeGoal.Id).SubscribeWithOnError(OnDebugOptionError);
        }
      }
    }

    /// <summary>
    /// The slot is required here. If there is no active event or the slot is out of range, nothing
    /// happens and nothing is logged; otherwise the progress value is sent unchanged for that
    /// slot's content goal.
    /// </summary>
    private void UpdateLiveEventChallengeProgress(UpdateLiveEventsProgressEvent evt)
    {
      LiveEventData currentLiveEventData = LiveEventsManager.Instance.GetActiveLiveEvent();
      if (currentLiveEventData != null)
      {
        if (currentLiveEventData.ChallengeDatas != null && currentLiveEventData.ChallengeDatas.Count > evt.Slot)
        {
          var challengeGoal = currentLiveEventData.ChallengeDatas[evt.Slot].DataCMS.Goal;
          CatapultServices.CatapultServices.Instance.LiveEventsService.DebugUpdateGoalProgress(challengeGoal.Id, evt.Progress).SubscribeWithOnError(OnDebugOptionError);
        }
      }
    }

    private void ShowUnclaimRewardsPopup(ShowUnclaimedRewardsEvent evt)
    {
      ILiveEventsService liveEventService =  CatapultServices.CatapultServices.Instance.LiveEventsService;
      // The mock reuses CurrentLiveEvent from the DTO the service last cached. The handler is
      // subscribed before the broadcast so that it is already in place for the update that
      // follows.
      LiveEventsDto liveEventsDTO = liveEventService.LatestLiveEventsDto;
      // Replace the information obtained from catapult's live events response
      var mockLiveEventData = new LiveEventsDto
      {
        CurrentLiveEvent = null,
        LiveEventsWithUnclaimedRewards = new List<LiveEventDto>
          {
            liveEventsDTO.CurrentLiveEvent
          }
      };

      // Fetch the real live events again once the mock data has been processed
      LiveEventsManager.Instance.OnLiveEventUpdate += OnLiveEventUpdatedAfterShowUnclaimRewards;

      // Set mock data on live event to enable show unclaimed rewards popup
      Broadcaster.Instance.Broadcast(new LiveEventsUpdatedEvent() { LiveEvents = mockLiveEventData });

    }

    /// <summary>
    /// One-shot handler: it unsubscribes itself first, so only the first OnLiveEventUpdate after
    /// the mock triggers it. It then asks the service for the real live events to replace the mock.
    /// </summary>
    private void OnLiveEventUpdatedAfterShowUnclaimRewards()
    {
      LiveEventsManager.Instance.OnLiveEventUpdate -= OnLiveEventUpdatedAfterShowUnclaimRewards;
      CatapultServices.CatapultServices.Instance.LiveEventsService.GetLiveEvents().SubscribeWithOnError(OnDebugOptionError);
    }

    /// <summary>
    /// Action 0 sends an empty DTO, 1 sends the fixed mock as the current event, 2 a small
    /// generated event, 3 only an unclaimed generated event, and 4 both; any other value does
    /// nothing.
    /// </summary>
    private void ShowFakeLiveEvent(ShowFakeLiveEventsEvent evt)
    {
      switch(evt.Action)
      {
        case 0:
          Broadcaster.Instance.Broadcast(
            new LiveEventsUpdatedEvent() { LiveEvents = new LiveEventsDto() });
          break;
        case 1:
          Broadcaster.Instance.Broadcast(
            new LiveEventsUpdatedEvent() { LiveEvents = new LiveEventsDto() { CurrentLiveEvent = GetLiveEventMockData() } });
          break;
        case 2:
          Broadcaster.Instance.Broadcast(
            new LiveEventsUpdatedEvent() { LiveEvents = new LiveEventsDto() { CurrentLiveEvent = GetLiveEventMockData("le_test", "goal_test", 3, 2) } });
          break;
        case 3:
          // Simulates have live event reward to claim
          Broadcaster.Instance.Broadcast(
            new LiveEventsUpdatedEvent() { LiveEvents = new LiveEventsDto() { CurrentLiveEvent = null, LiveEventsWithUnclaimedRewards = new List<LiveEventDto>() { GetLiveEventMockData("le_test", "goal_test", 3, 2, true) } } });
          break;
        case 4:
          Broadcaster.Instance.Broadcast(
            new LiveEventsUpdatedEvent() { LiveEvents = new LiveEventsDto() { CurrentLiveEvent = GetLiveEventMockData(), LiveEventsWithUnclaimedRewards = new List<LiveEventDto>() { GetLiveEventMockData("le_test", "goal_test", 3, 2, true) } } });
          break;
      }
    }

    /// <summary>
    /// Shared error sink for every debug service call; it only logs the exception message.
    /// </summary>
    private void OnDebugOptionError(Exception error)
    {
      Debug.LogError("Error executing a debug option: " + error.Message);
    }

    /// <summary>
    /// Fixed mock that started a day ago and ends 20 minutes from now in UTC, with five goals at
    /// progress 5 or 10 and six milestones from 10 to 35 XP in steps of 5. The dates come from the
    /// current time, so each call gives a new window.
    /// </summary>
    public static LiveEventDto GetLiveEventMockData()
    {
      return new LiveEventDto()
      {
        ContentId = "le_test_jump",
        StartsAt = System.DateTime.UtcNow.AddDays(-1),
        EndsAt = System.DateTime.UtcNow.AddMinutes(20),
        Goals = new List<LiveEventChallengeDto>
          {
            new LiveEventChallengeDto { Id = "player_jumped_5", Progress = 5},
            new LiveEventChallengeDto { Id = "player_jumped_10", Progress = 10},
            new LiveEventChallengeDto { Id = "player_jumped_15", Progress = 10},
            new LiveEventChallengeDto { Id = "player_jumped_20", Progress = 10},
            new LiveEventChallengeDto { Id = "player_jumped_25", Progress = 10},
          },

        Milestones = new List<LiveEventMilestoneDto>
          {
            new LiveEventMilestoneDto { XpRequired = 10, IsClaimed = false },
            new LiveEventMilestoneDto { XpRequired = 15, IsClaimed = false },
            new LiveEventMilestoneDto { XpRequired = 20, IsClaimed = false },
            new LiveEventMilestoneDto { XpRequired = 25, IsClaimed = false },
            new LiveEventMilestoneDto { XpRequired = 30, IsClaimed = false },
            new LiveEventMilestoneDto { XpRequired = 35, IsClaimed = false },
          }
      };
    }

    /// <summary>
    /// Builds numGoals goals that all share challengeId, each with Progress equal to its position
    /// (0, 1, 2 for three goals). It also builds numMilestones milestones at 10 + 5*i XP, each with
    /// IsClaimed set to hasRewardsToClaim. Example: numMilestones 2 gives 10 and 15 XP. Counts of
    /// zero or less give empty lists.
    /// </summary>
    public static LiveEventDto GetLiveEventMockData(string contentId, string challengeId, int numGoals, int numMilestones, bool hasRewardsToClaim = false)
    {
      List<LiveEventChallengeDto> goals = new List<LiveEventChallengeDto>();
      for (int i = 0; i < numGoals; i++)
      {
        goals.Add(new LiveEventChallengeDto { Id = challengeId, Progress = i });
      }

      List<LiveEventMilestoneDto> milestones = new List<LiveEventMilestoneDto>();
      for (int i = 0; i < numMilestones; i++)
      {
        milestones.Add(new LiveEventMilestoneDto { XpRequired = 10 + 5 * i, IsClaimed = hasRewardsToClaim });
      }

      return new LiveEventDto()
      {
        ContentId = contentId,
        StartsAt = System.DateTime.UtcNow.AddDays(-1),
        EndsAt = System.DateTime.UtcNow.AddMinutes(20),
        Goals = goals,
        Milestones = milestones
      };
    }

    /// <summary>
    /// Wraps in a Result a claim result for the fixed mock event that grants one item, a single
    /// unit under the same content id in both the added and the changed records.
    /// </summary>
    public static Result<LiveEventClaimResultDto> GetLiveEventsClaimResultMockData()
    {
      var getLiveEventsResponse = new LiveEventClaimResultDto()
      {
        LiveEvent = GetLiveEventMockData(),
        ItemsEarned = new List<ItemAddedDto>
          {
            new ItemAddedDto()
            {
              ContentId = "top_barbarian_01",
              ContentType = "rewards",
              Changes = new List<ItemChangedDto>
                {
                  new ItemChangedDto()
                  {
                    Item = new Catapult.Modules.Items.Protocol.Dtos.ItemDto
                    {
                      Id = "top_barbarian_01",
                      ContentId = "top_barbarian_01",
                      ContentType = "rewards",
                      Quantity = 1
                    },
                    DesiredQty = 1,
                    GivenQty = 1,
                    QtyAfterChange = 1
                  }
                }
            }
          }
      };
      return new Result<LiveEventClaimResultDto>(getLiveEventsResponse);
    }


  }
}
