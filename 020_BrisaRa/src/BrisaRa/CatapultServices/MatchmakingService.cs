/*
 * Sends matchmaking requests to the backend: a game entry token for a server address, a player
 * matchmaking token, the status of a match, and a report on how a matchmaking attempt went. Each
 * public method builds a protocol command or query, turns it into a message and passes it to the
 * base class SendRequest with a newly built error-handling request sender, returning the
 * observable result. Only the match status request uses the 60-second send timeout config built in
 * the constructor; the others use the default config. A report can also carry step events
 * converted from an analytics time tracker.
 */
using System;
using System.Collections.Generic;
using Catapult.Network;
using Catapult.Network.RemoteServices;
using Catapult.Network.Requests;
using Catapult.Network.Requests.ErrorHandling;
using Catapult.Protocol;
using FallGuys.Gateway.Protocol.Client.Matchmaking;
using FallGuys.Gateway.Protocol.Client.Matchmaking.Fn;
using FallGuys.Match.Protocol.Client.MatchStatus;
using FG.Common.AnalyticsEventTimeTracker;

namespace BrisaRa.CatapultServices
{
    public class MatchmakingService : BaseConnectionRemoteService, IMatchmakingService
    {
        /// <summary>
        /// Default sender config with only the send timeout replaced; it is built once in the
        /// constructor and only GetMatchStatus uses it.
        /// </summary>
        private RequestSenderConfig _requestSenderCongfigWithTimeoutOverride;
        
        public MatchmakingService()
        {
            var overrides = new RequestConfigOverrides
            {
                SendTimeoutOverride = TimeSpan.FromSeconds(60)
            };

            _requestSenderCongfigWithTimeoutOverride = RequestSenderConfig.Defaults.CreateDefaultRequestSenderConfigWithOverrides(overrides);
        }

        public IObservable<Result<MatchFoundResponse>> CreateGameEntryToken(string ip, int port)
        {
            var command = new CreateGameEntryTokenCommand {ServerIp = ip, ServerPort = port};
            var message = command.ToMessage();

            return SendRequest<CreateGameEntryTokenCommand, MatchFoundResponse>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, message);
        }
        
        /// <summary>
        /// Builds a new sender on every request, wrapping the default error-handling policy from
        /// CatapultServicesManager.
        /// </summary>
        private IRequestSender CreateRequestSender()
        {
            var errorHandlingPolicy = CatapultServicesManager.CreateDefaultErrorHandlingPolicy();
            return new RequestSenderWithErrorHandling(errorHandlingPolicy);
        }

        public IObservable<Result<PlayerMatchmakingTokenDto>> GetPlayerMatchmakingAuthToken(bool crossplayEnabled, string regionId, List<string> showIds, string poolId,
                                                                                            string matchmakingEnvironmentProfile, List<string> otherPartyMemberIds)
        {
            // PoolId becomes null when it is empty or whitespace-only, but ProfileId becomes null
            // only for an exact empty string, so a whitespace-only profile is sent as given.
            var command = new GetPlayerMatchmakingTokenQuery
            {
                CrossplayEnabled = crossplayEnabled,
                RegionId = regionId,
                ShowIds = showIds,
                PoolId = string.IsNullOrWhiteSpace(poolId) ? null : poolId,
                ProfileId = matchmakingEnvironmentProfile == string.Empty ? null : matchmakingEnvironmentProfile,
                OtherPartyMemberIds = otherPartyMemberIds
            };
            var message = command.ToMessage();

            return SendRequest<GetPlayerMatchmakingTokenQuery, PlayerMatchmakingTokenDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, message);
        }

        public IObservable<Result<MatchStatusDto>> GetMatchStatus(string matchId)
        {
            var query = new GetMatchStatusQuery {MatchId = matchId};
            var message = query.ToMessage();

            // Uses the 60-second timeout config instead of the default one.
            return SendRequest<GetMatchStatusQuery, MatchStatusDto>(CreateRequestSender(), _requestSenderCongfigWithTimeoutOverride, message);
        }

        public IObservable<Result> ReportMatchmakingExperience(string metaDataToken, TimeSpan timeToMatch, MatchmakingResult matchmakingResult,
                                                               TimeSpan? timeToSession, SessionStartResult? sessionStartResult, IAnalyticsEventTimeTrackerData eventTracker)
        {
            // Events is null when no tracker is passed, so the report is sent without step data.
            var command = new ReportMatchmakingExperienceCommand
            {
                MetaDataToken = metaDataToken, TimeToMatch = timeToMatch, MatchmakingResult = matchmakingResult,
                TimeToSession = timeToSession, SessionStartResult = sessionStartResult,
                Events = eventTracker != null ? GenerateEventDtoList(eventTracker) : null
            };

            return SendRequest(CreateRequestSender(), RequestSenderConfig.Defaults.Config, command.ToMessage());
        }

        /// <summary>
        /// Turns each non-null tracker step into an EventDto named by its StepID and stamped with
        /// its Time; null steps are skipped, so the list can be shorter than Steps.
        /// </summary>
        private List<EventDto> GenerateEventDtoList(IAnalyticsEventTimeTrackerData tracker)
        {
            var eventDtoList = new List<EventDto>();
            for (int i = 0; i < tracker.Steps.Count; i++)
            {
                var stepTrackerData = tracker.Steps[i];
                if (stepTrackerData != null)
                {
                    string status = string.Empty;

                    // Non-final steps are always reported as completed, and only a final step
                    // takes its status from the flow's FinalState; a flow that ended Cancelled
                    // reports its final step as cancelled and every earlier step as completed.
                    if (!stepTrackerData.IsFinal)
                    {
                        status = "completed";
                    }
                    else
                    {
                        // A FlowFinalState other than these three leaves status at its initial
                        // value.
                        switch (tracker.FlowFinalState)
                        {
                            case FinalState.Success:
                                status = "completed";
                                break;
                            case FinalState.Cancelled:
                                status = "cancelled";
                                break;
                            case FinalState.Error:
                                status = "failed";
                                break;
                        }
                    }

                    var eventDto = new EventDto
                    {
                        Name = stepTrackerData.StepID,
                        Timestamp = stepTrackerData.Time,
                        Status = status
                    };

                    eventDtoList.Add(eventDto);
                }
            }

            return eventDtoList;
        }
    }
}
