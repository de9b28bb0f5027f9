/*
 * Covers the client's path into matchmaking. QoS pings go to two loopback UDP servers, one that
 * echoes and one with nothing bound. The results are turned into the matchmaking form, and the
 * best region is picked from them. A ServicesSession then signs in with a stub loader, has its
 * server push a forced-disconnect notification, and checks what the PlayerDisconnectedService does
 * with it. That service broadcasts an event, keeps the reason in player prefs, and maps each
 * reason to the error key to show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using BrisaRa.CatapultServices;
using BrisaRa.Qos;
using Catapult.Network.Connections.Decorator;
using Catapult.Network.Content;
using Catapult.Network.Gateway;
using Catapult.Protocol;
using FallGuys.Gateway.Protocol.Client.Matchmaking;
using FallGuys.Gateway.Protocol.Client.PlayerDisconnected;
using FG.Common;
using FG.Common.CatapultServices;
using GameServices;
using UniRx;
using Unity.Networking.QoS;
using Xunit;
using static Tests.Game.ServicesSession;

namespace Tests.Game
{
    /// <summary>The client's way into matchmaking.</summary>
    public class ClientTests
    {
        [Fact]
        public void MatchmakingRegionIsTheOneWhoseQosPingsAreAnswered()
        {
            // Two QoS servers on loopback: one echoes each ping back, the other is gone (nothing answers).
            using var echo = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            // The socket is bound only to get a free port and then closed, so pings sent to that
            // port go unanswered.
            var silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            int silentPort = ((IPEndPoint)silent.Client.LocalEndPoint).Port;
            silent.Dispose();
            using var stop = new CancellationTokenSource();
            // The echo loop sends each datagram back to its sender until stop is cancelled; both
            // awaits take the token, so cancelling ends the loop.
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
            // Results arrive only through the callback, and only once the wrapper is updated, so
            // the loop below keeps calling Update until they come or 30 seconds pass.
            pings.Start(r => results = r, 1);
            // The results are handed over on the main thread, from the update the QoS manager runs each frame.
            for (DateTime end = DateTime.UtcNow.AddSeconds(30); results == null && DateTime.UtcNow < end; Thread.Sleep(10))
                pings.Update();
            stop.Cancel();

            // Results keep the servers' order: the silent region loses every ping, a loss of 1,
            // and the echoing one loses none.
            Assert.Equal(new[] { "eu-silent", "us-echo" }, results.Select(r => r.Region));
            Assert.Equal(1f, results[0].PacketLoss);
            Assert.Equal(0f, results[1].PacketLoss);
            var forMatchmaking = new QosResultsDto { QoSResults = results.Select(r => r.ToMatchmakingQosResultDto()).ToList() };
            // The pick goes by the QoS figures, so the region with no loss, us-echo, is chosen.
            Assert.Equal("us-echo", forMatchmaking.GetBestRegionToPlayIn());
        }

        [Fact]
        public void ForcedDisconnectFromTheGameServicesGivesTheReasonKeptAndTheErrorToShow()
        {
            using var session = new ServicesSession();
            var disconnectService = new PlayerDisconnectedService();
            var reasons = new List<PlayerDisconnectedReasonEvent>();
            // Register returns a handle; the finally block deregisters it, so later broadcasts
            // cannot add to this list after the test.
            var handle = Events.Broadcaster.Instance.Register<PlayerDisconnectedReasonEvent>(reasons.Add);
            try
            {
                var services = new Services(disconnectService);
                // One object serves as both the services loader and the content service.
                session.StartSignIn(services, services);
                // The push below is addressed to the gateway's session token, so the test first
                // waits until the gateway is Connected.
                Assert.True(RunFramesUntil(() => Gateway.CurrentState == CatapultGatewayConnection.State.Connected));

                // The game server had the services tell this player it was dropped for lag.
                session.Server.Push(Gateway.SessionToken, new Message<GameServerDisconnectNotification>(new GameServerDisconnectNotification
                {
                    PlayerId = "player", EpisodeId = "episode-7", ErrorCode = (int)EnumDisconnectReasonForced.TOO_MUCH_LAG, TimeStamp = DateTime.UtcNow,
                })).Wait();
                // The notification is handled over later frames, so frames are pumped until the
                // reason event has been broadcast.
                Assert.True(RunFramesUntil(() => reasons.Count > 0));

                // One notification must give exactly one reason event, carrying the error code and
                // episode id it came with.
                PlayerDisconnectedReasonEvent reason = Assert.Single(reasons);
                Assert.Equal(EnumDisconnectReasonForced.TOO_MUCH_LAG, reason.ErrorCode);
                Assert.Equal("episode-7", reason.EpisodeId);
                // Kept for the next session's main menu, which shows the error.
                Assert.Equal((int)EnumDisconnectReasonForced.TOO_MUCH_LAG, PlayerPrefsWrapper.GetInt("DisconnectionReason"));
                Assert.Equal("episode-7", PlayerPrefsWrapper.GetString("DisconnectionReasonEpisodeId"));
                Assert.Equal("connection_error_too_much_lag", disconnectService.GetErrorMessage(reason.ErrorCode));
                // Some reasons are only logged; a reason with no message of its own gets the generic one.
                Assert.Null(disconnectService.GetErrorMessage(EnumDisconnectReasonForced.GLOBAL_REQUEST));
                // NotReadyToPlay has no message of its own, so it maps to the generic error key.
                Assert.Equal("connection_error_something_went_wrong", disconnectService.GetErrorMessage(EnumDisconnectReasonForced.NotReadyToPlay));
            }
            finally
            {
                Events.Broadcaster.Instance.Deregister(handle);
            }
        }

        /// <summary>The services the login loads (here only the client's disconnect service), and content that is already there.</summary>
        private sealed class Services : IGameServicesLoader, IContentService
        {
            /// <summary>
            /// Held so that RegisterServices can attach this service to the connection the login
            /// builds.
            /// </summary>
            private readonly PlayerDisconnectedService _disconnectService;
            public Services(PlayerDisconnectedService disconnectService) => _disconnectService = disconnectService;
            public void CreateServices() { }
            /// <summary>
            /// Registering on the connection decorator is what lets the disconnect notification
            /// reach this service.
            /// </summary>
            public void RegisterServices(NetConnectionDecorator connection) => connection.RegisterService(_disconnectService);
            /// <summary>
            /// ReturnUnit emits one Unit and completes at once, so sign-in never waits on loading.
            /// </summary>
            public IObservable<Unit> LoadServices() => Observable.ReturnUnit();
            /// <summary>
            /// Content download also completes at once, whatever the url and version.
            /// </summary>
            public IObservable<Unit> DownloadContent(string url, string contentVersion, CancellationToken token = default) => Observable.ReturnUnit();
            public void Dispose() { }
        }
    }
}
