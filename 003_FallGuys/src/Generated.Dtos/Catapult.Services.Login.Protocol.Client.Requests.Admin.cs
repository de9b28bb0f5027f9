// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Catapult.Services.Login.Protocol.Client.Requests.Admin
{
    /// <summary>
    /// Page and Count are sent as given; nothing in this type checks that they are positive or
    /// within any range.
    /// </summary>
    [ProtoContract]
    public class AdminGetAdminAccountsRequest
    {
        [ProtoMember(1)]
        public System.Int32 Page { get; set; }

        [ProtoMember(2)]
        public System.Int32 Count { get; set; }
    }

    [ProtoContract]
    public class AdminGetIdentitiesRequest
    {
        [ProtoMember(1)]
        public System.String AccountId { get; set; }
    }

    [ProtoContract]
    public class AdminMigrateDeviceIdsRequest
    {
        [ProtoMember(1)]
        public System.String NewOwningAccount { get; set; }

        [ProtoMember(2)]
        public System.String PreviousOwningAccount { get; set; }
    }

    [ProtoContract]
    public class AdminRemoveIdentityRequest
    {
        [ProtoMember(1)]
        public string IdentityId { get; set; }
    }

    /// <summary>
    /// These are plain int fields, while AdminGetAdminAccountsRequest writes System.Int32; they are
    /// the same type and encode alike.
    /// </summary>
    [ProtoContract]
    public class AdminSearchUsersByIdRequest
    {
        [ProtoMember(1)]
        public string AccountId { get; set; }

        [ProtoMember(2)]
        public int Page { get; set; }

        [ProtoMember(3)]
        public int Count { get; set; }
    }

    [ProtoContract]
    public class AdminSearchUsersByIdentityRequest
    {
        [ProtoMember(1)]
        public string IdentityType { get; set; }

        [ProtoMember(2)]
        public string IdentityToken { get; set; }

        [ProtoMember(3)]
        public int Page { get; set; }

        [ProtoMember(4)]
        public int Count { get; set; }
    }

    [ProtoContract]
    public class AdminUpdateAccountBucketRequest
    {
        [ProtoMember(1)]
        public string AccountId { get; set; }

        /// <summary>
        /// Bucket is nullable, so a caller can leave it unset as distinct from setting it to 0,
        /// which a plain int could not express.
        /// </summary>
        [ProtoMember(2)]
        public int? Bucket { get; set; }
    }

    /// <summary>
    /// IsBanned and ShouldLogRequests are plain bools, so an instance that never sets them sends
    /// false, not an absent value.
    /// </summary>
    [ProtoContract]
    public class AdminUpdateAccountRequest
    {
        [ProtoMember(1)]
        public string AccountId { get; set; }

        [ProtoMember(2)]
        public bool IsBanned { get; set; }

        private List<string> _roles;
        /// <summary>
        /// The getter never returns null and creates an empty list when none is held. On the wire
        /// an empty list and an unset one look the same, so both read back as an empty list.
        /// </summary>
        [ProtoMember(3)]
        public List<string> Roles { get => _roles ?? (_roles = new List<string>()); set => _roles = value; }

        [ProtoMember(4)]
        public bool ShouldLogRequests { get; set; }
    }
}
