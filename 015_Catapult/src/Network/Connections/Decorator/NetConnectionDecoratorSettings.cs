/*
 * Mutable container for everything needed to build a decorated connection. The builder fills it,
 * and NetConnectionDecorator reads it. The decorator also passes this same object to
 * ConnectionFactory, so the factory sees every other setting.
 */
using System;
using System.Collections.Generic;
using Catapult.Network.Connections.Config;
using Catapult.Network.RemoteServices;
using Catapult.Network.RemoteServices.Registries;
using Catapult.Network.Reporting;
using Catapult.Network.Serialization;

namespace Catapult.Network.Connections.Decorator
{
	public class NetConnectionDecoratorSettings
	{
		public NetworkConfig Network { get; set; }
		public IMessageSerializer Serializer { get; set; }
		public ConnectionStatusReporting.Context ConnectionStatusReporting { get; set; }
		public Func<NetConnectionDecoratorSettings, INetConnection> ConnectionFactory { get; set; }
		public ConnectionRemoteServiceRegistry RemoteServiceRegistry { get; set; }
		public HashSet<Type> Debug_IgnoredMessageTypesInLog { get; set; }

		public NetConnectionDecoratorSettings()
		{
			// Network starts as a NetworkConfig holding its defaults, so builder methods can set
			// its properties without null checks.
			Network = new NetworkConfig();
		}
	}
}
