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
    /// <summary>The platform parts: remote images.</summary>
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
    }
}
