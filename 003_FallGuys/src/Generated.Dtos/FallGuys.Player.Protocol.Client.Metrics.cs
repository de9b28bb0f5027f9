// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Metrics
{
    /// <summary>
    /// Has no members; the message type alone is the request.
    /// </summary>
    [ProtoContract]
    public class GetMetricsQuery
    {
    }

    /// <summary>
    /// The two lists are lazily created, but the MetricUpdates dictionary has no initializer and
    /// can be null.
    /// </summary>
    [ProtoContract]
    public class LogMetricUpdateCommand
    {
        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType> _contextTypes;
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType> ContextTypes { get => _contextTypes ?? (_contextTypes = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType>()); set => _contextTypes = value; }

        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection> _metricUpdateCollections;
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection> MetricUpdateCollections { get => _metricUpdateCollections ?? (_metricUpdateCollections = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection>()); set => _metricUpdateCollections = value; }

        public System.Collections.Generic.Dictionary<System.String,global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto> MetricUpdates { get; set; }
    }

    /// <summary>
    /// PrivateLobby is the first and only member, so it has the value 0, which is also the default
    /// for an unset enum field.
    /// </summary>
    public enum MetricContextType
    {
        PrivateLobby,
    }

    /// <summary>
    /// Groups values that share one MetricUpdateDimensions map. Each MetricValueDto adds its own
    /// AdditionalDimensions on top. The dictionary may be null, while the value list never is when
    /// read.
    /// </summary>
    [ProtoContract]
    public class MetricUpdateCollection
    {
        public Dictionary<string,string> MetricUpdateDimensions { get; set; }

        private List<global::FallGuys.Player.Protocol.Client.Metrics.MetricValueDto> _metricUpdateValues;
        public List<global::FallGuys.Player.Protocol.Client.Metrics.MetricValueDto> MetricUpdateValues { get => _metricUpdateValues ?? (_metricUpdateValues = new List<global::FallGuys.Player.Protocol.Client.Metrics.MetricValueDto>()); set => _metricUpdateValues = value; }
    }

    [ProtoContract]
    public class MetricUpdateDto
    {
        [ProtoMember(1)]
        public string MetricId { get; set; }

        /// <summary>
        /// Tagged 3 with no field 2 in this class. As a plain int it reads as 0 when unset.
        /// </summary>
        [ProtoMember(3)]
        public int Value { get; set; }

        public System.Collections.Generic.Dictionary<System.String,System.String> Dimensions { get; set; }
    }

    [ProtoContract]
    public class MetricValueDto
    {
        [ProtoMember(1)]
        public string MetricId { get; set; }

        /// <summary>
        /// A dictionary with no initializer, so it can be null.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<string,string> AdditionalDimensions { get; set; }

        [ProtoMember(3)]
        public int Value { get; set; }
    }

    /// <summary>
    /// All four values are plain ints that default to 0, so a metric that was never set cannot be
    /// told apart from one that is really 0.
    /// </summary>
    [ProtoContract]
    public class PlayerMetricDto
    {
        [ProtoMember(1)]
        public int Min { get; set; }

        [ProtoMember(2)]
        public int Max { get; set; }

        [ProtoMember(3)]
        public int Last { get; set; }

        [ProtoMember(4)]
        public int Aggregate { get; set; }
    }

    [ProtoContract]
    public class PlayerMetricUpdateDto
    {
        /// <summary>
        /// Uses the same field number 3 for Value as MetricUpdateDto.
        /// </summary>
        [ProtoMember(3)]
        public int Value { get; set; }

        public System.Collections.Generic.Dictionary<string,string> Dimensions { get; set; }

        public string MetricId { get; set; }
    }

    [ProtoContract]
    public class PlayerMetricsDto
    {
        /// <summary>
        /// Maps string keys to per-metric figures. It has no initializer and may be null, so
        /// look-ups need a null check first.
        /// </summary>
        [ProtoMember(1)]
        public Dictionary<string,global::FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto> Metrics { get; set; }
    }
}
