/*
 * Builds a host string from the trimmed host name, adding :port only when port is zero or more.
 * For example, " myhost " with 8080 gives myhost:8080.
 */
namespace Catapult.Network.Connections.Config
{
	public class HttpNetworkHost : INetworkHost
	{
		private const string AddressWithPortFormat = "{0}:{1}";

		public string Uri { get; }

		public HttpNetworkHost(string host, int port = -1)
		{
			if (port < 0)
			{
				Uri = host.Trim();
			}
			else
			{
				Uri = string.Format(AddressWithPortFormat, host.Trim(), port);
			}
		}
	}
}
