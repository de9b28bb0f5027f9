using System;
using System.Collections.Generic;
using System.IO;
using BrisaRa.CatapultServices;
using BrisaRa.CatapultServices.SaveStores;
using Catapult.Events;
using Catapult.Network.Content;
using Catapult.Network.Gateway;
using GameServices;
using Xunit;
using static Tests.Game.ServicesSession;

namespace Tests.Game
{
    /// <summary>The game's services layer: what the sign-in keeps between runs.</summary>
    public class ServicesTests
    {
        // The file the game's session store writes under the persistent data path.
        private static readonly string StoreFile = Path.Combine(PersistentDataPath.Location, "statestore");

        public ServicesTests()
        {
            File.Delete(StoreFile);
        }

        [Fact]
        public void ContentTagKeptBySessionStoreIsReadBackAfterRestartAndClearedForGood()
        {
            // The login stores the content tag through the game's session store.
            new ContentDetailsStore(new FileIOCacheSaveStateStore()).SaveDetail(new ContentDetail(DetailType.ETag, "\"content-7\""));

            var afterRestart = new ContentDetailsStore(new FileIOCacheSaveStateStore());
            Assert.True(afterRestart.TryGetValue(DetailType.ETag, out ContentDetail tag));
            Assert.Equal("\"content-7\"", tag.Value);

            afterRestart.ClearAllDetails();
            Assert.False(new ContentDetailsStore(new FileIOCacheSaveStateStore()).TryGetValue(DetailType.ETag, out _));
        }

        [Fact]
        public void UnreadableSessionStoreStartsBlankAndIsDeleted()
        {
            Directory.CreateDirectory(PersistentDataPath.Location);
            File.WriteAllText(StoreFile, "{ not json");

            var store = new FileIOCacheSaveStateStore();

            Assert.Equal("none", store.GetValue("ContentDetail:ETag", "none"));
            Assert.False(File.Exists(StoreFile));
            store.SetValue("key", "value", save: true);
            Assert.Equal("value", new FileIOCacheSaveStateStore().GetValue("key", null));
        }
    }

    /// <summary>
    /// The sign-in's content step with the game's own content service against the game-services stand-in, joined as
    /// the services manager joins it, with no player services loaded after it.
    /// </summary>
    public sealed class ServicesSignInTests : IDisposable
    {
        private readonly ServicesSession _session = new ServicesSession();
        private readonly List<GatewayDisconnectedEvent> _disconnects = new List<GatewayDisconnectedEvent>();
        private readonly CatapultEvents.Handle _disconnectHandle;

        private GameServicesHost _server => _session.Server;
        private static string StoredTag => new ContentDetailsStore(new FileIOCacheSaveStateStore()).TryGetValue(DetailType.ETag, out ContentDetail tag) ? tag.Value : null;

        public ServicesSignInTests()
        {
            _disconnectHandle = CatapultEvents.Instance.Register<GatewayDisconnectedEvent>(_disconnects.Add);
        }

        public void Dispose()
        {
            _session.Dispose();
            CatapultEvents.Instance.Deregister(_disconnectHandle);
        }

        [Fact]
        public void SignInDownloadsTheContentTheServicesNameAndDropsItWithItsTagWhenItFailsToParse()
        {
            _server.ContentDocument = "{\"seasons\":{}}";
            // A new device logs in, the content going through the game's content service.
            var content = (GamefuelContentService)_session.StartSignIn(new NoServices());

            Assert.True(RunFramesUntil(() => Gateway.CurrentState == CatapultGatewayConnection.State.Connected), "gateway: " + Gateway.CurrentState);
            string downloaded = null;
            content.LoadCachedContent().Subscribe(c => downloaded = c);
            Assert.Equal(_server.ContentDocument, downloaded);
            Assert.Equal(_server.ContentVersion, content.ContentVersion);
            Assert.Equal(_server.ContentETag, StoredTag);

            // Content that fails to parse is dropped with its tag, so the next sign-in downloads it again.
            content.OnParseCmsFailed();
            Exception error = null;
            content.LoadCachedContent().Subscribe(_ => { }, e => error = e);
            Assert.IsType<InvalidOperationException>(error);
            Assert.Null(StoredTag);
        }

        [Fact]
        public void ContentTheServicesDoNotServeEndsTheSignInWithoutATag()
        {
            _server.ContentDocument = null;
            _session.StartSignIn(new NoServices());

            Assert.True(RunFramesUntil(() => _disconnects.Count > 0));
            Exception error = _disconnects[0].Error;
            while (error != null && !(error is GamefuelContentDownloader.DownloadFailedException)) error = error.InnerException;
            Assert.NotNull(error);
            Assert.Contains("(404)", error.Message);
            Assert.NotEqual(CatapultGatewayConnection.State.Connected, Gateway.CurrentState);
            Assert.Null(StoredTag);
        }
    }
}
