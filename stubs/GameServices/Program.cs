// Stand-in for the game services, run as a program: listens on loopback until stopped.
// Address: first argument or GAME_SERVICES_ADDRESS (default 127.0.0.1); port: second argument or
// GAME_SERVICES_PORT (default 7350). Clients point their login host (HttpNetworkHost) and gateway
// host (WebSocketNetworkHost, /ws) at the same address and port.
using System;
using System.Threading;

namespace GameServices
{
    public static class Program
    {
        public const int DefaultPort = 7350;

        public static int Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVICES_ADDRESS") ?? "127.0.0.1";
            string portText = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("GAME_SERVICES_PORT");
            int port = DefaultPort;
            if (portText != null && !int.TryParse(portText, out port))
            {
                Console.Error.WriteLine("port must be a number: " + portText);
                return 2;
            }

            using var host = GameServicesHost.Start(address, port);
            host.Log = line => Console.WriteLine(line);
            Console.WriteLine($"game services listening on http://{host.Address}:{host.Port}/ (gateway ws://{host.Address}:{host.Port}/ws)");

            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.Set();
            stop.Wait();
            return 0;
        }
    }
}
