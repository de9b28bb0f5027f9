/*
 * Loads, refreshes and claims live events from the server, and keeps the latest live events reply
 * and the time of the next scheduled refresh. Load registers this service with the base refresh
 * machinery, passing a getter for the next refresh time, and then starts an immediate refresh.
 * Each successful fetch, refresh or claim ends in UpdateRefreshTimeAndBroadcast. That method
 * stores the reply, moves the next refresh time to the end of the current event, broadcasts an
 * update event and calls RefreshLastUpdate. The debug commands send their request and then chain a
 * GetLiveEvents call, so the cached state and broadcast pick up the change.
 */
using System;
using System.Collections;
using Catapult.Network;
using Catapult.Network.Exceptions;
using Catapult.Network.RemoteServices;
using Catapult.Network.Requests;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.LiveEvents;
using Events;
using UniRx;
using UnityEngine;

namespace BrisaRa.CatapultServices
{
	public class LiveEventsService : RemoteRefreshService, ILiveEventsService
	{
		/// <summary>
		/// Passed to SetupRefreshService as its jitter limit.
		/// </summary>
		public const float LiveEventMaxJitterTime = 30f;
		
		/// <summary>
		/// Stays null until a reply contains a current live event, a closed-connection error sets a
		/// fallback, or SetNextRefreshTime is called.
		/// </summary>
		private DateTime? _nextRefreshAt = null;
		public LiveEventsDto LatestLiveEventsDto { get; private set; }

		public IObservable<Message> Load()
		{
			// The refresh time is passed as a lambda rather than a value, so the base service
			// reads the field's current value each time it checks the schedule.
			SetupRefreshService(nameof(LiveEventsService), () => _nextRefreshAt, OnRefresh, OnRefreshError, LiveEventMaxJitterTime);
			return TryRefreshLiveEvents();
		}

		public IObservable<Result<LiveEventsDto>> GetLiveEvents()
		{
			Message<GetLiveEventsQuery> request = new GetLiveEventsQuery().ToMessage();
			return SendRequest<GetLiveEventsQuery, LiveEventsDto>(CatapultServicesManager.CreateDefaultRequestSender(), RequestSenderConfig.Defaults.Config, request)
				.Do(HandleRefreshedLiveEvents);
		}
		
		/// <summary>
		/// Both GetLiveEvents and TryRefreshLiveEvents send their own command type, but both go
		/// through the same result handling.
		/// </summary>
		public IObservable<Result<LiveEventsDto>> TryRefreshLiveEvents()
		{
			Message<TryRefreshLiveEventCommand> request = new TryRefreshLiveEventCommand().ToMessage();
			return SendRequest<TryRefreshLiveEventCommand, LiveEventsDto>(CatapultServicesManager.CreateDefaultRequestSender(), RequestSenderConfig.Defaults.Config, request)
				.Do(HandleRefreshedLiveEvents);
		}
		
		public IObservable<Result<LiveEventClaimResultDto>> ClaimAllLiveEventRewards(string liveEventId)
		{
			ClaimPendingLiveEventRewardsCommand command = new ClaimPendingLiveEventRewardsCommand()
			{
				LiveEventId = liveEventId,
			};
			
			return SendRequest<ClaimPendingLiveEventRewardsCommand, LiveEventClaimResultDto>(CatapultServicesManager.CreateDefaultRequestSender(), RequestSenderConfig.Defaults.Config, command.ToMessage())
				.Do(ProcessClaimedRewards);
		}

		/// <summary>
		/// Uses the same command as ClaimAllLiveEventRewards, with MilestoneXp also set, so the
		/// request names a single milestone.
		/// </summary>
		public IObservable<Result<LiveEventClaimResultDto>> ClaimLiveEventMilestoneReward(string liveEventId, int xpRequired)
		{
			ClaimPendingLiveEventRewardsCommand command = new ClaimPendingLiveEventRewardsCommand()
			{
				LiveEventId = liveEventId,
				MilestoneXp = xpRequired,
			};
			
			return SendRequest<ClaimPendingLiveEventRewardsCommand, LiveEventClaimResultDto>(CatapultServicesManager.CreateDefaultRequestSender(), RequestSenderConfig.Defaults.Config, command.ToMessage())
				.Do(ProcessClaimedRewards);
		}

		private void HandleRefreshedLiveEvents(Result<LiveEventsDto> result)
		{
			// A failed or empty reply leaves the cached live events and the refresh time
			// unchanged.
			if (!result.IsSuccess || result.Body == null)
			{
				return;
			}

			UpdateRefreshTimeAndBroadcast(result.Body);
		}

		private void UpdateRefreshTimeAndBroadcast(LiveEventsDto liveEvents)
		{
			// With no current event, _nextRefreshAt keeps its previous value instead of being
			// cleared.
			if (liveEvents.CurrentLiveEvent != null)
			{
				_nextRefreshAt = liveEvents.CurrentLiveEvent.EndsAt;
			}

			LatestLiveEventsDto = liveEvents;
			
			Broadcaster.Instance.Broadcast(new LiveEventsUpdatedEvent()
			{
				LiveEvents = liveEvents,
			});
			RefreshLastUpdate();
		}

