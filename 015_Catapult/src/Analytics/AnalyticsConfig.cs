/*
 * Holds what AnalyticsService reads while building and batching events: the version, platform and
 * event source put on every event, the serializer for event properties, and the batching policy
 * that decides when a batch is sent.
 */
using Catapult.Analytics.Batching;
using Catapult.Network.Gateway;

namespace Catapult.Analytics
{
    public class AnalyticsConfig
    {
        public string AppVersion { get; set; }
        public string Platform { get; set; }
        public IJsonSerializer Serializer { get; set; }
        public IAnalyticsBatching Batching { get; set; }

        public string EventSource { get; set; }

        /// <summary>
        /// Takes version, platform and event source from a gateway connection config, so analytics
        /// events carry the same identity as that connection.
        /// </summary>
        public static AnalyticsConfig UsingCatapultGatewayConnectionConfig(
            CatapultGatewayConnection.Config gatewayConnConfig,
            IJsonSerializer serializer,
            IAnalyticsBatching batching)
        {
            return new AnalyticsConfig
            {
                AppVersion = gatewayConnConfig.ClientVersion,
                Platform = gatewayConnConfig.Platform,
                EventSource = gatewayConnConfig.EventSource,
                Serializer = serializer,
                Batching = batching
            };
        }
    }
}
