using System;
using System.IO;
using System.Threading;
using BrisaRa.CatapultServices;
using BrisaRa.CatapultServices.SaveStores;
using Catapult.Network.Connections.Config;
using Catapult.Network.Connections.Decorator;
using Catapult.Network.Content;
using Catapult.Network.Credentials;
using Catapult.Network.Gateway;
using FG.Common.CatapultServices;
using GameServices;
using UnityEngine;
using UniRx;
using Xunit;

namespace Tests.Game
{
    /// <summary>
    /// A new device signed in to the game-services stand-in as the services manager signs in (its config, the hosts
    /// pointed at the stand-in), and the frame loop the tests wait in.
    /// </summary>
    internal sealed class ServicesSession : IDisposable
    {
        public readonly GameServicesHost Server;
        public CatapultServices Services { get; private set; }
        private CatapultGatewayConnectionManager _manager;

        public static CatapultGatewayConnection Gateway => CatapultGatewayConnection.Instance;

        /// <summary>A session on the services given (a plain stand-in when none are).</summary>
        public ServicesSession(GameServicesHost server = null)
        {
            Server = server ?? GameServicesHost.Start();
            File.Delete(Path.Combine(PersistentDataPath.Location, "statestore"));
        }

        /// <summary>
        /// Starts the login with the content service, loader and credentials given (the game's content service and a
        /// new device's id where none are given); returns the content service.
        /// </summary>
        public IContentService StartSignIn(IGameServicesLoader loader, IContentService content = null, Func<CatapultGatewayConnection.Config, LoginCredential.ICredentialProvider> credentials = null)
        {
            // The config the services manager builds (BuildCatapultConfig).
            var config = new CatapultGatewayConnection.Config
            {
                ClientVersion = ClientBuildDetails.AppVersion, Platform = ClientBuildDetails.Platform, ProtocolVersion = ClientBuildDetails.ProtocolVersion,
                EventSource = "client",
                LoginServerHost = new HttpNetworkHost(Server.Address, Server.Port),
                GatewayServerHost = new WebSocketNetworkHost(Server.Address, Server.Port, false),
                DefaultErrorHandlingPolicyProvider = CatapultServicesManager.CreateDefaultErrorHandlingPolicyBuilder,
                ConnectionConfig = CatapultServicesSettings.ConnectionConfig, HttpConfig = CatapultServicesSettings.HttpConfig,
                SaveStateStore = new FileIOCacheSaveStateStore(),
            };
            var details = new ContentDetailsStore(config.SaveStateStore);
            content ??= new GamefuelContentService(details);
            var device = new LoginCredential { CredentialTypeId = LoginCredential.DeviceIdCredentialTypeId, Value = Guid.NewGuid().ToString() };
            CatapultGatewayConnection.CreateInstance(config, content, details, loader, credentials?.Invoke(config) ?? new BasicCredentialProvider(device));
            _manager = new GameObject("gateway").AddComponent<CatapultGatewayConnectionManager>();
            _manager.Init();
            return content;
        }

        /// <summary>Signs in with the game's services and waits until they have loaded; returns the account.</summary>
        public string SignIn()
        {
            StartSignIn(Services = new CatapultServices());
            Assert.True(RunFramesUntil(() => Gateway.CurrentState == CatapultGatewayConnection.State.Connected), "gateway: " + Gateway.CurrentState);
            Assert.True(Gateway.TryGetAccountId(out string account));
            return account;
        }

        public static T Await<T>(IObservable<T> request)
        {
            T value = default;
            Exception error = null;
            bool done = false;
            request.Subscribe(v => { value = v; done = true; }, e => { error = e; done = true; });
            Assert.True(RunFramesUntil(() => done));
            if (error != null) throw error;
            return value;
        }

        public static bool RunFramesUntil(Func<bool> condition)
        {
            for (DateTime end = DateTime.UtcNow.AddSeconds(10); !condition(); Thread.Sleep(5))
            {
                if (DateTime.UtcNow > end) return false;
                EngineLoop.RunFrame();
            }
            return true;
        }

        public void Dispose()
        {
            if (_manager != null) UnityEngine.Object.DestroyImmediate(_manager.gameObject);
            Gateway?.Dispose();
            // The services stop refreshing with the session (the game's one services object lives as long as the game): a refresh
            // left running sent on the closed connection in a later test, whose closed-connection error step then made a services
            // manager, and its services object, empty, became the one the later test's store read its wallet from.
            if (Services?.PlayerSeasonService != null)
            {
                Services.PlayerSeasonService.ShouldUpdate = false; // its timer starts again on each content parse
                ((RemoteRefreshService)Services.ChallengesService).RefreshTimer?.Stop();
                ((RemoteRefreshService)Services.LiveEventsService).RefreshTimer?.Stop();
            }
            Services?.Dispose();
            Server.Dispose();
        }
    }

    /// <summary>No player services: the login runs without them.</summary>
    internal sealed class NoServices : IGameServicesLoader
    {
        public void CreateServices() { }
        public void RegisterServices(NetConnectionDecorator connection) { }
        public IObservable<Unit> LoadServices() => Observable.ReturnUnit();
        public void Dispose() { }
    }
}
