/*
 * Event classes for matchmaking and session progress, plus one that carries a matchmaking metadata
 * string. The parameterless constructors leave status as Unknown and metadata as an empty string.
 */
using FallGuys.Scheduling.Resolution;
using MIVAREX.Utility;

namespace FG.Common
{
    /// <summary>
    /// Has no fields; the type itself is the whole message.
    /// </summary>
    public class EnterMatchmakingStateEvent : Events.IEvent
    {
    }

    public class MatchmakingStatusUpdateEvent : Events.IEvent
    {
        public enum Status
        {
            Unknown,
            Cancel,
            Timeout,
            Error,
            Success
        }

        /// <summary>
        /// Stays Unknown unless the status constructor is used or the field is assigned.
        /// </summary>
        public Status MatchmakingStatus = Status.Unknown;

        public MatchmakingStatusUpdateEvent()
        { }

        public MatchmakingStatusUpdateEvent(Status newStatus)
        {
            MatchmakingStatus = newStatus;
        }
    }

    public class MatchmakingMetadataReceived : Events.IEvent
    {
        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        public string MatchmakingMetadata = string.Empty;

        public MatchmakingMetadataReceived()
        { }

        public MatchmakingMetadataReceived(string metadata)
        {
            MatchmakingMetadata = metadata;
        }
    }

    public class SessionStatusUpdateEvent : Events.IEvent
    {
        public enum Status
        {
            Unknown,
            Cancel,
            Error,
            Success,
            /// <summary>
            /// StopMatchmaking and DisableCancel are separate values, declared on one line after
            /// Success.
            /// </summary>
            StopMatchmaking, DisableCancel
        }

        public Status SessionStatus = Status.Unknown;

        public SessionStatusUpdateEvent()
        { }

        public SessionStatusUpdateEvent(Status newStatus)
        {
            SessionStatus = newStatus;
        }
    }
}
