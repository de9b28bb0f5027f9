// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Catapult.Services.Login.Protocol.Client.Requests
{
    /// <summary>
    /// Fields 1 to 3 hold the existing identity as a type, a token and a property map, and fields 4
    /// to 6 hold the new identity in the same shape. Swapping the numbers of one triple with the
    /// other would swap which identity the receiver sees.
    /// </summary>
    [ProtoContract]
    public class AddIdentityRequest
    {
        [ProtoMember(1)]
        public string ExistingIdentityType { get; set; }

        [ProtoMember(2)]
        public string ExistingIdentityToken { get; set; }

        /// <summary>
        /// Unlike the list properties in these types, the dictionary properties have no lazy
        /// getter. An instance built in code therefore holds null here until a dictionary is
        /// assigned, and callers must check before adding entries.
        /// </summary>
        [ProtoMember(3)]
        public System.Collections.Generic.Dictionary<string,string> ExistingIdentityProperties { get; set; }

        [ProtoMember(4)]
        public string NewIdentityType { get; set; }

        [ProtoMember(5)]
        public string NewIdentityToken { get; set; }

        [ProtoMember(6)]
        public System.Collections.Generic.Dictionary<string,string> NewIdentityProperties { get; set; }
    }

    [ProtoContract]
    public class AuthenticateRequest
    {
        [ProtoMember(1)]
        public string Token { get; set; }
    }

    /// <summary>
    /// CreateAccountRequest uses the type, token and properties layout at numbers 1 to 3 that
    /// ForgetAccountRequest, LookupAccountRequest and RemoveIdentityRequest also use. Each is still
    /// its own message type with no shared base.
    /// </summary>
    [ProtoContract]
    public class CreateAccountRequest
    {
        [ProtoMember(1)]
        public string IdentityType { get; set; }

        [ProtoMember(2)]
        public string IdentityToken { get; set; }

        [ProtoMember(3)]
        public System.Collections.Generic.Dictionary<string,string> Properties { get; set; }
    }

    [ProtoContract]
    public class ForgetAccountRequest
    {
        [ProtoMember(1)]
        public string IdentityType { get; set; }

        [ProtoMember(2)]
        public string IdentityToken { get; set; }

        [ProtoMember(3)]
        public System.Collections.Generic.Dictionary<string,string> IdentityProperties { get; set; }
    }

    /// <summary>
    /// Only the field numbers reach the wire, so the spelling ContentETag here, against ContentEtag
    /// in other types, changes nothing in the encoding.
    /// </summary>
    [ProtoContract]
    public class LoginRequest
    {
        [ProtoMember(1)]
        public string IdentityType { get; set; }

        [ProtoMember(2)]
        public string IdentityToken { get; set; }

        [ProtoMember(3)]
        public string ClientVersion { get; set; }

        [ProtoMember(4)]
        public string ContentETag { get; set; }

        [ProtoMember(5)]
        public string Platform { get; set; }

        [ProtoMember(6)]
        public System.Collections.Generic.Dictionary<string,string> UserParameters { get; set; }

        [ProtoMember(7)]
        public System.Collections.Generic.Dictionary<string,string> Properties { get; set; }

        /// <summary>
        /// ClientVersionSignature travels as its own string in field 8, beside ClientVersion in
        /// field 3; nothing in this type ties the two values together.
        /// </summary>
        [ProtoMember(8)]
        public string ClientVersionSignature { get; set; }

        [ProtoMember(9)]
        public string ContentBranch { get; set; }
    }

    [ProtoContract]
    public class LookupAccountRequest
    {
        [ProtoMember(1)]
        public string IdentityType { get; set; }

        [ProtoMember(2)]
        public string IdentityToken { get; set; }

        [ProtoMember(3)]
        public System.Collections.Generic.Dictionary<string,string> IdentityProperties { get; set; }
    }

    [ProtoContract]
    public class RefreshSessionTokenRequest
    {
        [ProtoMember(1)]
        public string SessionToken { get; set; }

        [ProtoMember(2)]
        public string ContentVersion { get; set; }
    }

    /// <summary>
    /// RemoveAndAddIdentityRequest has the same split as AddIdentityRequest: fields 1 to 3 describe
    /// the identity to remove and fields 4 to 6 the one to add. Each side has its own property map,
    /// which may be null.
    /// </summary>
    [ProtoContract]
    public class RemoveAndAddIdentityRequest
    {
        [ProtoMember(1)]
        public string RemoveIdentityType { get; set; }

        [ProtoMember(2)]
        public string RemoveIdentityToken { get; set; }

        [ProtoMember(3)]
        public System.Collections.Generic.Dictionary<string,string> RemoveIdentityProperties { get; set; }

        [ProtoMember(4)]
        public string AddIdentityType { get; set; }

        [ProtoMember(5)]
        public string AddIdentityToken { get; set; }

        [ProtoMember(6)]
        public System.Collections.Generic.Dictionary<string,string> AddIdentityProperties { get; set; }
    }

    /// <summary>
    /// After the shared type, token and properties triple, IdentityTypeToRemove and
    /// IdentityIdToRemove in fields 4 and 5 are independent strings, and either can be null.
    /// </summary>
    [ProtoContract]
    public class RemoveIdentityRequest
    {
        [ProtoMember(1)]
        public System.String IdentityType { get; set; }

        [ProtoMember(2)]
        public System.String IdentityToken { get; set; }

        [ProtoMember(3)]
        public System.Collections.Generic.Dictionary<string,string> IdentityProperties { get; set; }

        [ProtoMember(4)]
        public System.String IdentityTypeToRemove { get; set; }

        [ProtoMember(5)]
        public System.String IdentityIdToRemove { get; set; }
    }
}
