/*
 * Remote service contract for player challenges, with both refresh and connection capabilities.
 * LatestChallengeGroupsDto gives a ChallengeGroupsDto without making a call. The Get and
 * TryRefresh methods return observables of results. The slot-based calls marked Obsolete still
 * return ChallengesDto, while their id-based counterparts return ChallengeGroupsDto.
 */
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Challenges;
using System;
using System.Collections.Generic;

namespace BrisaRa.CatapultServices
{
    public interface IChallengesService : IRemoteRefreshService, IConnectionRemoteService
    {
        ChallengeGroupsDto LatestChallengeGroupsDto
        {
            get;
        }

        IObservable<Message> Load();

        [Obsolete("Deprecated method. Use GetPlayerChallengeLists instead")]
        IObservable<Result<ChallengesDto>> GetChallenges();

        [Obsolete("Deprecated method. Use TryRefreshChallengeGroups instead")]
        IObservable<Result<ChallengesDto>> TryRefreshChallenges();

        IObservable<Result<ChallengeGroupsDto>> GetPlayerChallengeGroups();

        IObservable<Result<ChallengeGroupsDto>> TryRefreshChallengeGroups();

        /// <summary>
        /// Takes a challenge group id and returns a bare Result with no payload.
        /// </summary>
        IObservable<Result> MarkChallengesAsSeen(string challengeGroupId);

        [Obsolete("Deprecated method. Use RefreshChallengeType")]
        IObservable<Result<ChallengesDto>> RefreshAllChallenges();

        [Obsolete("Deprecated method. Use CompleteChallengeById")]
        IObservable<Result<ChallengesDto>> CompleteChallenge(int slot);

        [Obsolete("Deprecated method. Use ResetChallengeProgressById instead")]
        IObservable<Result<ChallengesDto>> ResetChallengeProgress(int slot);

        /// <summary>
        /// Takes a list of challenge list ids and returns the groups that result.
        /// </summary>
        IObservable<Result<ChallengeGroupsDto>> RefreshChallengeGroup(List<string> challengeListIds);

        /// <summary>
        /// These id-based calls replace the obsolete int-slot versions, and each returns the
        /// updated ChallengeGroupsDto.
        /// </summary>
        IObservable<Result<ChallengeGroupsDto>> CompleteChallengeById(string challengeId);

        IObservable<Result<ChallengeGroupsDto>> ResetChallengeProgressById(string challengeId);

        /// <summary>
        /// Sets progress on one challenge to the given int value.
        /// </summary>
        IObservable<Result<ChallengeGroupsDto>> ChallengeProgressById(string challengeId, int progress);
    }
}
