// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Gateway.Protocol.Client.PlayerComplaints
{
    [ProtoContract]
    public class MakeComplaintCommand
    {
        [ProtoMember(1)]
        public string ComplaintType { get; set; }

        [ProtoMember(2)]
        public string ReportedId { get; set; }
    }
}
