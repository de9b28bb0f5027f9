/*
 * Holds per-connection network timings together with the defaults they start from. The constructor
 * copies each default into its property, so builders only overwrite what they change.
 */
using System;

namespace Catapult.Network.Connections.Config
{
	public class NetworkConfig
	{
		public static readonly TimeSpan DefaultConnectTimeout = TimeSpan.FromSeconds(10.0);
		public static readonly TimeSpan DefaultSendTimeout = TimeSpan.FromSeconds(30.0);
		/// <summary>
		/// Passed to the WebSocket connection as the window over which it tracks send timeouts.
		/// </summary>
		public static readonly TimeSpan DefaultTimeToTrackSendTimeoutsFor = TimeSpan.FromMinutes(2);
		public static readonly TimeSpan WebSockets_DefaultKeepAliveMessagePeriod = TimeSpan.FromSeconds(45.0);
		public static readonly TimeSpan? WebSockets_DefaultDisconnectAfterPausedFor = TimeSpan.FromSeconds(30.0);

		public INetworkHost ServerHost { get; set; }
		public TimeSpan ConnectTimeout { get; set; }
		public TimeSpan SendTimeout { get; set; }
		public TimeSpan TrackSendTimeoutsFor { get; set; }
		public bool SendKeepAliveMessages { get; set; }
		/// <summary>
		/// Starts as null; the WebSocket connection factory then uses
		/// WebSockets_DefaultKeepAliveMessagePeriod, which is 45 seconds.
		/// </summary>
		public TimeSpan? KeepAliveMessagePeriod { get; set; }
		public TimeSpan? WebSockets_DisconnectAfterPausedFor { get; set; }
		
		public NetworkConfig()
		{
			ConnectTimeout = DefaultConnectTimeout;
			SendTimeout = DefaultSendTimeout;
			TrackSendTimeoutsFor = DefaultTimeToTrackSendTimeoutsFor;
			SendKeepAliveMessages = true;
			KeepAliveMessagePeriod = default;
			WebSockets_DisconnectAfterPausedFor = WebSockets_DefaultDisconnectAfterPausedFor;
		}
	}
}
