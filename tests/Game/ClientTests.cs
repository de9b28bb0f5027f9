using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using BrisaRa.Qos;
using FallGuys.Gateway.Protocol.Client.Matchmaking;
using Unity.Networking.QoS;
using Xunit;

namespace Tests.Game
{
    /// <summary>The client's way into matchmaking (the boot, sign-in and matchmaking states are still left out of the build).</summary>
    public class ClientTests
    {
        [Fact]
        public void MatchmakingRegionIsTheOneWhoseQosPingsAreAnswered()
        {
            // Two QoS servers on loopback: one echoes each ping back, the other is gone (nothing answers).
            using var echo = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            var silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            int silentPort = ((IPEndPoint)silent.Client.LocalEndPoint).Port;
            silent.Dispose();
            using var stop = new CancellationTokenSource();
            _ = Task.Run(async () =>
            {
                while (!stop.IsCancellationRequested)
                {
                    UdpReceiveResult ping = await echo.ReceiveAsync(stop.Token);
                    await echo.SendAsync(ping.Buffer, ping.RemoteEndPoint, stop.Token);
                }
            });
            QosServer Server(int port, string region) => new QosServer { ipv4 = "127.0.0.1", port = (ushort)port, regionid = region };

            IList<QosResultMultiplay> results = null;
            var pings = new QosPingAsyncWrapper(new[] { Server(silentPort, "eu-silent"), Server(((IPEndPoint)echo.Client.LocalEndPoint).Port, "us-echo") });
            pings.Start(r => results = r, 1);
            // The results are handed over on the main thread, from the update the QoS manager runs each frame.
            for (DateTime end = DateTime.UtcNow.AddSeconds(30); results == null && DateTime.UtcNow < end; Thread.Sleep(10))
                pings.Update();
            stop.Cancel();

            Assert.Equal(new[] { "eu-silent", "us-echo" }, results.Select(r => r.Region));
            Assert.Equal(1f, results[0].PacketLoss);
            Assert.Equal(0f, results[1].PacketLoss);
            var forMatchmaking = new QosResultsDto { QoSResults = results.Select(r => r.ToMatchmakingQosResultDto()).ToList() };
            Assert.Equal("us-echo", forMatchmaking.GetBestRegionToPlayIn());
        }
    }
}
