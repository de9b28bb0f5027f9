/*
 * Gives derived service classes POST, PUT and DELETE calls that all go through one shared
 * HttpRequestHandler. Each call passes the verb, the request and an optional error-handling policy
 * override. It returns the handler's observable unchanged, so the handler decides when the request
 * is sent and how errors surface.
 */
using System;
using Catapult.Network.Http;
using Catapult.Network.Http.ErrorHandling;
using Catapult.Network.RemoteServices.HttpRequests;

namespace Catapult.Network.RemoteServices
{
    /// <summary>
    /// A remote service reached over HTTP.
    /// </summary>
    public interface IHttpRemoteService
    {
    }

    public abstract class BaseHttpRemoteService : IHttpRemoteService
    {
        /// <summary>
        /// Set once by the constructor and used by every call the derived service makes.
        /// </summary>
        private readonly HttpRequestHandler _requestHandler;

        protected BaseHttpRemoteService(HttpRequestHandler requestHandler)
        {
            _requestHandler = requestHandler;
        }

        protected IObservable<HttpResponse<TResponse>> Post<TRequest, TResponse>(TRequest request, HttpErrorHandlingPolicy errorHandlingPolicyOverride)
            where TRequest : IHttpRequest where TResponse : IHttpResponseBody
        {
            return _requestHandler.Send<TRequest, TResponse>("POST", request, errorHandlingPolicyOverride);
        }

        protected IObservable<HttpResponse<TResponse>> Put<TRequest, TResponse>(TRequest request, HttpErrorHandlingPolicy errorHandlingPolicyOverride)
            where TRequest : IHttpRequest where TResponse : IHttpResponseBody
        {
            return _requestHandler.Send<TRequest, TResponse>("PUT", request, errorHandlingPolicyOverride);
        }

        /// <summary>
        /// A delete always expects an empty response body, so callers choose only the request type.
        /// </summary>
        protected IObservable<HttpResponse<HttpEmptyResponseBody>> Delete<TRequest>(TRequest request, HttpErrorHandlingPolicy errorHandlingPolicyOverride)
            where TRequest : IHttpRequest
        {
            return _requestHandler.Send<TRequest, HttpEmptyResponseBody>("DELETE", request, errorHandlingPolicyOverride);
        }
    }
}
