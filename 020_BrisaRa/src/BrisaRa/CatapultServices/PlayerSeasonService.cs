/*
 * Keeps cached copies of the player's season, season progress and season passes in step with the
 * server. Each fetch sends a query through the default request sender, stores the body on success
 * and broadcasts an update event whether or not it succeeded. A RefreshTimer asks
 * GetDateForNextUpdate how long to wait, then re-fetches the player season if CMS is loaded and
 * the gateway is connected. Each successful season fetch stamps LastUpdate with server time, which
 * restarts the timer and feeds the minimum-interval check. Load sets the time service that
 * UpdateCache and the wait calculation read, so it needs to run before either of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Catapult.Network;
using Catapult.Network.Exceptions;
using Catapult.Network.Gateway;
using Catapult.Network.RemoteServices;
using Catapult.Network.Requests;
using Catapult.Network.Time;
using Catapult.Protocol;
using Events;
using FG.Common.CMS;
using FallGuys.Player.Protocol.Client.Episodes;
using FallGuys.Player.Protocol.Client.Rewards;
using FallGuys.Player.Protocol.Client.Seasons;
using FallGuys.Player.Protocol.Client.SeasonPasses;
using BrisaRa.CatapultServices.Utils;
using FGDebug;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace BrisaRa.CatapultServices
{
	public class PlayerSeasonService : BaseConnectionRemoteService, IPlayerSeasonService
	{
		/// <summary>
		/// Wait used when neither the current season's end nor an upcoming season's start can be
		/// found in CMS data.
		/// </summary>
		private static readonly TimeSpan RefreshDelayFallback = TimeSpan.FromDays(1.0);
		/// <summary>
		/// Floor on the gap between the next refresh target and the last response. It is also the
		/// wait returned while CMS season data isn't loaded.
		/// </summary>
		private static TimeSpan MinTimeBetweenRequests = TimeSpan.FromSeconds(15.0);

		/// <summary>
		/// Upper bound, in seconds, of the random extra delay added to each refresh wait.
		/// </summary>
		private const float SeasonJitterTime = 15;

		public PlayerSeasonDto PlayerSeason { get; private set; }
		public SeasonProgressDto SeasonProgress { get; private set; }
		public SeasonPassesDto PlayerSeasonPasses { get; private set; }

		/// <summary>
		/// Picked once per instance in the constructor, in the range 0 to 15 seconds, so every wait
		/// this instance computes is shifted by the same amount.
		/// </summary>
		private float _refreshJitterTime;
		private ITimeRemoteService _timeService;
		
		/// <summary>
		/// Server time of the last successful season fetch; stays null until the first success.
		/// </summary>
		private DateTime? _lastUpdate;
		[CanBeNull]
		private EventSystem.Handle? _cmsParsedEventHandle;

		/// <summary>
		/// Proxies the timer's CanRefresh flag and logs every assignment.
		/// </summary>
		public bool ShouldUpdate
		{
			get => RefreshTimer.CanRefresh;
			set
			{
				RefreshTimer.CanRefresh = value;
				UnityEngine.Debug.Log($"[PlayerSeasonService].ShouldUpdate: {value}");
			}
		}

		/// <summary>
		/// Assigning a new update time restarts the timer, so the next wait is recomputed from the
		/// fresh LastUpdate.
		/// </summary>
		public DateTime? LastUpdate
		{
			get => _lastUpdate;
			set
			{
				_lastUpdate = value;
				RefreshTimer?.Restart();
			}
		}

		public RefreshTimer RefreshTimer { get; private set; }

		public PlayerSeasonService()
		{
			_refreshJitterTime = UnityEngine.Random.Range(0, SeasonJitterTime);
			RefreshTimer = new RefreshTimer("PlayerSeasonService",
				GetWaitTimeToRefreshSeason,
				OnRefreshSeason,
				OnRefreshSeasonError);

			RefreshTimer.SetVerbose(true);
			ShouldUpdate = true;

			// The handle is kept so the finalizer can deregister this handler. A CMS re-parse can
			// change season end times and pass settings, so the wait is recomputed and the
			// disabled-pass check runs again.
			_cmsParsedEventHandle = Broadcaster.Instance.Register((CMSDataParsedEvent _) =>
			{
				RefreshTimer?.Restart();
				HandleDisabledSeasonPassCheck();
			});
		}

		~PlayerSeasonService()
		{
			Broadcaster.Instance.Deregister(_cmsParsedEventHandle);
		}

		public IObservable<Message> Load()
		{
			if (_timeService == null)
			{
				_timeService = CatapultServices.Instance.TimeService;
			}

			// The season query is chained after the season-pass query, and both caches fill
			// through their Do hooks as the combined observable is subscribed.
			return GetPlayerSeasonPasses().ContinueWith(GetPlayerSeason());
		}

		public IObservable<Result<PlayerSeasonDto>> GetPlayerSeason()
		{
			Message<GetPlayerSeasonQuery>
				request = new GetPlayerSeasonQuery
				{
					
				}.ToMessage();

			// Do runs UpdateCache on each result as it passes through, so the cache only changes
			// once a caller subscribes.
			return SendRequest<GetPlayerSeasonQuery, PlayerSeasonDto>(CatapultServicesManager.CreateDefaultRequestSender(),
					RequestSenderConfig.Defaults.Config, request)
				.Do(UpdateCache);
		}

		private void UpdateCache(Result<PlayerSeasonDto> result)
		{
			// On failure the previous PlayerSeason is kept and LastUpdate is left unchanged.
			if (result.IsSuccess)
			{
				PlayerSeason = result.Body;
				// LastUpdate is what GetDateForNextUpdate compares against when applying the
				// minimum time between requests.
				LastUpdate = _timeService.GetCurrentServerTime();
				
				// Reset the timer back to its original state after data has finished loading. We want a small window of time 
				// (immediately after receiving data) that UI can be refreshed without another request coming in.
				RefreshTimer.Restart();
			}
			
			// Broadcast on failure too, carrying the last cached value, which is null before the
			// first success.
			Broadcaster.Instance.Broadcast(new PlayerSeasonUpdateEvent(PlayerSeason));
		}

		public IObservable<Result<SeasonProgressDto>> GetSeasonProgress(string seasonId)
		{
			Message<GetSeasonProgressQuery> request = new GetSeasonProgressQuery
			{
				SeasonId = seasonId,
			}.ToMessage();

			return SendRequest<GetSeasonProgressQuery, SeasonProgressDto>(CatapultServicesManager.CreateDefaultRequestSender(),
					RequestSenderConfig.Defaults.Config, request)
				.Do(UpdateSeasonProgressCache);
		}

		private void UpdateSeasonProgressCache(Result<SeasonProgressDto> result)
		{
			if (result.IsSuccess)
			{
				SeasonProgress = result.Body;
			}

			// Fires on failure as well, with the previously cached progress or null.
			Broadcaster.Instance.Broadcast(new PlayerSeasonProgressUpdateEvent(SeasonProgress));
		}

		public IObservable<Result<SeasonPassesDto>> GetPlayerSeasonPasses()
		{
			Message<GetSeasonPassesQuery>
				request = new GetSeasonPassesQuery
				{
				}.ToMessage();

			return SendRequest<GetSeasonPassesQuery, SeasonPassesDto>(CatapultServicesManager.CreateDefaultRequestSender(), RequestSenderConfig.Defaults.Config, request)
				.Do(UpdatePlayerSeasonPassesCache);
		}

		private void UpdatePlayerSeasonPassesCache(Result<SeasonPassesDto> result)
		{
			if (result.IsSuccess)
			{
				PlayerSeasonPasses = result.Body;
			}
			
			// Fires on failure as well, with the previously cached passes or null.
			Broadcaster.Instance.Broadcast(new PlayerSeasonPassesUpdateEvent(PlayerSeasonPasses));
		}

		/// <summary>
		/// Grants passes only when the cached current season has a non-empty id, CMS marks its
		/// premium passes disabled, and the season lists at least one pass id.
		/// </summary>
		private void HandleDisabledSeasonPassCheck()
		{
			if (!string.IsNullOrEmpty(PlayerSeason?.CurrentSeason?.SeasonId) 
			    && CMSUtils.TryGetSeasonCMSData(PlayerSeason.CurrentSeason.SeasonId, out var seasonData)
			    && seasonData.PremiumPassesDisabled
			    && PlayerSeason.CurrentSeason.SeasonPassIds != null
			    && PlayerSeason.CurrentSeason.SeasonPassIds.Count > 0)
			{
				// Failures are only logged; the success callback still checks IsSuccess itself.
				GrantDisabledSeasonPasses().SubscribeAndLogAnyErrors(OnGrantDisabledSeasonPassesSucceeded, $"[PlayerSeasonService] Failed to grant disabled season passes");
			}
		}

		public IObservable<Result> GrantDisabledSeasonPasses()
		{
			GrantDisabledSeasonPassesCommand command = new GrantDisabledSeasonPassesCommand {};
			return SendRequest<GrantDisabledSeasonPassesCommand>(CatapultServicesManager.CreateDefaultRequestSender(),
				RequestSenderConfig.Defaults.Config, command.ToMessage());
		}

		/// <summary>
		/// After a successful grant, season passes are re-fetched, then unclaimed rewards are
		/// claimed, then the season is re-fetched so both caches reflect the grant.
		/// </summary>
		private void OnGrantDisabledSeasonPassesSucceeded(Result result)
		{
			if (!result.IsSuccess)
			{
				return;
			}
			
			GetPlayerSeasonPasses()
				.ContinueWith(CatapultServices.Instance.RewardService.ClaimAllUnclaimedRewards(false))
				.ContinueWith(GetPlayerSeason())
				.SubscribeAndLogAnyErrors("[PlayerSeasonService] Failed to claim unclaimed rewards or refresh data");
		}

		/// <summary>
		/// Applies a completed episode to the cached season locally, without a server request. It
		/// updates accrued fame, marks each tier with unclaimed rewards as unlocked and
		/// acknowledged, moves those rewards from locked to unlocked, and then broadcasts.
		/// </summary>
		public void AddProgress(CompletedEpisodeDto completedEpisode)
		{
			if (completedEpisode?.SeasonProgress == null)
			{
				return;
			}
			
			// Returns early when the episode's season isn't in the cache, for example before the
			// first successful season fetch.
			SeasonHistoryDto seasonHistory = GetSeasonById(completedEpisode.SeasonProgress.SeasonId);

			if (seasonHistory == null)
			{
				return;
			}

			// New fame is derived from the fame the cache held before the episode.
			seasonHistory.AccruedFame = completedEpisode.GetFameAfterEpisode(seasonHistory.AccruedFame);
			if (completedEpisode.SeasonProgress.UnclaimedFameTierRewards != null)
			{
				foreach (var fameTierIndex in completedEpisode.SeasonProgress.UnclaimedFameTierRewards.Keys)
				{
					var unclaimedRewards = completedEpisode.SeasonProgress.UnclaimedFameTierRewards[fameTierIndex];
					// The dictionary key is used directly to look up the tier in FameTiers, so it
					// must match an existing tier there.
					var fameTier = seasonHistory.FameTiers[fameTierIndex];
					fameTier.IsUnlocked = true;
					fameTier.IsAcknowledged = true;
					
					foreach (var unclaimedReward in unclaimedRewards)
					{
						if (fameTier.UnlockedRewards == null)
						{
							fameTier.UnlockedRewards = new  List<UnlockedRewardDto>();
						}

						var unlockedReward = new UnlockedRewardDto
						{
							RewardId = unclaimedReward.RewardId,
							SeasonPassContentId = unclaimedReward.SeasonPassContentId,
							RewardContentId = unclaimedReward.RewardContentId,
						};
						
						fameTier.UnlockedRewards.Add(unlockedReward);

						// Remove locked rewards to display completed UI in season progress screen
						if (fameTier.LockedRewards != null)
						{
							// Do not convert to a foreach loop, when modifying elements from a list you need to iterate backwards
							for (int i = fameTier.LockedRewards.Count - 1; i >= 0; --i)
							{
								var lockedReward = fameTier.LockedRewards[i];
								// Every locked entry with the same content id is removed. For
								// example, locked [A, B, A] with A unlocked leaves [B].
								if (lockedReward.RewardContentId == unlockedReward.RewardContentId)
								{
									fameTier.LockedRewards.Remove(lockedReward);
								}
							}

							if (fameTier.LockedRewards.Count == 0)
							{
								// An emptied list is replaced by null rather than kept empty.
								fameTier.LockedRewards = null;
							}
						}
						else
						{
							UnityEngine.Debug.LogError(
								$"[PlayerSeasonService] AddProgress - SeasonFameTierDto LockedRewards are unexpectedly null " +
								$"for tier index {fameTier.Index}. Make sure this progress isn't added twice.");
						}
					}
				}
			}
			
			// The whole PlayerSeason is broadcast even when the edited history is a previous
			// season.
			Broadcaster.Instance.Broadcast(new PlayerSeasonUpdateEvent(PlayerSeason));
		}

		/// <summary>
		/// Checks the current season first, then scans previous seasons in order, skipping null
		/// entries. Returns null for an empty id, when no season is cached, or when nothing
		/// matches.
		/// </summary>
		[CanBeNull]
		public SeasonHistoryDto GetSeasonById(string seasonId)
		{
			if (string.IsNullOrEmpty(seasonId) || PlayerSeason == null)
			{
				return null;
			}

			if (PlayerSeason?.CurrentSeason != null && PlayerSeason.CurrentSeason.SeasonId == seasonId)
			{
				return PlayerSeason.CurrentSeason;
			}

			if (PlayerSeason.PreviousSeasons == null || PlayerSeason.PreviousSeasons.Count == 0)
			{
				return null;
			}

			for (int i = 0; i < PlayerSeason.PreviousSeasons.Count; ++i)
			{
				var prevSeasonHistory = PlayerSeason.PreviousSeasons[i];
				if (prevSeasonHistory?.SeasonId == seasonId)
				{
					return prevSeasonHistory;
				}
			}

			return null;
		}

		/// <summary>
		/// Target time is the current season's end plus 1s; otherwise the next season's start plus
		/// 1s; otherwise now plus one day. The wait is target minus now, raised to 15s when the
		/// target is under 15s after LastUpdate, then the jitter is added. Example: season ends in
		/// 5s and the last update was 2s ago, so target minus LastUpdate is 7s, and the wait
		/// becomes 15s plus jitter.
		/// </summary>
		private TimeSpan GetDateForNextUpdate()
		{
			DateTime? nextRefreshTime = null;
			Season currentOrUpcomingSeason = null;

			var currentTime = _timeService.GetCurrentServerTime();
			
			if (CMSLoader.Instance == null || CMSLoader.Instance.CMSData?.Seasons == null)
			{
				// This early return skips the jitter, so the wait is exactly 15 seconds.
				return MinTimeBetweenRequests;
			}
			
			// Current season data (if available)
			string currentSeasonId = PlayerSeason?.CurrentSeason?.SeasonId;
			if (!String.IsNullOrEmpty(currentSeasonId) && CMSUtils.TryGetSeasonCMSData(currentSeasonId, out currentOrUpcomingSeason))
			{
				nextRefreshTime = currentOrUpcomingSeason.EndTime + TimeSpan.FromSeconds(1);
			}

			// PlayerSeason might be out of date (so current season might be missing), check the next upcoming season and use its start time
			if (!nextRefreshTime.HasValue && CMSUtils.TryGetSeasonStartingAfter(currentTime, out currentOrUpcomingSeason))
			{
				// Reached when PlayerSeason has no current season id or CMS has no entry for it.
				nextRefreshTime = currentOrUpcomingSeason.StartTime + TimeSpan.FromSeconds(1);
			}
		
			// Fall back in case cms data for this season isn't present yet
			var currentServerTime = _timeService.GetCurrentServerTime();
			if (!nextRefreshTime.HasValue)
			{
				nextRefreshTime = currentServerTime.Add(RefreshDelayFallback);
			}
		
			// Don't requery until there's been at least the minimum time between requests since the last response.
			var diffSinceLastUpdate = nextRefreshTime.Value - currentServerTime;
			// Compared against LastUpdate, not the current time, so a recent response pushes an
			// imminent season boundary back to the minimum wait.
			if (LastUpdate.HasValue && (nextRefreshTime.Value - LastUpdate.Value < MinTimeBetweenRequests))
			{
				UnityEngine.Debug.Log($"[PlayerSeasonService]: Overriding the time until next refresh, it was less than the minimum diff since we last got a response ({nextRefreshTime.Value - LastUpdate.Value})");
				diffSinceLastUpdate = MinTimeBetweenRequests;
			}
		
			// Jitter
			diffSinceLastUpdate += TimeSpan.FromSeconds(_refreshJitterTime);
			
			return diffSinceLastUpdate;
		}
		
		/// <summary>
		/// Passed to RefreshTimer as its wait-time provider; it logs each computed delay.
		/// </summary>
		private TimeSpan GetWaitTimeToRefreshSeason()
		{
			TimeSpan refreshSeasonDelay = GetDateForNextUpdate();
			UnityEngine.Debug.Log($"[PlayerSeasonService] Refresh season in: {refreshSeasonDelay}");
		
			return refreshSeasonDelay;
		}
		
		/// <summary>
		/// Coroutine the timer runs when the wait elapses. It ends quietly if CMS isn't loaded or
		/// the gateway isn't connected; otherwise it waits on GetPlayerSeason, whose Do hook
		/// updates the cache.
		/// </summary>
		private IEnumerator OnRefreshSeason()
		{
			// Don't attempt refreshing the season if CMS data isn't here yet
			if (CMSLoader.Instance == null || CMSLoader.Instance.State != CMSLoaderState.Loaded)
			{
				UnityEngine.Debug.Log($"[PlayerSeasonService] Refresh season skipped, CMS not ready...");
				yield break;
			}
			
			if (CatapultGatewayConnection.Instance.CurrentState != CatapultGatewayConnection.State.Connected)
			{
				UnityEngine.Debug.Log($"[PlayerSeasonService] Refresh season skipped, not connected");
				yield break;
			}
		
			var promise = GetPlayerSeason().ToYieldInstruction();
			yield return promise;
		
			if (promise.HasError)
			{
				// The same handler is also given to the timer as its error callback.
				OnRefreshSeasonError(promise.Error);
			}
		}
		
		private void OnRefreshSeasonError(Exception e)
		{
			// Closed-connection exceptions return without a warning or report.
			if (e is ConnectionIsClosedException)
			{
				return;
			}
			
			UnityEngine.Debug.LogWarning($"[PlayerSeasonService] Error refreshing seasons");
			global::FGReporting.SendReportForFailedRequest("RefreshSeason", e);
		}
	}
}
