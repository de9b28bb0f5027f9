/*
 * Wraps the network error string from a failed send attempt into an exception message.
 */
using System;

namespace Catapult.Network.Http.ErrorHandling.Exceptions
{
	public class HttpSendRequestErrorException : Exception
	{
		public HttpSendRequestErrorException(string requestError) : base($"Network error returned when attempting to make request: {requestError}")
		{
		}
	}
}
