// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Store.Protocol.Client.Commands.Retrieve
{
    /// <summary>
    /// Both filters are free-form strings. This type applies no format or casing check to the ISO
    /// codes.
    /// </summary>
    [ProtoContract]
    public class DebugGetAllSymphonyStoresByCurrencyQuery
    {
        [ProtoMember(1)]
        public string CountryIso { get; set; }

        [ProtoMember(2)]
        public string CurrencyIso { get; set; }
    }

    [ProtoContract]
    public class DebugGetAllSymphonyStoresByDateQuery
    {
        /// <summary>
        /// A non-nullable DateTime, so a query received without this field holds default(DateTime),
        /// which is DateTime.MinValue, rather than no date.
        /// </summary>
        [ProtoMember(1)]
        public DateTime AvailableAt { get; set; }
    }

    /// <summary>
    /// Empty query contract: it carries no filter, and its type alone selects the request.
    /// </summary>
    [ProtoContract]
    public class GetAllActiveStoresQuery
    {
    }

    [ProtoContract]
    public class GetAllSymphonyStoresQuery
    {
    }

    [ProtoContract]
    public class GetReceiptsQuery
    {
        /// <summary>
        /// When UserId is null, field 1 is left out of the message and reads back as null.
        /// </summary>
        [ProtoMember(1)]
        public string UserId { get; set; }
    }

    [ProtoContract]
    public class GetStoreQuery
    {
        [ProtoMember(1)]
        public string StoreId { get; set; }
    }

    [ProtoContract]
    public class GetStorefrontByIdQuery
    {
        [ProtoMember(1)]
        public string StorefrontId { get; set; }
    }
}
