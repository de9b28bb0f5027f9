/*
 * Represents a failed HTTP response, carrying the originating request, the status code, the raw
 * JSON body and an optionally parsed error body, so that error handling steps can inspect them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Catapult.Network.Http.ErrorHandling.Exceptions
{
	public class HttpErrorResponseException : Exception
	{
		/// <summary>
		/// Headers are stored but hidden from the debugger view, and nothing in this class exposes
		/// them.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Dictionary<string, string> _responseHeaders;

		public IHttpRequest Request { get; }

		public int StatusCode { get; }

		public HttpErrorResponseBody? ErrorResponseBody { get; }					// If the error returned from the server was able to be parsed into our error model

		public string ResponseBodyJson { get; }

		/// <summary>
		/// The base message embeds the endpoint, the status and the full raw body, so a long body
		/// produces an equally long exception message.
		/// </summary>
		public HttpErrorResponseException(IHttpRequest request, int statusCode, Dictionary<string, string> responseHeaders, string responseBodyJson, HttpErrorResponseBody? errorResponseBody)
			: base($"HTTP request to '{request.Endpoint}' failed with status {statusCode}: {responseBodyJson}")
		{
			Request = request;
			StatusCode = statusCode;
			_responseHeaders = responseHeaders;
			ResponseBodyJson = responseBodyJson;
			ErrorResponseBody = errorResponseBody;
		}
	}
}
