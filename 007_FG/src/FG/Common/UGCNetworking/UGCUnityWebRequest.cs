/*
 * Wraps a UnityWebRequest behind IUGCWebRequest so UGC networking code can drive Unity requests
 * through an interface; most members forward straight to the wrapped request. On top of that it
 * adds a combined IsError check, a SendWebRequest that returns a yield instruction for coroutines,
 * a formatted diagnostic summary in GetErrorSummary, and its own copy of headers set through
 * SetRequestHeader. The wrapper owns the request it holds: Dispose disposes it, including one
 * passed to the constructor or explicit cast, where it is adopted as is.
 */
using System;
using System.Collections.Generic;
using System.Text;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Scripting;

namespace FG.Common.UGCNetworking
{
    /// <summary>
    /// Preserve keeps Unity's managed code stripping from removing the class, and PublicAPI marks
    /// its members as used from outside for JetBrains analysis.
    /// </summary>
    [Preserve]
    [PublicAPI]
    public class UGCUnityWebRequest : IDisposable, IUGCWebRequest
    {
        private readonly UnityWebRequest _webRequest;

        /// <summary>
        /// Records only headers set through SetRequestHeader; stays null until the first such call.
        /// </summary>
        private Dictionary<string, string> _debugRequestHeaders;

        /// <summary>
        /// These flags decide whether Dispose also releases the attached certificate, download and
        /// upload handlers.
        /// </summary>
        public bool disposeCertificateHandlerOnDispose
        {
            get => _webRequest.disposeCertificateHandlerOnDispose;
            set => _webRequest.disposeCertificateHandlerOnDispose = value;
        }

        public bool disposeDownloadHandlerOnDispose
        {
            get => _webRequest.disposeDownloadHandlerOnDispose;
            set => _webRequest.disposeDownloadHandlerOnDispose = value;
        }

        public bool disposeUploadHandlerOnDispose
        {
            get => _webRequest.disposeUploadHandlerOnDispose;
            set => _webRequest.disposeUploadHandlerOnDispose = value;
        }

        public string Method
        {
            get => _webRequest.method;
            set => _webRequest.method = value;
        }

        /// <summary>
        /// Both return null when no upload handler is attached.
        /// </summary>
        public string ContentType => uploadHandler?.contentType;
        public byte[] PayloadContent => uploadHandler?.data;


        public string error => _webRequest.error;

        public bool useHttpContinue
        {
            get => _webRequest.useHttpContinue;
            set => _webRequest.useHttpContinue = value;
        }

        public string url
        {
            get => _webRequest.url;
            set => _webRequest.url = value;
        }

        public Uri Uri
        {
            get => _webRequest.uri;
            set => _webRequest.uri = value;
        }

        public long StatusCode => _webRequest.responseCode;

        /// <summary>
        /// True if any check fails: result not Success, error text present, no download handler, or
        /// request not finished. A finished request with no download handler therefore counts as an
        /// error, even with a successful result.
        /// </summary>
        public bool IsError => _webRequest.result != UnityWebRequest.Result.Success || _webRequest.error != null || downloadHandler == null || !_webRequest.isDone;
        public string ErrorText => _webRequest?.error;
        public string TextResponse => downloadHandler?.text;
        public byte[] ByteArrayResponse => downloadHandler?.data;

        public float uploadProgress => _webRequest.uploadProgress;
        public bool isModifiable => _webRequest.isModifiable;
        public bool isDone => _webRequest.isDone;
        public bool isNetworkError => _webRequest.isNetworkError;
        public bool isHttpError => _webRequest.isHttpError;
        public ulong uploadedBytes => _webRequest.uploadedBytes;
        public ulong downloadedBytes => _webRequest.downloadedBytes;

        public int redirectLimit
        {
            get => _webRequest.redirectLimit;
            set => _webRequest.redirectLimit = value;
        }

        public UploadHandler uploadHandler
        {
            get => _webRequest.uploadHandler;
            set => _webRequest.uploadHandler = value;
        }

        public DownloadHandler downloadHandler
        {
            get => _webRequest.downloadHandler;
            set => _webRequest.downloadHandler = value;
        }

        public CertificateHandler certificateHandler
        {
            get => _webRequest.certificateHandler;
            set => _webRequest.certificateHandler = value;
        }

        public int timeout
        {
            get => _webRequest.timeout;
            set => _webRequest.timeout = value;
        }

        public UnityWebRequest.Result result => _webRequest.result;

        /// <summary>
        /// Adopts the given request without creating a new one, so disposing this wrapper disposes
        /// the caller's request too.
        /// </summary>
        public UGCUnityWebRequest(UnityWebRequest webRequest)
        {
            _webRequest = webRequest;
        }

