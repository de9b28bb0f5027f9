/*
 * Remote service contract for live events. Get and TryRefresh return LiveEventsDto results, and
 * the claim calls return LiveEventClaimResultDto. SetNextRefreshTime accepts a nullable time. The
 * Debug calls act on events or goals by id and return the updated LiveEventsDto.
 */
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.LiveEvents;
using System;

namespace BrisaRa.CatapultServices
{
    public interface ILiveEventsService : IRemoteRefreshService, IConnectionRemoteService
    {
        LiveEventsDto LatestLiveEventsDto
        {
            get;
        }

        IObservable<Message> Load();

        IObservable<Result<LiveEventsDto>> GetLiveEvents();

        IObservable<Result<LiveEventsDto>> TryRefreshLiveEvents();

        IObservable<Result<LiveEventClaimResultDto>> ClaimAllLiveEventRewards(string liveEventId);

        /// <summary>
        /// A milestone is identified by the event id together with its xpRequired value.
        /// </summary>
        IObservable<Result<LiveEventClaimResultDto>> ClaimLiveEventMilestoneReward(string liveEventId, int xpRequired);

        /// <summary>
        /// Null is a valid argument here because the parameter is DateTime?.
        /// </summary>
        void SetNextRefreshTime(DateTime? nextRefreshTime);

        IObservable<Result<LiveEventsDto>> DebugResetLiveEvent(string liveEventId);

        IObservable<Result<LiveEventsDto>> DebugCompleteLiveEvent(string liveEventId);

        IObservable<Result<LiveEventsDto>> DebugClearGoal(string goalId);

        IObservable<Result<LiveEventsDto>> DebugCompleteGoal(string goalId);

        IObservable<Result<LiveEventsDto>> DebugUpdateGoalProgress(string goalId, int progress);
    }
}
