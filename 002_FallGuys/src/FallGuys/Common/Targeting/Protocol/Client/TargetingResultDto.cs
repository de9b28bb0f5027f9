namespace FallGuys.Common.Targeting.Protocol.Client
{
    using ProtoBuf;

    /// <summary>
    /// Describes whether a given player currently meets the targeting requirements attached to
    /// a specified piece of content.
    /// </summary>
    [ProtoContract(Name = "FallGuys_Player_TargetingResultDto_V1")]
    public class TargetingResultDto
    {
        /// <summary>
        /// Gets or sets a reference to the content for which results were calculated. This reference
        /// may have been either a content id or content keyword in the original request.
        /// </summary>
        [ProtoMember(1)]
        public string ContentReference
        {
            // Read as given in the request, so a keyword reference comes back as the keyword, not
            // as a resolved content id.
            get;
            set;
        }

        /// <summary>
        /// Returns whether the player currently meets the targeting requirements which may have
        /// been attached to the piece of content.
        /// </summary>
        [ProtoMember(2)]
        public bool IsTargetMet
        {
            // False is the protobuf default and is not written, so an unset result and a failed
            // target look identical to the receiver.
            get;
            set;
        }

        /// <summary>
        /// Whether a player that was told they did not meet target criteria can safely request
        /// and process these same targeting rules again now, or in the immediate future, without
        /// changing the result of this evaluation.
        /// </summary>
        [ProtoMember(3)]
        public bool IsCacheable
        {
            // Also defaults to false when absent, so a reader treats a missing value as not
            // cacheable.
            get;
            set;
        }

        /// <summary>
        /// Gets the window during which the content may be granted. If target is met is true, this
        /// dictates whether the content should be granted immediately, or in the future.
        /// If target is met is false, this dictates when its safe and useful to ask this question
        /// again.
        /// </summary>
        [ProtoMember(4)]
        public AvailabilityWindowDto AvailabilityWindow
        {
            // May be null; readers must handle a result with no window at all.
            get;
            set;
        }
    }
}
