using System.IO;
using BrisaRa.CatapultServices.SaveStores;
using Catapult.Network.Content;
using Xunit;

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
}
