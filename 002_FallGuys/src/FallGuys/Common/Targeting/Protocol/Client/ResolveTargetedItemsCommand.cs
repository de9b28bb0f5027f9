namespace FallGuys.Common.Targeting.Protocol.Client
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using Microsoft.CodeAnalysis;
    using Catapult.Protocol;
    using ProtoBuf;

    /// <summary>
    /// Command to resolve whether a given player meets targeting requirements which may allow
    /// grant-time actions like issuing content.
    /// </summary>
    [ProtoContract(Name =  "FallGuys_Player_ResolveTargetedItemsCommand_V1" )]
    [Authorize(Roles = new[] { "User" })]
    public class ResolveTargetedItemsCommand
    {
        // Only the property is serialized; ignoring the field keeps protobuf-net from seeing the
        // same data twice.
        [ProtoIgnore]
        private List<string> _contentIds;

        /// <summary>
        /// Gets the list of references to content which must have its targeting requirements
        /// evaluated. These references may be either content id references or content keyword references.
        /// </summary>
        [ProtoMember(1)]
        public List<string> ContentIds
        {
            // The list is created on first read so callers can add items without a null check, and
            // because protobuf-net writes nothing for an empty list, a request with no ids arrives
            // here as an empty list rather than null.
            get => _contentIds ?? (_contentIds = new List<string>());
            set => _contentIds = value;
        }
    }
}
