/*
 * Adds helpers for filling a MetricUpdateCollection. A dimension is set by ID through the indexer,
 * so setting the same ID again replaces its value. AddValue appends a new MetricValueDto on every
 * call, so repeated metric IDs give repeated entries.
 */
using System.Collections.Generic;
using FallGuys.Player.Protocol.Client.Metrics;

namespace FG.Common
{
    /// <summary>
    /// Project specific extensions to commonly used metric data structures.
    /// </summary>
    public static class MetricsExtensions
    {
        public static void AddDimension(this MetricUpdateCollection muc, string dimensionID, string value)
        {
            muc.MetricUpdateDimensions[dimensionID] = value;
        }
        
        /// <summary>
        /// The additionalDimensions dictionary is stored by reference, so later changes to it show
        /// up in the queued value.
        /// </summary>
        public static void AddValue(this MetricUpdateCollection muc, string metricID, int value, 
                                        Dictionary<string, string> additionalDimensions)
        {
            muc.MetricUpdateValues.Add(new MetricValueDto
                                           {
                                               MetricId = metricID,
                                               Value = value,
                                               AdditionalDimensions = additionalDimensions
                                           });
        }
    }
}
