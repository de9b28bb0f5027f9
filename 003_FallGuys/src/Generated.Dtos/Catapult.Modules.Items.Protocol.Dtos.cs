// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Catapult.Modules.Items.Protocol.Dtos
{
    [ProtoContract]
    public class ItemChangedDto
    {
        public global::Catapult.Modules.Items.Protocol.Dtos.ItemDto Item { get; set; }
    }
}
