// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos
{
    [ProtoContract]
    public class IapPurchaseDto : global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto
    {
        [ProtoMember(1)]
        public string IapId { get; set; }
    }

    [ProtoContract]
    public class ItemPurchaseDto : global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto
    {
        [ProtoMember(1)]
        public global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto Item { get; set; }
    }

    [ProtoContract]
    public class NoPaymentDto : global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto
    {
    }

    [ProtoContract]
    public class PurchaseDto
    {
        [ProtoMember(1)]
        public int? PurchaseQuantity { get; set; }
    }
}