		/// <summary>
		/// This is a coroutine for the refresh service. It waits on the refresh observable as a
		/// yield instruction and then routes any error to OnRefreshError itself.
		/// </summary>
		private IEnumerator OnRefresh()
		{
			ObservableYieldInstruction<Result<LiveEventsDto>> promise = TryRefreshLiveEvents().ToYieldInstruction();
			yield return promise;
			
			if (promise.HasError)
			{
				OnRefreshError(promise.Error);
			}
		}

		private void OnRefreshError(Exception e)
		{
			// When the connection is closed, the next attempt is rescheduled to the server time
			// plus RefreshDelayFallback. Other errors are logged and reported, and the schedule is
			// left as it was.
			if (e is ConnectionIsClosedException)
			{
				DateTime serverTime = GetCurrentServerTime();
				_nextRefreshAt = serverTime.Add(RefreshDelayFallback);
			}
			else
			{
			    Debug.LogWarning("[ChallengesService] Error refreshing seasons");
			    FGReporting.SendReportForFailedRequest("RefreshChallenges", e, null);
			}
		}
		
		private void ProcessClaimedRewards(Result<LiveEventClaimResultDto> result)
		{
			if (!result.IsSuccess || result.Body == null)
			{
				return;
			}

			LiveEventClaimResultDto body = result.Body;
			if (body.ItemsEarned != null && body.ItemsEarned.Count > 0)
			{
				IRewardService rewardService = CatapultServices.Instance.RewardService;
				// Items are added one at a time. A failed add only logs a warning and does not
				// stop the remaining items or the broadcast below.
				foreach (var item in body.ItemsEarned)
				{
					if (!rewardService.TryAddItem(item))
					{
						Debug.LogWarning("[LiveEventsService] Error adding claim rewards!");
					}
				}
			}

			UpdateRefreshTimeAndBroadcast(body.LiveEvents);
		}

		/// <summary>
		/// Lets callers override the schedule directly. It calls RefreshLastUpdate, as every cache
		/// update does.
		/// </summary>
		public void SetNextRefreshTime(DateTime? nextRefreshTime)
		{
			_nextRefreshAt = nextRefreshTime;
			RefreshLastUpdate();
		}

		public IObservable<Result<LiveEventsDto>> DebugResetLiveEvent(string liveEventId)
		{
			DebugResetLiveEventCommand request = new DebugResetLiveEventCommand()
			{
				LiveEventId = liveEventId,
			};
			// The debug command's own result is discarded. The caller receives the follow-up
			// GetLiveEvents result, which also updates the cache and broadcasts.
			return SendRequest<DebugResetLiveEventCommand>(CatapultServicesManager.CreateDefaultRequestSender(), RequestSenderConfig.Defaults.Config, request.ToMessage())
				.ContinueWith(_ => GetLiveEvents());
		}

		public IObservable<Result<LiveEventsDto>> DebugCompleteLiveEvent(string liveEventId)
		{
			DebugCompleteLiveEventCommand command = new DebugCompleteLiveEventCommand()
			{
				LiveEventId = liveEventId,
			};
			return SendRequest<DebugCompleteLiveEventCommand>(CatapultServicesManager.CreateDefaultRequestSender(), RequestSenderConfig.Defaults.Config, command.ToMessage())
				.ContinueWith(_ => GetLiveEvents());
		}
		
		public IObservable<Result<LiveEventsDto>> DebugClearGoal(string goalId)
		{
			DebugResetLiveEventChallengeCommand request = new DebugResetLiveEventChallengeCommand()
			{
				GoalId = goalId,
			};
			return SendRequest<DebugResetLiveEventChallengeCommand>(CatapultServicesManager.CreateDefaultRequestSender(), RequestSenderConfig.Defaults.Config, request.ToMessage())
				.ContinueWith(_ => GetLiveEvents());
		}

		public IObservable<Result<LiveEventsDto>> DebugCompleteGoal(string goalId)
		{
			DebugCompleteLiveEventChallengeCommand request = new DebugCompleteLiveEventChallengeCommand()
			{
				GoalId = goalId,
			};
			return SendRequest<DebugCompleteLiveEventChallengeCommand>(CatapultServicesManager.CreateDefaultRequestSender(), RequestSenderConfig.Defaults.Config, request.ToMessage())
				.ContinueWith(_ => GetLiveEvents());
		}

		public IObservable<Result<LiveEventsDto>> DebugUpdateGoalProgress(string goalId, int progress)
		{
			DebugProgressLiveEventChallengeCommand request = new DebugProgressLiveEventChallengeCommand()
			{
				GoalId = goalId,
				Progress = progress,
			};
			return SendRequest<DebugProgressLiveEventChallengeCommand>(CatapultServicesManager.CreateDefaultRequestSender(), RequestSenderConfig.Defaults.Config, request.ToMessage())
				.ContinueWith(_ => GetLiveEvents());
		}
	}
}
