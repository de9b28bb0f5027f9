// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Catapult.Modules.Items.Protocol.Dtos
{
    [ProtoContract]
    public class ItemChangedDto
    {
        [ProtoMember(1)]
        public global::Catapult.Modules.Items.Protocol.Dtos.ItemDto Item { get; set; }

        [ProtoMember(2)]
        public int DesiredQty { get; set; }

        [ProtoMember(3)]
        public int GivenQty { get; set; }

        [ProtoMember(4)]
        public int QtyAfterChange { get; set; }
    }
}
