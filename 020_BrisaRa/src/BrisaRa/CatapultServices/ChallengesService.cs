/*
 * Fetches and refreshes the player's challenge groups over the Catapult request layer, caches the
 * latest groups and broadcasts a ChallengesUpdatedEvent whenever a group response succeeds. Load
 * registers a periodic refresh with the RemoteRefreshService base and then requests the groups. It
 * hands the base a getter for _nextRefreshAt along with OnRefresh and OnRefreshError. Every method
 * that returns ChallengeGroupsDto passes its result through HandleChallengesResult, which
 * recomputes _nextRefreshAt as the earliest group refresh date, so normal fetches, scheduled
 * refreshes and debug commands all keep the same cache and schedule. The obsolete ChallengesDto
 * methods bypass this cache and the event entirely.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using FallGuys.Player.Protocol.Client.Challenges;

using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using Catapult.Network.Exceptions;


using Events;


using UniRx;

using UnityEngine;
using static ObservablesUtils;

namespace BrisaRa.CatapultServices
{
    public class ChallengesService : RemoteRefreshService, IChallengesService
    {
        /// <summary>
        /// Last successful group response, set even when it holds no groups; null until the first
        /// successful response with a body arrives.
        /// </summary>
        public ChallengeGroupsDto LatestChallengeGroupsDto { get; private set; }

        /// <summary>
        /// Earliest NextRefreshDate across the cached groups, read by the refresh service through
        /// the getter given in Load. It is null before any response and when a response has no
        /// groups, and after a closed-connection error it is server time plus the fallback delay.
        /// </summary>
        private DateTime? _nextRefreshAt = null;

        public IObservable<Message> Load()
        {
            // Registers the refresh callbacks under this class name; the lambda reads the field
            // each time it is called, so the base always sees the current _nextRefreshAt rather
            // than a value captured now.
            SetupRefreshService(nameof(ChallengesService), () => _nextRefreshAt, OnRefresh, OnRefreshError, 15f);

            // Returns the group request as the load result; because it goes through
            // HandleChallengesResult, a successful load also fills the cache and sets the first
            // refresh time.
            return GetPlayerChallengeGroups();
        }

        [Obsolete("Deprecated method. Use GetPlayerChallengeLists instead")]
        public IObservable<Result<ChallengesDto>> GetChallenges()
        {
            var message = new GetChallengesQuery().ToMessage();
            // Legacy query: the ChallengesDto result is returned as is, without touching
            // LatestChallengeGroupsDto, the refresh time or the event.
            return SendRequest<GetChallengesQuery, ChallengesDto>(CatapultServicesManager.CreateDefaultRequestSender(),
                                                                                            Catapult.Network.Requests.RequestSenderConfig.Defaults.Config,
                                                                                            message);
        }

        [Obsolete("Deprecated method. Use TryRefreshChallengeGroups instead")]
        public IObservable<Result<ChallengesDto>> TryRefreshChallenges()
        {
            var message = new TryRefreshChallengesCommand().ToMessage();
            // Like GetChallenges, this legacy refresh does not feed the group cache or the refresh
            // schedule.
            return SendRequest<TryRefreshChallengesCommand, ChallengesDto>(CatapultServicesManager.CreateDefaultRequestSender(),
                                                                                            Catapult.Network.Requests.RequestSenderConfig.Defaults.Config,
                                                                                            message);
        }

        public IObservable<Result<ChallengeGroupsDto>> GetPlayerChallengeGroups()
        {
            var message = new GetPlayerChallengeGroupsQuery().ToMessage();
            // Do runs HandleChallengesResult for each result delivered to a subscriber, leaving
            // the result itself unchanged for the caller.
            return SendRequest<GetPlayerChallengeGroupsQuery, ChallengeGroupsDto>(CatapultServicesManager.CreateDefaultRequestSender(),
                                                                                            Catapult.Network.Requests.RequestSenderConfig.Defaults.Config,
                                                                                            message)
                                                                                            .Do(HandleChallengesResult);
        }

        public IObservable<Result<ChallengeGroupsDto>> TryRefreshChallengeGroups()
        {
            var message = new TryRefreshChallengeGroupsCommand().ToMessage();
            // A successful refresh replaces the cache, recomputes the next refresh time and
            // broadcasts, which is why OnRefresh does not handle success itself.
            return SendRequest<TryRefreshChallengeGroupsCommand, ChallengeGroupsDto>(CatapultServicesManager.CreateDefaultRequestSender(),
                                                                                            Catapult.Network.Requests.RequestSenderConfig.Defaults.Config,
                                                                                            message)
                                                                                            .Do(HandleChallengesResult);
        }

        public IObservable<Result> MarkChallengesAsSeen(string challengeGroupId)
        {
            var message = new MarkChallengeGroupAsSeenCommand
            {
                ChallengeGroupId = challengeGroupId
            }.ToMessage();
            // Returns only a plain Result; the seen state is not applied to
            // LatestChallengeGroupsDto and no event is broadcast.
            return SendRequest<MarkChallengeGroupAsSeenCommand>(CatapultServicesManager.CreateDefaultRequestSender(),
                                                                Catapult.Network.Requests.RequestSenderConfig.Defaults.Config,
                                                                message);
        }

        private void HandleChallengesResult(Result<ChallengeGroupsDto> result)
        {
            // Failed results and successful ones with a null body are ignored, leaving the
            // previous cache and refresh time in place.
            if (!(result.IsSuccess && result.Body != null))
                return;
            UpdateRefreshTimeAndBroadcast(result.Body);
        }

        private void UpdateRefreshTimeAndBroadcast(ChallengeGroupsDto result)
        {
            // Reset first so the minimum below starts fresh; if the response has no groups,
            // _nextRefreshAt stays null.
            _nextRefreshAt = null;
            LatestChallengeGroupsDto = result;
            if (result != null && !result.ChallengeGroups.IsNullOrEmpty())
            {
                foreach (var group in result.ChallengeGroups)
                {
                    // Keeps the earliest date: for groups refreshing in 3 hours and then in 1
                    // hour, the first sets the value and the second replaces it, leaving 1 hour
                    // from now.
                    if (_nextRefreshAt == null || group.NextRefreshDate < _nextRefreshAt)
                    {
                        _nextRefreshAt = group.NextRefreshDate;
                    }
                }
            }
            // Runs before the broadcast, for every accepted response including one with no groups.
            RefreshLastUpdate();
            // The event carries the whole DTO, so listeners receive it even when it has no groups.
            Broadcaster.Instance.Broadcast(new ChallengesUpdatedEvent { ChallengeGroups = result });
        }

        /// <summary>
        /// Coroutine passed to the refresh service in Load; success is already handled inside
        /// TryRefreshChallengeGroups through Do, so this only routes errors.
        /// </summary>
        IEnumerator OnRefresh()
        {
            // With false, an error is not thrown inside the coroutine; it is stored on the
            // instruction and checked after the yield instead.
            var promise = TryRefreshChallengeGroups().ToYieldInstruction(false);
            yield return promise;
            if (promise.HasError) { OnRefreshError(promise.Error); }
        }


        void OnRefreshError(Exception e)
        {
            // A closed connection schedules the next attempt RefreshDelayFallback after the
            // current server time, and nothing is logged or reported.
            if (e is ConnectionIsClosedException)
            {
                _nextRefreshAt = GetCurrentServerTime().Add(RemoteRefreshService.RefreshDelayFallback);
                return;
            }

            // Any other error is logged and reported, but _nextRefreshAt is left as it was.
            Debug.LogWarning("[ChallengesService] Error refreshing seasons");
            FGReporting.SendReportForFailedRequest("RefreshChallenges", e);
        }

        [Obsolete("Deprecated method. Use RefreshChallengeType")]
        public IObservable<Result<ChallengesDto>> RefreshAllChallenges()
        {
            var message = new DebugRefreshAllChallengesCommand().ToMessage();

            // Sends the legacy debug command, then ContinueWith switches to a fresh GetChallenges
            // query, so the caller receives a ChallengesDto rather than the command's bare result.
            return SendRequest<DebugRefreshAllChallengesCommand>(CatapultServicesManager.CreateDefaultRequestSender(),
                                                                                             Catapult.Network.Requests.RequestSenderConfig.Defaults.Config,
                                                                                             message)
                    .ContinueWith(_ => GetChallenges());
        }

        [Obsolete("Deprecated method. Use CompleteChallengeById")]
        public IObservable<Result<ChallengesDto>> CompleteChallenge(int slot)
        {
            // Identifies the challenge by slot number rather than by id; like
            // RefreshAllChallenges, the returned data comes from a follow-up GetChallenges.
            Message<DebugCompleteChallengeCommand> message = new DebugCompleteChallengeCommand
            {
                Slot = slot
            }.ToMessage();

            return SendRequest<DebugCompleteChallengeCommand>(CatapultServicesManager.CreateDefaultRequestSender(),
                                                                                           Catapult.Network.Requests.RequestSenderConfig.Defaults.Config,
                                                                                           message)
                    .ContinueWith(_ => GetChallenges());
        }

        [Obsolete("Deprecated method. Use ResetChallengeProgressById instead")]
        public IObservable<Result<ChallengesDto>> ResetChallengeProgress(int slot)
        {
            // Same send-then-requery pattern as CompleteChallenge, with no effect on the group
            // cache.
            Message<DebugResetChallengeProgressCommand> message = new DebugResetChallengeProgressCommand
            {
                Slot = slot
            }.ToMessage();

            return SendRequest<DebugResetChallengeProgressCommand>(CatapultServicesManager.CreateDefaultRequestSender(),
                                                                                                Catapult.Network.Requests.RequestSenderConfig.Defaults.Config,
                                                                                                message)
                    .ContinueWith(_ => GetChallenges());
        }

        public IObservable<Result<ChallengeGroupsDto>> RefreshChallengeGroup(List<string> challengeListIds)
        {
            // The ids are passed through unchanged as ChallengeGroupIds; the returned groups go
            // through HandleChallengesResult like a normal fetch.
            DebugRefreshChallengeGroupsCommand cmd = new DebugRefreshChallengeGroupsCommand
            {
                ChallengeGroupIds = challengeListIds
            };
            var message = cmd.ToMessage();
            return SendRequest<DebugRefreshChallengeGroupsCommand, ChallengeGroupsDto>(CatapultServicesManager.CreateDefaultRequestSender(),
                                                                                               Catapult.Network.Requests.RequestSenderConfig.Defaults.Config,
                                                                                               message)
                                                                                               .Do(HandleChallengesResult);
        }

        public IObservable<Result<ChallengeGroupsDto>> CompleteChallengeById(string challengeId)
        {
            var message = new DebugCompleteChallengeByIdCommand
            {
                ChallengeId = challengeId
            }.ToMessage();

            // Debug commands keyed by challenge id return the full group set, so each one
            // refreshes the cache, refresh time and event like a normal fetch.
            return SendRequest<DebugCompleteChallengeByIdCommand, ChallengeGroupsDto>(CatapultServicesManager.CreateDefaultRequestSender(),
                                                                                           Catapult.Network.Requests.RequestSenderConfig.Defaults.Config,
                                                                                           message)
                                                                                           .Do(HandleChallengesResult);
        }

        public IObservable<Result<ChallengeGroupsDto>> ResetChallengeProgressById(string challengeId)
        {
            var message = new DebugResetChallengeProgressByIdCommand
            {
                ChallengeId = challengeId
            }.ToMessage();

            return SendRequest<DebugResetChallengeProgressByIdCommand, ChallengeGroupsDto>(CatapultServicesManager.CreateDefaultRequestSender(),
                                                                                                Catapult.Network.Requests.RequestSenderConfig.Defaults.Config,
                                                                                                message)
                                                                                                .Do(HandleChallengesResult);
        }

        public IObservable<Result<ChallengeGroupsDto>> ChallengeProgressById(string challengeId, int progress)
        {
            // Value carries the progress exactly as given; the response updates the cache through
            // HandleChallengesResult.
            var message = new DebugChallengeProgressByIdCommand
            {
                ChallengeId = challengeId,
                Value = progress
            }.ToMessage();

            return SendRequest<DebugChallengeProgressByIdCommand, ChallengeGroupsDto>(CatapultServicesManager.CreateDefaultRequestSender(),
                                                                                                Catapult.Network.Requests.RequestSenderConfig.Defaults.Config,
                                                                                                message)
                                                                                                .Do(HandleChallengesResult);
        }
    }
}
