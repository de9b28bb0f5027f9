// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Catapult.Services.Login.Protocol.Client.Responses
{
    [ProtoContract]
    public class AccountResponse
    {
        [ProtoMember(1)]
        public string Id { get; set; }

        private System.Collections.Generic.List<string> _roles;
        /// <summary>
        /// Roles never returns null, because the getter makes an empty list on first read or after
        /// null is assigned.
        /// </summary>
        [ProtoMember(2)]
        public System.Collections.Generic.List<string> Roles { get => _roles ?? (_roles = new System.Collections.Generic.List<string>()); set => _roles = value; }

        /// <summary>
        /// Created is a plain DateTime and so always holds a value, unlike DeletionDate, which is
        /// nullable and is null when not set.
        /// </summary>
        [ProtoMember(3)]
        public System.DateTime Created { get; set; }

        [ProtoMember(4)]
        public bool IsBanned { get; set; }

        [ProtoMember(5)]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// DeletionReason and DeletionDate are both nullable, so an account can carry neither.
        /// IsDeleted is a separate bool, and nothing in this type keeps it in step with them.
        /// </summary>
        [ProtoMember(6)]
        public global::Catapult.Services.Login.Protocol.Client.Responses.AccountDeletionReasonResponse? DeletionReason { get; set; }

        [ProtoMember(7)]
        public System.DateTime? DeletionDate { get; set; }

        /// <summary>
        /// As in AdminUpdateAccountBucketRequest, a null Bucket is distinct from a Bucket of 0.
        /// </summary>
        [ProtoMember(8)]
        public int? Bucket { get; set; }

        [ProtoMember(9)]
        public bool ShouldLogRequests { get; set; }
    }

    [ProtoContract]
    public class AccountsResponse
    {
        private List<global::Catapult.Services.Login.Protocol.Client.Responses.AccountResponse> _accounts;
        [ProtoMember(1)]
        public List<global::Catapult.Services.Login.Protocol.Client.Responses.AccountResponse> Accounts { get => _accounts ?? (_accounts = new List<global::Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>()); set => _accounts = value; }

        /// <summary>
        /// Total is its own field and is not computed from Accounts, so it need not equal
        /// Accounts.Count.
        /// </summary>
        [ProtoMember(2)]
        public int Total { get; set; }
    }

    /// <summary>
    /// ForgetAccountResponse has no fields, so an instance serializes to zero bytes.
    /// </summary>
    [ProtoContract]
    public class ForgetAccountResponse
    {
    }

    [ProtoContract]
    public class IdentitiesResponse
    {
        private List<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse> _identities;
        /// <summary>
        /// Identities uses the same lazy getter as the other lists; each IdentityResponse is a
        /// nested message in field 1.
        /// </summary>
        [ProtoMember(1)]
        public List<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse> Identities { get => _identities ?? (_identities = new List<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>()); set => _identities = value; }
    }

    /// <summary>
    /// Type and Token sit in fields 1 and 2, the same order the request types use, while Id and
    /// AccountId are separate strings in fields 3 and 4.
    /// </summary>
    [ProtoContract]
    public class IdentityResponse
    {
        [ProtoMember(1)]
        public string Type { get; set; }

        [ProtoMember(2)]
        public string Token { get; set; }

        [ProtoMember(3)]
        public string Id { get; set; }

        [ProtoMember(4)]
        public string AccountId { get; set; }
    }

    [ProtoContract]
    public class LookupAccountResponse
    {
        [ProtoMember(1)]
        public string AccountId { get; set; }

        [ProtoMember(2)]
        public string SupportId { get; set; }
    }

    [ProtoContract]
    public class SessionTokenResponse
    {
        public string AccountId { get; set; }

        public string AnalyticsId { get; set; }

        public string ContentEtag { get; set; }

        public string ContentUrl { get; set; }

        public string ContentVersion { get; set; }

        public Dictionary<string,string> ExtraIdentities { get; set; }

        public string[] Roles { get; set; }

        public string SessionToken { get; set; }
    }
}
