/*
 * Immutable event payload carrying a completed episode, a debug flag and an optional continuation
 * callback. When they are omitted, the flag defaults to false and the callback to null.
 */
using System;
using FallGuys.Player.Protocol.Client.Episodes;

namespace BrisaRa
{
    public readonly struct RewardScreenPreparedEvent : Events.IEvent
    {
        public CompletedEpisodeDto CompletedEpisodeDto { get; }
        public bool IsDebug { get; }
        public Action OnContinue { get; }

        public RewardScreenPreparedEvent(CompletedEpisodeDto completedEpisodeDto, bool isDebug = false, Action onContinue = null)
        {
            CompletedEpisodeDto = completedEpisodeDto;
            IsDebug = isDebug;
            OnContinue = onContinue;
        }
    }
}
