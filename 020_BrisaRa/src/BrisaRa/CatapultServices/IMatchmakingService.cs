/*
 * Declares the matchmaking calls made over a remote connection. They get a game entry token for an
 * ip and port, get a player matchmaking auth token for given shows, region and pool, read a
 * match's status by id, and report matchmaking timing and results. Each call returns an
 * observable, and all but the report carry a typed Result.
 */
using System;
using System.Collections.Generic;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using FallGuys.Gateway.Protocol.Client.Matchmaking;
using FallGuys.Gateway.Protocol.Client.Matchmaking.Fn;
using FallGuys.Match.Protocol.Client.MatchStatus;
using FG.Common;

namespace BrisaRa.CatapultServices
{
   public interface IMatchmakingService : IConnectionRemoteService
   {
      IObservable<Result<MatchFoundResponse>> CreateGameEntryToken(
         string ip,
         int port);
      IObservable<Result<PlayerMatchmakingTokenDto>> GetPlayerMatchmakingAuthToken(
         bool crossplayEnabled,
         string regionId,
         List<string> showIds,
         string poolId,
         string matchmakingEnvironmentProfile,
         List<string> otherPartyMemberIds);
      IObservable<Result<MatchStatusDto>> GetMatchStatus(string matchId);
      /// <summary>
      /// The session time, session result and event tracker are optional and default to null.
      /// </summary>
      IObservable<Result> ReportMatchmakingExperience(
         string metaDataToken,
         TimeSpan timeToMatch,
         MatchmakingResult matchmakingResult,
         TimeSpan? timeToSession = null,
         SessionStartResult? sessionStartResult = null,
         FG.Common.AnalyticsEventTimeTracker.IAnalyticsEventTimeTrackerData eventTracker = null);
   }
}
