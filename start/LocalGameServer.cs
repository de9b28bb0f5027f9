// The game server the start runs beside the game-services stand-in it starts: the services send matches to the
// settings' game-server address and port (a free port when another start holds that one as it listens), and the game-server
// stand-in listens there in this process, polled by the engine's frames, from when the content is parsed: the client
// chooses its network transport then, and the game server listens through that transport.
using System;
using System.Net;
using System.Net.Sockets;
using Events;
using FG.Common.CMS;
using GameServer;
using GameServices;

namespace Start
{
    public sealed class LocalGameServer : IDisposable
    {
        private readonly EventSystem.Handle _contentParsed;

        /// <summary>The game server, once the content is parsed.</summary>
        public GameServerHost Host { get; private set; }

        public LocalGameServer(GameServicesHost services, StartSettings settings)
        {
            services.GameServerAddress = settings.GameServerAddress;
            services.GameServerPort = settings.GameServerPort;
            _contentParsed = Broadcaster.Instance.Register<CMSDataParsedEvent>(_ =>
            {
                if (Host != null) return;
                // Whether another start holds the port is asked as the server listens (a start begun since this one
                // may have taken it), not earlier.
                try
                {
                    using var probe = new UdpClient(new IPEndPoint(IPAddress.Parse(settings.GameServerAddress), settings.GameServerPort));
                }
                catch (SocketException)
                {
                    using var probe = new UdpClient(new IPEndPoint(IPAddress.Parse(settings.GameServerAddress), 0));
                    services.GameServerPort = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
                }
                Host = GameServerHost.Start(services.GameServerAddress, services.GameServerPort, services.EntryTokenAccount);
                Console.WriteLine($"[Start] game server started at {services.GameServerAddress}:{services.GameServerPort}");
            });
        }

        public void Dispose()
        {
            Broadcaster.Instance.Deregister(_contentParsed);
            Host?.Dispose();
        }
    }
}
