/*
 * Leaves outgoing requests untouched and, on each response, passes the parsed Date header to the
 * time service as the current server time.
 */
using System;
using System.Globalization;
using Catapult.Logging;
using Catapult.Network.Time;

namespace Catapult.Network.Http.Middleware
{
	public class ReadDateHeaderHttpRequestMiddleware : IHttpRequestMiddleware
	{
		private readonly ITimeRemoteService _timeRemoteService;

		public ReadDateHeaderHttpRequestMiddleware(ITimeRemoteService timeRemoteService)
		{
			_timeRemoteService = timeRemoteService;
		}

		public void ProcessRequest<TRequest>(ref TRequest request, IHttpHeaderProvider headerProvider) where TRequest : IHttpRequest
		{
		}

		public void ProcessResponse<TResponseBody>(ref HttpResponse<TResponseBody> response) where TResponseBody : IHttpResponseBody
		{
			string headerValue;
			if (response == null || !response.Headers.TryGetValue("Date", out headerValue))
			{
				return;
			}

			// Accepts only the RFC 1123 form with a literal GMT suffix. Any other layout fails to
			// parse and is logged instead of updating the time.
			if (DateTime.TryParseExact(headerValue, "ddd, dd MMM yyyy HH:mm:ss 'GMT'",
				CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateTime))
			{
				// Ensure its UTC!
				if (dateTime.Kind != DateTimeKind.Utc)
				{
					// ParseExact with DateTimeStyles.None yields an Unspecified kind, so this
					// relabels the value as UTC without shifting the clock time.
					dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
				}

				_timeRemoteService.SetCurrentServerTime(dateTime);
			}
			else
			{
				NetworkLogger.Warning("ReadDateHeaderHttpRequestMiddleware: Failed to parse date time from value: {Value}", headerValue);
			}
		}
	}
}
