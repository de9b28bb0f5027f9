// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Catapult.Protocol.Internal
{
    [ProtoContract]
    public partial class ErrorMessage : global::Catapult.Protocol.Message, global::Catapult.Protocol.IResult
    {
        [ProtoMember(1)]
        public global::Catapult.Protocol.Internal.ErrorDescription Error { get; set; }
    }

    [ProtoContract]
    public class Heartbeat : Message
    {
    }
}
