// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Catapult.Services.Gateway.Protocol.Client
{
    /// <summary>
    /// The four fields go on the wire by their numbers 1 to 4, not by name, so renaming a property
    /// changes nothing in the encoding. Renumbering or retyping one stops the other side from
    /// reading it.
    /// </summary>
    [ProtoContract]
    public class AuthenticationRequest
    {
        [ProtoMember(1)]
        public string Token { get; set; }

        [ProtoMember(2)]
        public string ContentEtag { get; set; }

        [ProtoMember(3)]
        public string ProtocolVersion { get; set; }

        /// <summary>
        /// ContinueSession is a plain bool, so a request built without setting it carries false,
        /// the default, rather than an absent value.
        /// </summary>
        [ProtoMember(4)]
        public bool ContinueSession { get; set; }
    }

    [ProtoContract]
    public class AuthenticationResponse
    {
        [ProtoMember(1)]
        public string UserId { get; set; }
    }

    [ProtoContract]
    public class ContentUpdateNotification
    {
        [ProtoMember(1)]
        public string ContentUrl { get; set; }

        [ProtoMember(2)]
        public string ContentVersion { get; set; }

        [ProtoMember(3)]
        public bool ForceClientUpgrade { get; set; }

        [ProtoMember(4)]
        public string ContentEtag { get; set; }
    }

    [ProtoContract]
    public class LogAnalyticsEventCommand
    {
        [ProtoMember(1)]
        public string EventType { get; set; }

        [ProtoMember(2)]
        public string EventProperties { get; set; }

        [ProtoMember(3)]
        public string AppVersion { get; set; }

        [ProtoMember(4)]
        public string Platform { get; set; }

        [ProtoMember(5)]
        public int QueueDuration { get; set; }

        [ProtoMember(6)]
        public DateTime ClientTimeUtc { get; set; }

        /// <summary>
        /// ClientTimeUtc is a plain DateTime, but the local time goes through the
        /// DateTimeOffsetSurrogate type, so its wire form is whatever that type defines.
        /// </summary>
        [ProtoMember(7)]
        public global::Catapult.Protocol.DateTimeOffsetSurrogate ClientTimeLocal { get; set; }

        [ProtoMember(8)]
        public string EventId { get; set; }

        [ProtoMember(9)]
        public string EventSource { get; set; }

        [ProtoMember(10)]
        public string UserIdOverride { get; set; }

        [ProtoMember(11)]
        public string Pipeline { get; set; }
    }

    [ProtoContract]
    public class LogAnalyticsEventsCommand
    {
        private List<global::Catapult.Services.Gateway.Protocol.Client.LogAnalyticsEventCommand> _analyticsEventCommands;
        /// <summary>
        /// The getter creates an empty list on first read, and again after null is assigned, so it
        /// never returns null. Each entry is a whole LogAnalyticsEventCommand nested under field 1,
        /// which lets one message carry a batch of events.
        /// </summary>
        [ProtoMember(1)]
        public List<global::Catapult.Services.Gateway.Protocol.Client.LogAnalyticsEventCommand> AnalyticsEventCommands { get => _analyticsEventCommands ?? (_analyticsEventCommands = new List<global::Catapult.Services.Gateway.Protocol.Client.LogAnalyticsEventCommand>()); set => _analyticsEventCommands = value; }
    }

    [ProtoContract]
    public class SessionClosedMessage
    {
        [ProtoMember(1)]
        public global::Catapult.Services.Gateway.Protocol.Client.SessionClosedReason Reason { get; set; }
    }

    /// <summary>
    /// The members have no explicit values, so Unknown is 0 and LoggedInElsewhere is 1. A
    /// SessionClosedMessage whose Reason was never set holds Unknown, because 0 is the enum's
    /// default.
    /// </summary>
    public enum SessionClosedReason
    {
        Unknown,
        LoggedInElsewhere,
    }

    /// <summary>
    /// TimestampRequest has no fields, so an instance serializes to zero bytes.
    /// </summary>
    [ProtoContract]
    public class TimestampRequest
    {
    }

    [ProtoContract]
    public class TimestampResponse
    {
        [ProtoMember(1)]
        public DateTime Utc { get; set; }
    }
}
