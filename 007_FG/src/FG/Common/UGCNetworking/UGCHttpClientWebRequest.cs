/*
 * Implements IUGCWebRequest on top of HttpClient for UGC service calls. A single static HttpClient
 * is shared by all instances; it is created by the first constructor with that call's base URL and
 * has no client-level timeout. Each request's timeout is enforced by TimeoutHandler, which reads
 * it from a request property. Callers construct a request, set headers and a timeout, call
 * SendWebRequest, yield on the returned instruction, read the status, body and error fields, and
 * then call Dispose. ClearUGCHttpClientWebRequest drops the shared client, so the next
 * construction builds a new one.
 */
using Rennelor.Logging;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace FG.Common.UGCNetworking
{
	public class UGCHttpClientWebRequest : IUGCWebRequest
	{
		public const string TimeoutSecondsRequestKey = "RequestTimeout";

		private const string UserAgentProductName = "UnityPlayer";
		private const string UnhandledErrorText = "An unhandled error happened and the request couldn't be completed";
		private const string TextResponseParsingError = "There was an error parsing the byte response into a string: ";

		/// <summary>
		/// Shared by all instances; the base URL of the constructor that created it stays in use
		/// until ClearUGCHttpClientWebRequest runs.
		/// </summary>
		private static HttpClient HttpClient;

		private HttpRequestMessage _request;
		private HttpResponseMessage _response;
		private Dictionary<string, string> _debugRequestHeaders;

		private Task _requestTask;
		private string _textResponse;
		private byte[] _byteArrayResponse;
		private bool _errorCaught;
		private bool _requestFinished;

		public Uri Uri => _request?.RequestUri;
		public string Method => _request?.Method.Method;
		public string ContentType => _request?.Content.Headers.ContentType.MediaType;
		/// <summary>
		/// Blocks until the request content has been read into bytes.
		/// </summary>
		public byte[] PayloadContent => _request?.Content.ReadAsByteArrayAsync().Result;
		public string TextResponse => _textResponse;
		public byte[] ByteArrayResponse => _byteArrayResponse;

		public HttpRequestMessage Request => _request;

		public long StatusCode
		{
			get
			{
				// -1 means no response has arrived.
				long httpStatusResult = -1;
				if (_response != null)
				{
					HttpStatusCode? responseStatusCode = _response?.StatusCode;
					httpStatusResult = (int)responseStatusCode;
				}
				return httpStatusResult;
			}
		}

		public bool IsError
		{
			get
			{
				// True when sending threw or the request finished without a response; otherwise
				// true when the status code is outside the 2xx range.
				return _errorCaught || (_requestFinished && _response == null) || !_response.IsSuccessStatusCode;
			}
		}

		public string ErrorText { get; private set; }

		public UGCHttpClientWebRequest(string baseUrl, string endpointUrl, HttpMethod method)
		{
			// Wraps the default handler so a per-request timeout surfaces as TimeoutException.
			TimeoutHandler handler = new TimeoutHandler
			{
				InnerHandler = new HttpClientHandler()
			};

			if (HttpClient == null)
			{

				HttpClient = new HttpClient(handler)
				{
					BaseAddress = new Uri(baseUrl),
					Timeout = Timeout.InfiniteTimeSpan
				};
			}
			_request = new HttpRequestMessage(method, endpointUrl);

			// Sends a User-Agent of "UnityPlayer/" followed by the running Unity version.
			ProductInfoHeaderValue userAgentValue = new ProductInfoHeaderValue(UserAgentProductName, Application.unityVersion);
			_request.Headers.UserAgent.Add(userAgentValue);
		}

		public Dictionary<string, string> Debug_GetRequestHeaders()
		{
			return _debugRequestHeaders;
		}

		public void Dispose()
		{
			_request?.Dispose();
			_requestTask?.Dispose();
			_response?.Dispose();
		}

		public Dictionary<string, string> GetResponseHeaders()
		{
			Dictionary<string, string> headers = new Dictionary<string, string>();
			if (_response != null)
			{
				// Only the first value of each header is kept.
				foreach (KeyValuePair<string, IEnumerable<string>> header in _response.Headers)
				{
					List<string> headerValues = (List<string>)header.Value;
					if (headerValues != null && headerValues.Count > 0)
					{
						headers.Add(header.Key, headerValues[0]);
					}
				}
			}
			return headers;
		}

		public CustomYieldInstruction SendWebRequest()
		{
			_errorCaught = false;
			_requestFinished = false;
			// The continuations run off the main thread. _requestFinished is set only after the
			// body has been read and decoded, so waiters never see a finished request with unset
			// response fields.
			_requestTask = HttpClient.SendAsync(_request).ContinueWith(responseTask =>
			{
				// Covers both faulted and canceled sends.
				if (!responseTask.IsCompletedSuccessfully)
				{
					HandledUnfinishedRequest(responseTask);
					_requestFinished = true;
				}
				else
				{
					_response = responseTask.Result;
					_response.Content.ReadAsByteArrayAsync().ContinueWith(byteResultTask =>
					{
						_byteArrayResponse = byteResultTask.Result;
						try
						{
							_textResponse = Encoding.UTF8.GetString(_byteArrayResponse);
						}
						catch (Exception e)
						{
							_textResponse = null;
							MTLog.Debug.LogWarning(Category.UGCNetworking, TextResponseParsingError + e.Message);
						}
						finally
						{
							// The flag is set in finally so the wait ends even when decoding
							// fails.
							_requestFinished = true;
						}
					});
				}
			});

			// Unity polls this predicate each frame while a coroutine yields on it.
			return new WaitUntil(() =>
			{
				return _requestTask.IsCompleted && _requestFinished;
			});
		}

		private void HandledUnfinishedRequest(Task<HttpResponseMessage> unfinishedRequestTask)
		{
			var exception = unfinishedRequestTask.Exception;
			_errorCaught = true;
			if (exception != null && exception.InnerException != null)
			{
				_byteArrayResponse = null;
				// TimeoutHandler's TimeoutException reaches this point wrapped as the inner
				// exception of the task's AggregateException.
				if (exception.InnerException is TimeoutException)
				{
					ErrorText = "Request timeout";
				}
				else
				{
					ErrorText = exception.InnerException.Message;
				}
			}
			else
			{
				ErrorText = UnhandledErrorText;
			}
		}

		/// <summary>
		/// Headers are added without validation; the debug copy keeps the last value set for each
		/// key.
		/// </summary>
		public void SetRequestHeader(string key, string value)
		{
			_request?.Headers.TryAddWithoutValidation(key, value);
			if (_debugRequestHeaders == null)
			{
				_debugRequestHeaders = new Dictionary<string, string>();
			}
			_debugRequestHeaders[key] = value;
		}

		/// <summary>
		/// The value is in seconds and is read by TimeoutHandler at send time, so it must be set
		/// before SendWebRequest.
		/// </summary>
		public void SetTimeout(int timeoutValue)
		{
			Request.Properties[TimeoutSecondsRequestKey] = timeoutValue;
		}

		/// <summary>
		/// Builds a text block with the gateway address, the status, the body or error text, and
		/// the response headers, with dashed separators between sections.
		/// </summary>
		public string GetErrorSummary()
		{
			string separator = new string('-', 10);
			StringBuilder errorSummary = new StringBuilder();
			errorSummary.AppendFormat("Gateway Address: {0}\n", UGCNetworkAzure.ServicesEnvironment != null ? UGCNetworkAzure.ServicesEnvironment.GatewayServer.Address : string.Empty);
			errorSummary.AppendLine("Error:");
			if (_response != null)
			{
				errorSummary.AppendLine(StatusCode.ToString() + " " + _response.ReasonPhrase + " \n" + TextResponse);
			}
			else
			{
				errorSummary.AppendLine(StatusCode.ToString() + "\n" + _textResponse + "\n" + ErrorText);
			}

			errorSummary.AppendLine(separator);
			errorSummary.AppendLine("Headers:");

			Dictionary<string, string> responseHeaders = GetResponseHeaders();
			if (responseHeaders != null)
			{
				foreach (KeyValuePair<string, string> responseHeader in responseHeaders)
				{
					errorSummary.AppendFormat("    {0} = {1}\n", responseHeader.Key, responseHeader.Value);
				}
				errorSummary.AppendLine(separator);
			}
			else
			{
				errorSummary.AppendLine("    null");
				errorSummary.AppendLine(separator);
			}


			return errorSummary.ToString();
		}

		public static void ClearUGCHttpClientWebRequest()
		{
			HttpClient?.Dispose();
			HttpClient = null;
		}
	}

	public class TimeoutHandler : DelegatingHandler
	{
		/// <summary>
		/// Sends the request with a linked token that cancels after the request's timeout. A
		/// cancellation that did not come from the caller's token is rethrown as TimeoutException.
		/// </summary>
		protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			using (var cts = GetCancellationTokenSource(request, cancellationToken))
			{
				try
				{
					return await base.SendAsync(request, cts?.Token ?? cancellationToken);
				}
				catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
				{
					throw new TimeoutException();
				}
			}
		}

		/// <summary>
		/// Reads the timeout in seconds from the request properties, for example 30 after
		/// SetTimeout(30), and defaults to 100 seconds when none is set. The stored value must be a
		/// boxed int for the cast to succeed.
		/// </summary>
		private CancellationTokenSource GetCancellationTokenSource(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			int timeoutInSeconds;
			if (request.Properties.TryGetValue(UGCHttpClientWebRequest.TimeoutSecondsRequestKey, out object usedTimeoutValueObject))
			{
				timeoutInSeconds = (int)usedTimeoutValueObject;
			}
			else
			{
				timeoutInSeconds = 100;
			}

			TimeSpan timeout = TimeSpan.FromSeconds(timeoutInSeconds);
			if (timeout != Timeout.InfiniteTimeSpan)
			{
				var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
				cts.CancelAfter(timeout);
				return cts;
			}

			return null;
		}
	}
}
