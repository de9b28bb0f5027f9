// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Catapult.Protocol
{
    [ProtoContract]
    public class ContentTargeting
    {
        [ProtoMember(1)]
        public string ContentVersion { get; set; }

        [ProtoMember(2)]
        public string ClientVersion { get; set; }

        [ProtoMember(3)]
        public string Platform { get; set; }

        [ProtoMember(4)]
        public string ContentETag { get; set; }

        [ProtoMember(5)]
        public string[] UserSegments { get; set; }

        [ProtoMember(6)]
        public string ContentBranch { get; set; }
    }

    [ProtoContract]
    public partial class DateTimeOffsetSurrogate
    {
        [ProtoMember(1)]
        public string DateTimeOffsetString { get; set; }
    }

    [ProtoContract]
    public class KeepAliveMessage : Message
    {
    }

    /// <summary>Several messages sent as one; each travels through the Message root.</summary>
    [ProtoContract]
    public class MessageBatch
    {
        private List<Message> _messages;
        [ProtoMember(1)]
        public List<Message> Messages { get => _messages ?? (_messages = new List<Message>()); set => _messages = value; }
    }
}
