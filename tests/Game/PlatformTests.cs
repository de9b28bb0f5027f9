using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Catapult.Network.Connections.Config;
using Catapult.Network.Connections.Decorator;
using Catapult.Network.Content;
using Catapult.Network.Credentials;
using Catapult.Network.Gateway;
using Catapult.Network.Http;
using Catapult.Network.Serialization;
using Catapult.Protocol;
using FG.Common;
using GameServices;
using PlayEveryWare.EpicOnlineServices;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    /// <summary>The platform parts: sign-in through the platform, remote images and their cache.</summary>
    public class PlatformTests
    {
        /// <summary>The game's side of the game-services client: no content to fetch, no services of its own.</summary>
        private sealed class NoServices : IGameServicesLoader, IContentService
        {
            public void CreateServices() { }
            public void RegisterServices(NetConnectionDecorator connection) { }
            public IObservable<Unit> LoadServices() => Observable.ReturnUnit();
            public IObservable<Unit> DownloadContent(string url, string contentVersion, CancellationToken token = default) => Observable.ReturnUnit();
            public void Dispose() { }
        }

        /// <summary>A store launcher's sign-in that came without its exchange code.</summary>
        private sealed class ExchangeCodeWithoutCode : IIdentityProvider
        {
            public Epic.OnlineServices.Result? LoginError;
            public string DisplayName { get; set; }
            public LoginCredential.ICredentialProvider CreateCredentialProvider() => new EvsaRa.FGCommon.EOSBasicCredentialProvider(null);
            public IObservable<Epic.OnlineServices.Auth.Credentials> GetNativeCredentials() =>
                Observable.Return(new Epic.OnlineServices.Auth.Credentials { Type = Epic.OnlineServices.Auth.LoginCredentialType.ExchangeCode, Token = "" });
            public void OnEOSLoginError(Epic.OnlineServices.Result result) => LoginError = result;
            public void Shutdown() { }
        }

        [Fact]
        public void AnExchangeCodeSignInWithoutItsCodeIsRefusedBeforeThePlatformIsAsked()
        {
            var signedIn = EOSManager.Instance.GetLocalUserId();
            if (signedIn != null)
            {
                var logout = new Epic.OnlineServices.Auth.LogoutOptions { LocalUserId = signedIn };
                EOSManager.Instance.GetEOSAuthInterface().Logout(ref logout, null, null);
            }
            var identity = new ExchangeCodeWithoutCode();
            Exception error = null;
            EpicAccountsHelper.CreateEpicAccountsHelper(new CatapultGatewayConnection.Config(), identity).CheckEpicAccountStatus().Subscribe(_ => { }, e => error = e);

            Assert.True(RunUntil(() => error != null));
            Assert.IsType<EvsaRa.FGCommon.EOSNoExchangeCodeException>(error);
            Assert.Equal(Epic.OnlineServices.Result.UnexpectedError, identity.LoginError);
            Assert.False(EOSUtils.IsLocalPlayerLoggedIn());
        }

        [Fact]
        public void PlatformSignInFromTheIdentityProviderIsTheCredentialTheGameServicesLoginUses()
        {
            using GameServicesHost server = GameServicesHost.Start();
            var config = new CatapultGatewayConnection.Config
            {
                ClientVersion = "1.0", Platform = "test", ProtocolVersion = "1.0.0", EventSource = "tests",
                LoginServerHost = new HttpNetworkHost(server.Address, server.Port),
                GatewayServerHost = new WebSocketNetworkHost(server.Address, server.Port, false),
                ConnectionConfig = new ConnectionConfig { SerializerProvider = () => new ProtobufMessageSerializer(new ClientGeneratedProtoSerializer()) },
                HttpConfig = new HttpConfig { AuthProvider = new HttpAuthProvider() },
            };
            var services = new NoServices();
            // The credential provider the game's login uses: it signs in to the platform through the identity
            // provider's native credentials, then hands on the platform's token.
            var credentialProvider = new EpicAuthCredentialProvider(config, new DefaultIdentityProvider());
            CatapultGatewayConnection.CreateInstance(config, services, new ContentDetailsStore(new BrisaRa.CatapultServices.SaveStores.FileIOCacheSaveStateStore()), services, credentialProvider);
            var manager = new GameObject("gateway").AddComponent<CatapultGatewayConnectionManager>();
            try
            {
                manager.Init();
                Assert.True(RunUntil(() => CatapultGatewayConnection.Instance.CurrentState == CatapultGatewayConnection.State.Connected));

                Assert.True(EOSUtils.IsLocalPlayerLoggedIn());
                Assert.True(CatapultGatewayConnection.Instance.TryGetAccountId(out string accountId));
                string platformToken = EOSManager.Instance.GetUserAuthTokenForAccountId(EOSManager.Instance.GetLocalUserId()).Value.AccessToken;
                LoginCredential sent = null;
                credentialProvider.GetCredential().Subscribe(c => sent = c);
                Assert.Equal(EpicAccountsHelper.EOSCredentialTypeId, sent.CredentialTypeId);
                Assert.Equal(platformToken, sent.Value);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(manager.gameObject);
                CatapultGatewayConnection.Instance?.Dispose();
            }
        }

        private static bool RunUntil(Func<bool> condition, double seconds = 10)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > seconds) return false;
                EngineLoop.RunFrame();
                Thread.Sleep(5);
            }
            return true;
        }

        [Fact]
        public void RemoteImageIsDownloadedOnceThenServedFromTheCacheAndAFailedDownloadCachesNothing()
        {
            // The image host is this machine: a loopback listener on a free port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string host = $"http://127.0.0.1:{port}/";
            byte[] image = { 0x89, (byte)'P', (byte)'N', (byte)'G', 1, 2, 3 };
            int requests = 0;
            using var listener = new HttpListener();
            listener.Prefixes.Add(host);
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    Interlocked.Increment(ref requests);
                    if (ctx.Request.Url.AbsolutePath == "/avatar.png") ctx.Response.OutputStream.Write(image, 0, image.Length);
                    else ctx.Response.StatusCode = 404;
                    ctx.Response.Close();
                }
            });

            var manager = RemoteImagesManager.Instance;
            Texture2D first = null;
            bool firstDone = false;
            var handle = manager.GetTexture(host + "avatar.png", t => { first = t; firstDone = true; });
            Assert.True(manager.IsDownloading);
            Assert.True(RunUntil(() => firstDone));
            Assert.NotNull(first);
            Assert.Equal(image, first.EncodeToJPG());
            Assert.Equal(1, manager.TextureCache.CachedTextureCount);

            // The second request is answered at once from the cache, without another download.
            Texture2D second = null;
            var handle2 = manager.GetTexture(host + "avatar.png", t => second = t);
            Assert.Same(first, second);
            Assert.Equal(1, requests);

            // A failed download hands every waiting image null and caches nothing.
            Texture2D missing = first;
            bool missingDone = false;
            var handle3 = manager.GetTexture(host + "missing.png", t => { missing = t; missingDone = true; });
            Assert.True(RunUntil(() => missingDone));
            Assert.Null(missing);
            Assert.Equal(1, manager.TextureCache.CachedTextureCount);
            Assert.False(manager.IsDownloading);

            manager.DeregisterHandle(handle);
            manager.DeregisterHandle(handle2);
            manager.DeregisterHandle(handle3);
            listener.Stop();
        }
    

        [Fact]
        public void UnusedTexturesAreEvictedOldestFirstOverTheLimitAndTexturesInUseNever()
        {
            var cache = new RuntimeMemoryTextureCache(new TextureCacheSettings { MaxCachedTextureCount = 2, MaxUnusedTextureCount = 2 });
            var a = new Texture2D(1, 1);
            cache.SaveToCache("a", a);
            cache.SaveToCache("b", new Texture2D(1, 1));
            cache.MarkTextureAsUnused("b");
            cache.MarkTextureAsUnused("a");
            Assert.Equal(2, cache.CachedTextureCount);

            // Over the limit: the texture unused longest goes first, and only until the limit holds.
            cache.SaveToCache("c", new Texture2D(1, 1));
            Assert.False(cache.TryGetFromCache("b", out _));
            Assert.Equal(new[] { "a" }, cache.NotUsedTextures);

            // A cache hit takes a texture back into use, and textures in use are never evicted,
            // even over the limit.
            Assert.True(cache.TryGetFromCache("a", out var hit));
            Assert.Same(a, hit);
            cache.SaveToCache("d", new Texture2D(1, 1));
            Assert.Equal(3, cache.CachedTextureCount);
            Assert.Empty(cache.NotUsedTextures);

            // Marked unused while over the limit, a texture goes at once.
            cache.MarkTextureAsUnused("c");
            Assert.False(cache.TryGetFromCache("c", out _));
            Assert.True(cache.TryGetFromCache("a", out _));
        }
    }
}
