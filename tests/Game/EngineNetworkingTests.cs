/*
 * Checks engine-side networking with real loopback traffic. CMSDownloader coroutines run on a
 * throwaway MonoBehaviour against a one-shot HttpListener. A reply stores its body as JSON
 * content, while an unreachable server or an error status leaves the content null. AnimationCurve
 * is checked to cross a NetworkWriter and NetworkReader with every keyframe field intact, and a
 * null curve to arrive as an empty one. RunFramesUntil from ServicesSession pumps frames until a
 * condition holds.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using FG.Common.CMS;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;
using static Tests.Game.ServicesSession;

namespace Tests.Game
{
    public class EngineNetworkingTests
    {
        /// <summary>
        /// An empty MonoBehaviour that exists only so the tests have something to start coroutines
        /// on.
        /// </summary>
        private class CoroutineHost : MonoBehaviour { }

        /// <summary>
        /// Binding to port 0 lets the system pick an unused port, which is read back and then
        /// released for the HTTP listener.
        /// </summary>
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public void CmsDownloadFetchesTheBodyOverHttpAndLeavesNothingWhenUnreachable()
        {
            int port = FreePort();
            using var listener = new HttpListener();
            // HttpListener prefixes must end in a slash; this one takes every path on the port.
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // Serves exactly one request, answering with its method and path, so the body shows
            // what the downloader sent.
            Task serve = Task.Run(() =>
            {
                HttpListenerContext ctx = listener.GetContext();
                byte[] body = Encoding.UTF8.GetBytes(ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath);
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            });
            var host = new GameObject("cms").AddComponent<CoroutineHost>();
            try
            {
                var downloader = new CMSDownloader();
                var result = new CMSDownloader.Result();
                host.StartCoroutine(downloader.DownloadCMSDataRoutine($"http://127.0.0.1:{port}/content/v1", result));
                // The download finishes over later frames, so frames are pumped until JsonContent
                // is set.
                Assert.True(RunFramesUntil(() => result.JsonContent != null));
                Assert.Equal("GET /content/v1", result.JsonContent);
                // Waiting on the server task ensures its response is fully closed before the
                // listener is stopped.
                serve.Wait();

                // Nothing listens any more: the request fails and no content is stored.
                listener.Stop();
                var failed = new CMSDownloader.Result();
                var done = false;
                // A failed download leaves JsonContent null, which cannot be polled for, so Then
                // flags the end of the routine instead.
                host.StartCoroutine(Then(downloader.DownloadCMSDataRoutine($"http://127.0.0.1:{port}/content/v1", failed), () => done = true));
                Assert.True(RunFramesUntil(() => done));
                Assert.Null(failed.JsonContent);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(host.gameObject);
            }
        }

        [Fact]
        public void CmsDownloadStoresNothingWhenTheServerAnswersWithAnErrorStatus()
        {
            int port = FreePort();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Task serve = Task.Run(() =>
            {
                HttpListenerContext ctx = listener.GetContext();
                // The error body is sent as well, so a null result shows that content is not
                // stored on an error status even when a body arrives.
                ctx.Response.StatusCode = 500;
                byte[] body = Encoding.UTF8.GetBytes("Internal Server Error");
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            });
            var host = new GameObject("cms").AddComponent<CoroutineHost>();
            try
            {
                var result = new CMSDownloader.Result();
                var done = false;
                host.StartCoroutine(Then(new CMSDownloader().DownloadCMSDataRoutine($"http://127.0.0.1:{port}/content/v1", result), () => done = true));
                Assert.True(RunFramesUntil(() => done));
                serve.Wait();
                Assert.Null(result.JsonContent);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(host.gameObject);
            }
        }

        /// <summary>
        /// Yielding the inner enumerator makes Unity run that routine to its end before after is
        /// called.
        /// </summary>
        private static System.Collections.IEnumerator Then(System.Collections.IEnumerator routine, Action after)
        {
            yield return routine;
            after();
        }

        [Fact]
        public void AnimationCurveCrossesTheNetworkWithItsKeysAndWeights()
        {
            // Every keyframe field is set away from its default, and weightedMode to Both, so each
            // one has to survive the round trip on its own.
            var key = new Keyframe(0.5f, 2f, 1f, -1f, 0.2f, 0.7f) { weightedMode = WeightedMode.Both };
            var curve = new AnimationCurve(new Keyframe(0f, 0f), key);
            var writer = new NetworkWriter();
            writer.Write(curve);
            // A null curve is written after the real one; the reader must take both in the same
            // order.
            writer.Write((AnimationCurve)null);

            var reader = new NetworkReader(writer);
            AnimationCurve read = reader.ReadAnimationCurve();
            Assert.Equal(2, read.keys.Length);
            Keyframe back = read.keys[1];
            Assert.Equal((0.5f, 2f, 1f, -1f, 0.2f, 0.7f, WeightedMode.Both),
                (back.time, back.value, back.inTangent, back.outTangent, back.inWeight, back.outWeight, back.weightedMode));
            // Evaluating at a key's own time must give that key's value, 2.
            Assert.Equal(2f, read.Evaluate(0.5f));
            // A null curve arrives as an empty one.
            Assert.Empty(reader.ReadAnimationCurve().keys);
        }
    }
}
