/*
 * Settings for HTTP calls: an auth provider set by the caller, a JsonDotNetSerializer created for
 * each instance, and a fixed 30 second timeout.
 */
using Catapult.Network.Http;
using Catapult.Network.Http.Serialization;

namespace Catapult.Network.Connections.Config
{
	public class HttpConfig
	{
		public IHttpAuthProviderInternal AuthProvider { get; set; }
		public IJsonSerializer Serializer { get; } = new JsonDotNetSerializer();
		public int TimeoutInSecs => MaxTimeoutInSecs;
		private const int MaxTimeoutInSecs = 30;
	}
}
