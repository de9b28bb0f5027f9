using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    /// <summary>The platform parts: remote images and their cache.</summary>
    public class PlatformTests
    {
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
