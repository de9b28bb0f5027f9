using System;

namespace Catapult.Network.Connections.Config
{
	public class WebSocketNetworkHost : INetworkHost
	{
		public string Uri { get; }
		public bool IsSecure { get; }
		
		public WebSocketNetworkHost(string host, int port, bool isSecure)
		{
			IsSecure = isSecure;
			string format = isSecure ? "wss://{0}:{1}/ws" : "ws://{0}:{1}/ws";
			Uri = String.Format(format, host.Trim(), port);
		}
	}
}
