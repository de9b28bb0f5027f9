// Stand-in for the engine's UnityWebRequest: real HTTP through HttpClient, finished off the main thread
// and seen by coroutines through the returned operation's isDone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public partial class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        private static readonly HttpClient s_Client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        private readonly Dictionary<string, string> _requestHeaders = new Dictionary<string, string>();
        private Dictionary<string, string> _responseHeaders;

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public bool isDone { get; private set; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        /// <summary>
        /// Any name and value are stored without checks, unlike Unity, which throws on a null or
        /// empty header name.
        /// </summary>
        public void SetRequestHeader(string name, string value) => _requestHeaders[name] = value;

        public string GetRequestHeader(string name) => _requestHeaders.TryGetValue(name, out var v) ? v : null;

        public Dictionary<string, string> GetResponseHeaders() => _responseHeaders;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            m_Sent = true;
            var op = new UnityWebRequestAsyncOperation(this);
            // The request runs on a thread pool task, so isDone and result are set on that thread
            // at any moment, unlike Unity, which updates them on the main thread as frames run.
            Task.Run(() => SendAsync(op));
            return op;
        }

        private async Task SendAsync(UnityWebRequestAsyncOperation op)
        {
            using var cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            using var abortLink = m_Abort.Token.Register(cts.Cancel);
            try
            {
                // A file URL is read from disk, as the engine does.
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    downloadHandler?.SetData(System.IO.File.ReadAllBytes(new Uri(url).LocalPath));
                    _responseHeaders = new Dictionary<string, string>();
                    result = Result.Success;
                    isDone = true;
                    op.Finish();
                    return;
                }
                // As the engine does, a URL without a scheme is taken as http.
                using var message = new HttpRequestMessage(new HttpMethod(method), url.Contains("://") ? url : "http://" + url);
                if (uploadHandler?.data != null) message.Content = new ByteArrayContent(uploadHandler.data);
                if (uploadHandler?.contentType != null && message.Content != null) message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                foreach (var header in _requestHeaders)
                {
                    if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    {
                        message.Content ??= new ByteArrayContent(Array.Empty<byte>());
                        message.Content.Headers.Remove(header.Key);
                        message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                using var response = await s_Client.SendAsync(message, cts.Token).ConfigureAwait(false);
                byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                responseCode = (long)response.StatusCode;
                _responseHeaders = response.Headers.Concat(response.Content.Headers)
                    .ToDictionary(h => h.Key, h => string.Join(", ", h.Value), StringComparer.OrdinalIgnoreCase);
                downloadHandler?.SetData(body);
                if (responseCode >= 400)
                {
                    result = Result.ProtocolError;
                    error = $"HTTP/1.1 {responseCode} {response.ReasonPhrase}";
                }
                else
                {
                    result = Result.Success;
                }
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = m_Abort.IsCancellationRequested ? "Request aborted" : e is OperationCanceledException ? "Request timeout" : e.Message;
                _responseHeaders = new Dictionary<string, string>();
            }
            isDone = true;
            op.Finish();
        }

        public void Dispose()
        {
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeCertificateHandlerOnDispose) certificateHandler?.Dispose();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; }
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        internal void Finish() => Complete();
    }
}