        public UGCUnityWebRequest(string url)
        {
            _webRequest = new UnityWebRequest(url);
        }

        public UGCUnityWebRequest(Uri uri)
        {
            _webRequest = new UnityWebRequest(uri);
        }

        public UGCUnityWebRequest(string url, string method)
        {
            _webRequest = new UnityWebRequest(url, method);
        }

        public UGCUnityWebRequest(Uri uri, string method)
        {
            _webRequest = new UnityWebRequest(uri, method);
        }

        public UGCUnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            _webRequest = new UnityWebRequest(url, method, downloadHandler, uploadHandler);
        }

        public UGCUnityWebRequest(Uri uri, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            _webRequest = new UnityWebRequest(uri, method, downloadHandler, uploadHandler);
        }

        public void Dispose()
        {
            _webRequest?.Dispose();
        }

        /// <summary>
        /// Wraps the async operation in a WaitUntil that polls isDone, so a coroutine can yield on
        /// it; the operation is captured by the lambda.
        /// </summary>
        public CustomYieldInstruction SendWebRequest()
        {
            UnityWebRequestAsyncOperation sendOperation = _webRequest.SendWebRequest();
            return new WaitUntil(() => sendOperation.isDone);
        }

        public void Abort()
        {
            _webRequest.Abort();
        }

        public string GetRequestHeader(string name)
        {
            return _webRequest.GetRequestHeader(name);
        }

        public string GetResponseHeader(string name)
        {
            return _webRequest.GetResponseHeader(name);
        }

        public Dictionary<string, string> GetResponseHeaders()
        {
            return _webRequest.GetResponseHeaders();
        }

        /// <summary>
        /// Same effect as assigning the timeout property; UnityWebRequest measures it in seconds.
        /// </summary>
        public void SetTimeout(int timeoutValue)
        {
            timeout = timeoutValue;
        }

        /// <summary>
        /// Builds a multi-line report: gateway address (empty when ServicesEnvironment is null),
        /// error text, each response header indented, then the response body, with sections
        /// separated by ten dashes. Missing headers print as null and an empty body prints a
        /// placeholder sentence.
        /// </summary>
        public string GetErrorSummary()
        {
            string linebreak = new string('-', 10);
            var errorBuilder = new StringBuilder();

            errorBuilder.AppendFormat("Gateway Address: {0}\n",
                UGCNetworkAzure.ServicesEnvironment != null ? UGCNetworkAzure.ServicesEnvironment.GatewayServer.Address : string.Empty);

            errorBuilder.AppendLine("Error:");
            errorBuilder.AppendLine(_webRequest.error);
            errorBuilder.AppendLine(linebreak);
            errorBuilder.AppendLine("Headers:");
            Dictionary<string, string> responseHeaders = _webRequest.GetResponseHeaders();
            if (responseHeaders != null)
            {
                foreach (KeyValuePair<string, string> header in responseHeaders)
                {
                    errorBuilder.AppendFormat("    {0} = {1}\n", header.Key, header.Value);
                }

                errorBuilder.AppendLine(linebreak);
            }
            else
            {
                errorBuilder.AppendLine("    null");
                errorBuilder.AppendLine(linebreak);
            }

            errorBuilder.AppendLine("Download Handler:");
            string downloadHandlerText = _webRequest.downloadHandler?.text;
            errorBuilder.AppendLine(downloadHandlerText.IsNullOrEmpty() ? "Download Handler data/text is null/empty." : downloadHandlerText);

            return errorBuilder.ToString();
        }

        /// <summary>
        /// Explicit cast so callers opt in to wrapping; it goes through the adopting constructor,
        /// so the new wrapper takes over disposal.
        /// </summary>
        public static explicit operator UGCUnityWebRequest(UnityWebRequest webRequest)
        {
            return new UGCUnityWebRequest(webRequest);
        }

        /// <summary>
        /// The header goes to the real request and is mirrored in the debug dictionary; setting the
        /// same key again overwrites the stored value, so the copy keeps only the latest one.
        /// </summary>
        public void SetRequestHeader(string key, string value)
        {
            _webRequest.SetRequestHeader(key, value);
            if (_debugRequestHeaders == null)
            {
                _debugRequestHeaders = new Dictionary<string, string>(8);
            }
            _debugRequestHeaders[key] = value;
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, or null when no header was set through
        /// this wrapper; headers set directly on the wrapped request are not included.
        /// </summary>
        public Dictionary<string, string> Debug_GetRequestHeaders()
        {
            return _debugRequestHeaders;
        }
    }
}
