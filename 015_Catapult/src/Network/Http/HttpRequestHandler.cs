/*
 * Wraps one HTTP exchange in a cold IObservable: each subscription builds headers, lets every
 * middleware process the request, serialises the body, and sends it in a coroutine on UniRx's
 * MainThreadDispatcher. When the coroutine finishes, ReadResponse turns the raw reply into an
 * HttpResponse or throws, and the subscriber gets OnNext then OnCompleted, or OnError. Disposing
 * the subscription stops the coroutine, so no callback follows.
 */
using System;
using System.Collections;
using System.Text;
using Catapult.Logging;
using Catapult.Network.Connections.Config;
using Catapult.Network.Http.ErrorHandling;
using Catapult.Network.Http.ErrorHandling.Exceptions;
using Catapult.Network.Http.Middleware;
using Newtonsoft.Json;
using UniRx;

namespace Catapult.Network.Http
{
    /// <summary>
    /// Sends JSON requests to one HTTP host: adds the auth and content headers, runs the middleware,
    /// and turns the reply into an HttpResponse or an error passed through the error handling policy.
    /// </summary>
    public class HttpRequestHandler
    {
        private readonly HttpNetworkHost _host;
        private readonly HttpConfig _config;
        private readonly HttpErrorHandlingPolicy _errorHandlingPolicy;
        private readonly IHttpRequestMiddleware[] _middleware;
        private readonly IHttpWrapper _httpWrapper;

        public HttpRequestHandler(HttpNetworkHost host, HttpConfig config, HttpErrorHandlingPolicy errorHandlingPolicy, IHttpRequestMiddleware[] middleware)
        {
            _host = host;
            _config = config;
            // Null arguments fall back to HttpErrorHandlingPolicy.None and an empty middleware
            // array, so the rest of the class never checks them for null.
            _errorHandlingPolicy = errorHandlingPolicy ?? HttpErrorHandlingPolicy.None;
            _middleware = middleware ?? Array.Empty<IHttpRequestMiddleware>();
            _httpWrapper = new UnityHttpWrapper(config);
        }

        public IObservable<HttpResponse<TResponseBody>> Send<TRequest, TResponseBody>(string httpMethod, TRequest request, HttpErrorHandlingPolicy errorHandlingPolicyOverride)
            where TRequest : IHttpRequest
            where TResponseBody : IHttpResponseBody
        {
            return Observable.Create<HttpResponse<TResponseBody>>(observer =>
            {
                var headers = new HttpHeaderProvider();
                // The auth header is added before middleware runs, so middleware already sees it
                // in headers.
                if (request.RequiresAuth == HttpRequiresAuth.Yes)
                {
                    _config.AuthProvider.AddHeader(headers);
                }

                for (var i = 0; i < _middleware.Length; i++)
                {
                    // Middleware takes the request by ref and may replace it; because the lambda
                    // captures the request parameter, a replacement carries into later
                    // subscriptions of the same observable.
                    _middleware[i].ProcessRequest(ref request, headers);
                }

                // Joined with a single slash: host Uri "A" and endpoint "b/c" give "A/b/c".
                var uri = $"{_host.Uri}/{request.Endpoint}";
                // The comparison is case-sensitive, so only the exact strings "GET" and "DELETE"
                // go without a body.
                var hasBody = httpMethod != "GET" && httpMethod != "DELETE";
                var requestObject = _httpWrapper.CreateRequest(uri, httpMethod);
                _httpWrapper.ConfigureHeaders(requestObject, headers, hasBody);
                if (hasBody)
                {
                    _httpWrapper.ConfigureBody(requestObject, Encoding.UTF8.GetBytes(_config.Serializer.Serialize(request)));
                }

                var raw = new HttpRawResponse();
                NetworkLogger.Debug("HTTP {method} {uri}", httpMethod, uri);
                var routine = MainThreadDispatcher.StartCoroutine(Run(_httpWrapper.SendRequestRoutine(requestObject, raw), () =>
                {
                    HttpResponse<TResponseBody> response;
                    try
                    {
                        // A non-null per-call policy replaces the handler's default, and any
                        // exception from ReadResponse, the deserializer or middleware becomes
                        // OnError.
                        response = ReadResponse<TRequest, TResponseBody>(request, raw, errorHandlingPolicyOverride ?? _errorHandlingPolicy);
                    }
                    catch (Exception e)
                    {
                        observer.OnError(e);
                        return;
                    }
                    observer.OnNext(response);
                    observer.OnCompleted();
                }));
                return Disposable.Create(() => MainThreadDispatcher.StopCoroutine(routine));
            });
        }

        private static IEnumerator Run(IEnumerator send, Action onDone)
        {
            yield return send;
            onDone();
        }

        private HttpResponse<TResponseBody> ReadResponse<TRequest, TResponseBody>(TRequest request, HttpRawResponse raw, HttpErrorHandlingPolicy errorHandlingPolicy)
            where TRequest : IHttpRequest
            where TResponseBody : IHttpResponseBody
        {
            if (raw.ErrorType == HttpRawResponse.ErrorTypes.Network)
            {
                // Checked first, so a transport failure is never treated as an HTTP status error.
                throw new HttpSendRequestErrorException(raw.ErrorString);
            }

            if (raw.ErrorType == HttpRawResponse.ErrorTypes.Response || raw.StatusCode >= 400)
            {
                HttpErrorResponseBody? errorBody = null;
                try
                {
                    // A body that is not valid JSON leaves errorBody null instead of hiding the
                    // HTTP error; for example, a 503 reply with an HTML page gives an exception
                    // with no parsed body.
                    if (!string.IsNullOrEmpty(raw.Body)) errorBody = JsonConvert.DeserializeObject<HttpErrorResponseBody>(raw.Body);
                }
                catch (JsonException)
                {
                }

                var error = new HttpErrorResponseException(request, raw.StatusCode, raw.Headers, raw.Body, errorBody);
                // The policy may return a replacement exception; if it returns null, the original
                // is thrown.
                throw errorHandlingPolicy.CheckStepsToOverrideError(error) ?? error;
            }

            // The serializer is skipped only when the body is empty and the expected type is
            // HttpEmptyResponseBody, which gets the shared instance; every other case passes the
            // raw body, empty or not, to the serializer.
            var body = string.IsNullOrEmpty(raw.Body) && typeof(TResponseBody) == typeof(RemoteServices.HttpRequests.HttpEmptyResponseBody)
                ? (TResponseBody)(object)RemoteServices.HttpRequests.HttpEmptyResponseBody.Instance
                : _config.Serializer.Deserialize<TResponseBody>(raw.Body);
            var response = new HttpResponse<TResponseBody>(raw.StatusCode, raw.Headers, body);
            for (var i = 0; i < _middleware.Length; i++)
            {
                // Response middleware runs in the same order as on the request, and only for
                // successful replies.
                _middleware[i].ProcessResponse(ref response);
            }
            return response;
        }
    }
}
