namespace FallGuys.Common.Targeting.Protocol.Client
{
    using System;
    using ProtoBuf;

    /// <summary>
    /// Describes when a given piece of content may be granted to players.
    /// </summary>
    [ProtoContract(Name = "FallGuys_Player_AvailabilityWindowDto_V1")]
    public class AvailabilityWindowDto
    {
        /// <summary>
        /// Gets or sets a time before which the content cannot be granted. If this value is empty,
        /// the content is immediately available.
        /// </summary>
        [ProtoMember(1)]
        public DateTime? StartsAt
        {
            // A null value is not written to the wire, so a missing start and an explicitly
            // cleared start read back the same.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a time at which content may be granted. If this value is empty,
        /// the content never expires.
        /// </summary>
        [ProtoMember(2)]
        public DateTime? EndsAt
        {
            // Same rule as StartsAt: null is omitted when serialized and reads back as null.
            get;
            set;
        }
    }
}
