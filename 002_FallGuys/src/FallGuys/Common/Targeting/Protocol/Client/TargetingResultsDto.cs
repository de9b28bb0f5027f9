namespace FallGuys.Common.Targeting.Protocol.Client
{
    using System.Collections.Generic;
    using ProtoBuf;

    /// <summary>
    /// Describes whether a given player currently meets the targeting requirements attached to
    /// the requested content.
    /// </summary>
    [ProtoContract(Name = "FallGuys_Player_TargetingResultsDto_V1")]
    public class TargetingResultsDto
    {
        [ProtoIgnore]
        private List<TargetingResultDto> _resolvedTargets;

        /// <summary>
        /// Gets or sets a lookup which relates a given content identifier to the player's current
        /// result for that content's targeting.
        /// </summary>
        [ProtoMember(1)]
        public List<TargetingResultDto> TargetingResults
        {
            // Created on first read so an empty response never yields null, since protobuf-net
            // writes nothing for an empty list and the field arrives absent.
            get => _resolvedTargets ?? (_resolvedTargets = new List<TargetingResultDto>());
            set => _resolvedTargets = value;
        }
    }
}
