/*
 * Builds, sends and interprets authenticated HTTP requests for the level service, using a static
 * session token and services environment that are set once and then read whenever a request is
 * created. Callers get a Func that creates a fresh IUGCWebRequest, because SendWebRequest invokes
 * it again for every attempt, and the Authorization header is stamped inside that Func from
 * whatever token is current. SendWebRequest is a coroutine: it sends the request, wraps the result
 * in a WebResponse, retries on timeouts and 502/503/504 while the retry state allows, and then
 * hands an outcome to the response handler. ResponseHandler<T> is the usual last step, turning
 * that handled response into a parsed object or an error callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using FG.Common.CatapultServices;
using FG.Common.CMS;
using JetBrains.Annotations;
using MIVAREX.Utility;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using Debug = System.Diagnostics.Debug;


namespace FG.Common.UGCNetworking
{
	/// <summary>
	/// Exposes only static members, so every request shares the one session token and environment
	/// held here.
	/// </summary>
	public class UGCNetworkAzure : UGCNetworkSingleton<UGCNetworkAzure>
	{
		public const string ApplicationJSON      = "application/json";
		public const string TextPlain            = "text/plain";
		public const string ImageJpeg            = "image/jpeg";

		public const  string RequestTimeoutError = "Request timeout";


		// Connection
		private const string    _ActivityIDHeaderKey   = "ActivityID";
		/// <summary>
		/// Compared against the response code as an alternative timeout signal, next to the
		/// RequestTimeoutError text check.
		/// </summary>
		private const long      _TimeoutResponseCode   = 408;
		private static readonly long[] _recoverableResponseCodes = { 502, 503, 504 }; // These response codes are considered recoverable. If you add anything here make sure it is recoverable

		// Default time out in seconds
		public const int DefaultTimeout = 30;
		/// <summary>
		/// Integer division of 30 by 2 gives 15 seconds.
		/// </summary>
		public const int TimeoutHalf = DefaultTimeout / 2;

		/// <summary>
		/// Set by SetEnvironmentService and read by GetConnectionIPAddress, so it must be set
		/// before any request URL is built.
		/// </summary>
		private static ServicesEnvironment _servicesEnvironment;
		/// <summary>
		/// An empty or null token means IsLoggedIn is false and no request coroutine is started.
		/// </summary>
		private static string              _sessionToken;

		/// <summary>
		/// Caps how much request payload or response text is written to the log, in bytes or
		/// characters.
		/// </summary>
		private const int    MaxLoggingLength = 5000;
		private const string Truncated        = "**Message Truncated**";

		public static string SessionToken => _sessionToken;

		public static ServicesEnvironment ServicesEnvironment => _servicesEnvironment;

		/// <summary>
		/// Snapshot of a finished request, taken right after it completes and before the request
		/// object is disposed.
		/// </summary>
		public class WebResponse {
			public readonly Dictionary<string, string> headers;
			public readonly byte[]                     data;
			public readonly string                     text;
			public readonly string                     errorSummary;

			public readonly bool isText  = false;
			public readonly bool isImage = false;
			
			public readonly Texture2D texture2D;

			public readonly string url;

			/// <summary>
			/// Left writable, unlike the other fields, so it can be adjusted after construction.
			/// </summary>
			public long                          responseCode;
			public bool                          success { get; private set; } = true;
			/// <summary>
			/// Filled only when an error body parses as problem details, or when ForceOutcome
			/// injects one.
			/// </summary>
			public  NetworkingError?             networkingError = null;

			// Used for representing a failure that occurred before the request was sent (i.e. a web request formation error)
			private WebResponse(string preRequestSentErrorText) {
				success = false;
				errorSummary = $"An errorOccured Before the request was sent:\n {preRequestSentErrorText}";
				text = preRequestSentErrorText;
				isText = true;
				networkingError = null;
			}

			public static WebResponse CreateWebResponseForWebRequestFormationError(string preRequestSentErrorText) => new WebResponse(preRequestSentErrorText);
			
			public bool __DEBUG_success { set { success = value; } }

			/// <summary>
			/// With dataOnly set, a successful response keeps only the raw bytes and skips the text
			/// copy.
			/// </summary>
			public WebResponse(IUGCWebRequest webRequest, bool dataOnly = false)
			{
				url          = webRequest.Uri.ToString();
				responseCode = webRequest.StatusCode;
				headers      = webRequest.GetResponseHeaders();

				// On error, data stays null, and callers have to use text or networkingError
				// instead.
				if(webRequest.IsError)
				{
					success      = false;
					errorSummary = webRequest.GetErrorSummary();
					text         = webRequest.TextResponse;
					isText       = !String.IsNullOrEmpty(text);
					
					if(!String.IsNullOrEmpty(text))
					{
						// A body that does not parse as problem details is only logged, leaving
						// networkingError null.
						if (CreativeModeJSONObject<CatapultProblemDetails>.DeserializeObject(text, out var problemDetails, true))
						{
							networkingError = new NetworkingError(problemDetails);
							GDbg.DebugLogError($"[Web Response] WebResponse encountered an error: \n{networkingError.ToString()}");
						}
						else
						{
							GDbg.DebugLogError($"[Web Response] WebResponse encountered an error and the result could not be deserialised as expected:\n {text}");
						}
					}
				}
				else
				{
					data = webRequest.ByteArrayResponse;
					if (dataOnly)
						return;

					if(!String.IsNullOrEmpty(webRequest.TextResponse))
					{
						isText = true;
						text   = webRequest.TextResponse;
					}
					
				}
			}

			public override string ToString()
			{
				return this.ToString(false);
			}

			/// <summary>
			/// With asJson set, text is reformatted through JToken, and if it cannot be parsed the
			/// raw text is shown after a notice.
			/// </summary>
			public string ToString(bool asJson) {

				string successString;

				if(!success) {
					successString = "FAILURE.";
					return SuccessAndResponseMessage(errorSummary);
				} 

				successString = "SUCCESS!";

				if(!isText) {
					return SuccessAndResponseMessage("Response is a byte[]");
				}
				
				if(asJson) {
					try {
						string successfulJsonParse = Newtonsoft.Json.Linq.JToken.Parse(text).ToString();
						return SuccessAndResponseMessage(successfulJsonParse);
					} catch {
						return SuccessAndResponseMessage("unable to parse as json.\n" + text);
					}
				}

				return SuccessAndResponseMessage(text);

				// The local function captures successString, so the label set before each return
				// is the one that gets printed.
				string SuccessAndResponseMessage(string s) {
					return $"{successString}\nResponse:\n{s}";
				}
			}

			/// <summary>
			/// When no error is attached, error is the default NetworkingError value and the method
			/// returns false.
			/// </summary>
			public bool HasNetworkingError(out NetworkingError error)
			{
				error = networkingError.GetValueOrDefault();
				return networkingError.HasValue;
			}

		}

		/// <summary>
		/// On failure it logs the exception together with the full JSON, sends a report and leaves
		/// parseData at default(T).
		/// </summary>
		public static bool TryParseJson<T>(string jsonString, out T parseData)
		{
			parseData = default(T);
			try
			{
				parseData = JsonConvert.DeserializeObject<T>(jsonString);
				return true;
			}
			catch (Exception e)
			{
				string message = "UGCNetworkAzure::TryParseJson unable to parse json: " + e.Message + e.StackTrace + "\n" + jsonString;
				GDbg.DebugLogError(message);
				FGReporting.SendReport(message);
				return false;
			}
		}

		/// <summary>
		/// Stores the handler on the parameters before anything is sent, so the request-creation
		/// coroutine can read it from requestData.
		/// </summary>
		public static void MakeRequest<T>(MonoBehaviour owner, T requestData, Func<T, IEnumerator> requestCreationMethod, ResponseHandler handler = null, bool isLoginRequired = true) where T : UGCNEndpointParameters
		{
			requestData.ResponseHandler = handler;
			if (isLoginRequired)
			{
				SendRequestIfLoggedIn(new WebRequestData<T>(owner, requestData, handler), requestCreationMethod);
			}
		}

		public static void MakeRequest(WebRequestDataNoParams requestData, Func<WebRequestDataNoParams, IEnumerator> requestCreationMethod, ResponseHandler handler, bool isLoginRequired = true)
		{
			requestData.handler = handler;
			if (isLoginRequired)
			{
				SendNoParamsRequestIfLoggedIn(requestData, requestCreationMethod);
			}
		}

		/// <summary>
		/// When popups are allowed, wraps the handler so that a failure first broadcasts a popup
		/// showing the response code. The original handler is then always called, on both success
		/// and failure.
		/// </summary>
		protected static ResponseHandler InjectResponseHandlerIntoErrorPopupResponseHandler(ResponseHandler handler, bool allowDefaultErrorPopups)
		{
			if (!allowDefaultErrorPopups)
				return handler;

			ResponseHandler popupHandler = new ResponseHandler((ResponseHandlerObject response) =>
			{
				if (response.Failed)
				{
					// Assumes the failed response is a WebResponse, which holds for the responses
					// SendWebRequest produces.
					WebResponse webResponse = (WebResponse)response.Response;
					CommonEvents.TriggerPopup popup = new CommonEvents.TriggerPopup
					{
						Title             = "catapult_connection_error_title",
						Message           = "popup_error_code_tag",
						MessageParameters = new[] { webResponse.responseCode.ToString() }
					};
					Events.Broadcaster.Instance.Broadcast(popup);
					GDbg.DebugLogError($"A network request failed with response code: {webResponse.responseCode}, error: {webResponse.errorSummary}, url: {webResponse.url}");
				}

				handler?.Invoke(response);
			});
			return popupHandler;
		}

		/// <summary>
		/// Example: a 503 response or a 408 response is recoverable, while a 404 is not. An
		/// ErrorText equal to RequestTimeoutError counts as recoverable whatever the code is.
		/// </summary>
		private static bool IsRecoverableError(IUGCWebRequest webRequest, WebResponse response)
		{
			long responseCode = response.responseCode;
			bool isRecoverableResponseCode = Array.IndexOf(_recoverableResponseCodes, responseCode) >= 0;
			bool isTimeout = webRequest.ErrorText == RequestTimeoutError || responseCode == _TimeoutResponseCode;
			return isTimeout || isRecoverableResponseCode;
		}

		/// <summary>
		/// Runs as a coroutine, so it must be started by a MonoBehaviour. Each attempt builds a new
		/// request through createWebRequestMethod, because a sent request cannot be reused and is
		/// disposed at the end of the using block.
		/// </summary>
		public static IEnumerator SendWebRequest([NotNull] Func<IUGCWebRequest> createWebRequestMethod, ResponseHandler responseHandler, ResponseOutcomeValue? forcedOutcome, bool allowDefaultErrorPopups = false, UGCNetworkRetryState retryState = null, int timeout = DefaultTimeout)
		{
			if (createWebRequestMethod == null)
				throw new Exception("Attempted to send a web request with no web request creation method specified");

			allowDefaultErrorPopups = true;

			// Without a retry state, a recoverable failure consumes the single attempt and ends
			// with an Error outcome.
			if (retryState == null)
				retryState = UGCNetworkRetryStateFactory.CreateStateWithoutRetries();

			ResponseOutcomeValue outcome  = ResponseOutcomeValue.Success;
			WebResponse          response = null;
			// Created once, outside the loop, so every retry of the same logical call carries the
			// same ActivityID header.
			string               activityId = Guid.NewGuid().ToString();
			IUGCWebRequest       webRequest = null;

			// Wrapped once, before the loop, so a popup is raised at most once, when the final
			// outcome is delivered.
			responseHandler = InjectResponseHandlerIntoErrorPopupResponseHandler(responseHandler, allowDefaultErrorPopups);

			while (retryState.NumRetriesRemaining >= 0)
			{
				response = null;

				using (webRequest = createWebRequestMethod?.Invoke())
				{
					webRequest.SetRequestHeader(_ActivityIDHeaderKey, activityId);
					webRequest.SetTimeout(timeout);
					LogDiagnostics(webRequest);

					// Suspends the coroutine until the request completes or the timeout set above
					// expires.
					yield return webRequest.SendWebRequest();

					response = new WebResponse(webRequest);
					// A forced timeout only adds a delay of fakeTimeoutDuration seconds after the
					// real response has arrived.
					ForceOutcome(forcedOutcome, response, out float fakeTimeoutDuration);
					if (fakeTimeoutDuration > 0f)
						yield return Rennelor.Tools.Utils.CoroutineUtils.WaitForSeconds.Get(fakeTimeoutDuration);

					// Yields the WebResponse object itself before it is classified.
					yield return response;

					bool isRecoverable = IsRecoverableError(webRequest, response);
					if (isRecoverable)
					{
						// Consumes a retry and waits the returned backoff before the next attempt.
						// If retries are now used up, the wait still happens before the Error is
						// reported.
						float waitDuration = retryState.ConsumeRetryGetWaitDuration();
						if (waitDuration > 0f)
							yield return Rennelor.Tools.Utils.CoroutineUtils.WaitForSeconds.Get(waitDuration);

						bool hasConsumedAllRetries = retryState.HasConsumedAllRetries;
						if (hasConsumedAllRetries)
						{
							outcome = ResponseOutcomeValue.Error;
							responseHandler?.Invoke(new ResponseHandlerObject(response, outcome));
							break;
						}
					}
					else
					{
						// Example: a 200 with no error text is a Success, while a 404, or any
						// attempt that carries error text, is an Error.
						bool isError = !String.IsNullOrEmpty(webRequest.ErrorText) || response.responseCode >= 400;
						if (isError)
						{
							outcome = ResponseOutcomeValue.Error;
							responseHandler?.Invoke(new ResponseHandlerObject(response, outcome));
						}
						else
						{
							outcome = ResponseOutcomeValue.Success;
							responseHandler?.Invoke(new ResponseHandlerObject(response, outcome));
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Only Timeout and Error change anything here. Timeout adds a fixed 30 second delay, and
		/// Error attaches a debug networking error and marks the response as unsuccessful.
		/// </summary>
		private static void ForceOutcome(ResponseOutcomeValue? forcedOutcome, WebResponse response, out float fakeTimeoutDuration)
		{
			fakeTimeoutDuration = 0f;

			if (forcedOutcome.HasValue && forcedOutcome.Value == ResponseOutcomeValue.Timeout)
			{
				GDbg.DebugLog("Web request forced to timeout from SRDebug menu");
				fakeTimeoutDuration = 30f;
			}

			if (forcedOutcome.HasValue && forcedOutcome.Value == ResponseOutcomeValue.Error)
			{
				GDbg.DebugLog("Web request forced to error from SRDebug menu");
				NetworkingError error = new NetworkingError(new CatapultProblemDetails { ErrorCode = 915000001, Title = "DEBUG" });
				response.networkingError = error;
				response.__DEBUG_success = false;
			}
		}

		/// <summary>
		/// Writes the URI, the method, the headers with Authorization masked, and up to
		/// MaxLoggingLength bytes of payload to the debug log.
		/// </summary>
		private static void LogDiagnostics(IUGCWebRequest webRequest)
		{
			if (webRequest == null)
			{
				GDbg.DebugLogWarning("SendWebRequest called with a null request");
				return;
			}

			StringBuilder stringBuilder = new StringBuilder("[Print Web Request Diagnostics Start]\n");
			stringBuilder.AppendFormat("URI          : {0}\n", webRequest.Uri);
			stringBuilder.AppendFormat("Method       : {0}\n", webRequest.Method);
			AppendRequestHeadersString(webRequest, stringBuilder);

			if (webRequest.PayloadContent != null)
			{
				stringBuilder.AppendFormat("Content Type : {0}\n", webRequest.ContentType);
				stringBuilder.AppendLine("Payload ====== START ======");
				ConvertByteArrayToSafeString(stringBuilder, webRequest.PayloadContent, MaxLoggingLength);
				stringBuilder.AppendLine("\nPayload ======  END  ======");
			}

			stringBuilder.AppendLine("[Print Web Request Diagnostics End]");
			GDbg.DebugLog(stringBuilder.ToString());
		}

		private static void AppendRequestHeadersString(IUGCWebRequest webRequest, StringBuilder stringBuilder)
		{
			stringBuilder.AppendLine("Headers      :");
			Dictionary<string, string> headers = webRequest?.Debug_GetRequestHeaders();
			if (headers == null)
			{
				stringBuilder.AppendLine("    null");
				return;
			}

			foreach (KeyValuePair<string, string> header in headers)
			{
				// The header name is matched case-insensitively, so the bearer token is never
				// written to the log.
				string value = string.Equals(header.Key, "Authorization", StringComparison.OrdinalIgnoreCase) ? "****" : header.Value;
				stringBuilder.AppendFormat("    {0} = {1}\n", header.Key, value);
			}
		}

		/// <summary>
		/// Keeps only \n, \r and bytes 32 to 126, dropping every other byte. Example: bytes 72, 0,
		/// 105 produce "Hi". With 10 bytes and a maxLength of 4, a Truncated line is written, then
		/// 4 filtered bytes, then " [...]".
		/// </summary>
		public static void ConvertByteArrayToSafeString(StringBuilder output, byte[] bytes, int maxLength = int.MaxValue)
		{
			int length = Math.Min(maxLength, bytes.Length);
			bool isTruncated = length < bytes.Length;
			if (isTruncated)
				output.AppendLine(Truncated);

			for (int i = 0; i < length; i++)
			{
				byte value = bytes[i];
				bool isPrintable = value == '\n' || value == '\r' || (value >= 32 && value < 127);
				if (isPrintable)
					output.Append((char)value);
			}

			if (isTruncated)
				output.Append(" [...]");
		}

		/// <summary>
		/// Example: a 6000-character response is written as the Truncated line, then the first 5000
		/// characters, then " [...]". A response of 5000 characters or fewer is appended unchanged.
		/// </summary>
		public static void SafeAppendResponse(StringBuilder stringBuilder, string response)
		{
			if (response.Length > MaxLoggingLength)
				stringBuilder.AppendLine(Truncated).Append(response.Substring(0, MaxLoggingLength)).Append(" [...]");
			else
				stringBuilder.Append(response);
		}

		public static void SetSessionToken(string sessionToken)
		{
			_sessionToken = sessionToken;
		}

		/// <summary>
		/// Returns the first IPv4 address of the local host, or null if it has only IPv6 or no
		/// addresses.
		/// </summary>
		public static string GetLocalIPAddress()
		{
			IPHostEntry hostEntry = Dns.GetHostEntry(Dns.GetHostName());
			foreach (IPAddress address in hostEntry.AddressList)
			{
				if (address.AddressFamily == AddressFamily.InterNetwork)
					return address.ToString();
			}
			return null;
		}

		public static void SetEnvironmentService(ServicesEnvironment environment)
		{
			_servicesEnvironment = environment;
		}

		/// <summary>
		/// Prefers an explicit LevelServiceUrl. Otherwise it builds the host from a fixed prefix
		/// plus the gateway server address, and that address is left empty when no environment is
		/// set.
		/// </summary>
		public static string GetConnectionIPAddress()
		{
			if (!string.IsNullOrEmpty(_servicesEnvironment?.LevelServiceUrl)) return _servicesEnvironment.LevelServiceUrl;
			return "https://level-" + (_servicesEnvironment != null ? _servicesEnvironment.GatewayServer.Address : string.Empty);
		}

		/// <summary>
		/// The path is joined with a single slash, so it should not start with one.
		/// </summary>
		public static string CreateRequestURL(string path)
		{
			return GetConnectionIPAddress() + "/" + path;
		}

		public static bool IsLoggedIn()
		{
			return !String.IsNullOrEmpty(_sessionToken);
		}

		/// <summary>
		/// Login is judged only by a non-empty session token. When there is none, the handler
		/// receives an Error outcome with a null response, and nothing is sent.
		/// </summary>
		private static void SendRequestIfLoggedIn<TParamsType>(WebRequestData<TParamsType> requestData, Func<TParamsType, IEnumerator> requestDelegate) where TParamsType : UGCNEndpointParameters
		{
			if (IsLoggedIn())
			{
				requestData.owner.StartCoroutine(requestDelegate(requestData.requestParams));
			}
			else
			{
				requestData.handler?.Invoke(new ResponseHandlerObject(null, ResponseOutcomeValue.Error));
				GDbg.DebugLogError("Request Failed: Not Logged in");
			}
		}

		/// <summary>
		/// Passes the whole request data object to the delegate, unlike the generic version, which
		/// passes only its parameters.
		/// </summary>
		public static void SendNoParamsRequestIfLoggedIn(WebRequestDataNoParams requestData, Func<WebRequestDataNoParams, IEnumerator> requestDelegate)
		{
			if (IsLoggedIn())
			{
				requestData.owner.StartCoroutine(requestDelegate(requestData));
			}
			else
			{
				requestData.handler?.Invoke(new ResponseHandlerObject(null, ResponseOutcomeValue.Error));
				GDbg.DebugLogError("Request Failed: Not Logged in");
			}
		}

		/// <summary>
		/// Called inside each request factory, so the token is read when the request is created,
		/// and a retry picks up a token that changed between attempts.
		/// </summary>
		private static void SetAuthHeader(IUGCWebRequest webRequest)
		{
			webRequest.SetRequestHeader("Authorization", "Bearer " + _sessionToken);
		}

		public static Func<IUGCWebRequest> CreateGetRequestFunc(string url)
		{
			return () =>
			{
				// Relies on the cast from UnityWebRequest to UGCUnityWebRequest being defined for
				// the result of UnityWebRequest.Get.
				UGCUnityWebRequest webRequest = (UGCUnityWebRequest)UnityWebRequest.Get(url);
				SetAuthHeader(webRequest);
				return webRequest;
			};
		}

		public static Func<IUGCWebRequest> CreatePostRequestFunc(string url, UGCNEndpointParameters parameters)
		{
			return () =>
			{
				SetupUGCUnityWebRequestToPostInfo(url, parameters, out UGCUnityWebRequest webRequest);
				return webRequest;
			};
		}

		public static Func<IUGCWebRequest> CreatePostRequestFunc(string url, byte[] bodyRaw)
		{
			return () =>
			{
				UGCUnityWebRequest webRequest = new UGCUnityWebRequest(url, "POST");
				webRequest.uploadHandler   = new UploadHandlerRaw(bodyRaw);
				webRequest.downloadHandler = new DownloadHandlerBuffer();
				webRequest.SetRequestHeader("Content-Type", ApplicationJSON);
				SetAuthHeader(webRequest);
				return webRequest;
			};
		}

		public static Func<IUGCWebRequest> CreatePostRequestFunc(string url, List<IMultipartFormSection> payload)
		{
			return () =>
			{
				UGCUnityWebRequest webRequest = (UGCUnityWebRequest)UnityWebRequest.Post(url, payload);
				SetAuthHeader(webRequest);
				return webRequest;
			};
		}

		public static Func<IUGCWebRequest> CreateHttpClientPostRequestFunc(string endpointUrl, MultipartFormDataContent content)
		{
			return () =>
			{
				// Uses an HttpClient-backed request built from the connection address and
				// endpoint, rather than a UnityWebRequest. The same content instance is attached
				// on every call of the factory.
				UGCHttpClientWebRequest webRequest = new UGCHttpClientWebRequest(GetConnectionIPAddress(), endpointUrl, HttpMethod.Post);
				webRequest.Request.Content = content;
				SetAuthHeader(webRequest);
				return webRequest;
			};
		}

		public static Func<IUGCWebRequest> CreatePutRequestFunc(string url, byte[] payload)
		{
			return () =>
			{
				UGCUnityWebRequest webRequest = (UGCUnityWebRequest)UnityWebRequest.Put(url, payload);
				SetAuthHeader(webRequest);
				return webRequest;
			};
		}

		public static Func<IUGCWebRequest> CreatePutRequestFunc(string url, List<IMultipartFormSection> payload)
		{
			return () =>
			{
				UGCUnityWebRequest webRequest = UGCUnityWebRequestStaticExtensions.Put(url, payload);
				SetAuthHeader(webRequest);
				return webRequest;
			};
		}

		public static Func<IUGCWebRequest> CreateGetTextureRequestFunc(string url)
		{
			return () =>
			{
				// No Authorization header is set, so the texture URL has to be reachable without
				// the session token.
				UGCUnityWebRequest webRequest = (UGCUnityWebRequest)UnityWebRequestTexture.GetTexture(url);
				webRequest.downloadHandler = new DownloadHandlerTexture();
				return webRequest;
			};
		}

		public static Func<IUGCWebRequest> CreatePatchRequestFunc(string url, UGCNEndpointParameters parameters, byte[] bodyRaw)
		{
			return () =>
			{
				UGCUnityWebRequest webRequest = new UGCUnityWebRequest(url, "PATCH");
				webRequest.uploadHandler   = new UploadHandlerRaw(bodyRaw);
				webRequest.downloadHandler = new DownloadHandlerBuffer();
				webRequest.SetRequestHeader("Content-Type", ApplicationJSON);
				SetAuthHeader(webRequest);
				return webRequest;
			};
		}

		public static Func<IUGCWebRequest> CreateGetStringRequestFunc(string url)
		{
			return () =>
			{
				// No Authorization header is set here, and the request uses the default method of
				// that constructor.
				UGCUnityWebRequest webRequest = new UGCUnityWebRequest(url) { downloadHandler = new DownloadHandlerBuffer() };
				return webRequest;
			};
		}

		/// <summary>
		/// Replaces the upload handler that UnityWebRequest.Post created with the raw UTF-8 bytes
		/// of the JSON, so the body is sent as-is under an application/json Content-Type.
		/// </summary>
		protected static void SetupUGCUnityWebRequestToPostInfo<T>(string url, T infoToJsonConvert, out UGCUnityWebRequest webRequest)
		{
			string json = JsonConvert.SerializeObject(infoToJsonConvert);
			webRequest = (UGCUnityWebRequest)UnityWebRequest.Post(url, json);
			byte[] bodyRaw = new UTF8Encoding().GetBytes(json);
			webRequest.uploadHandler   = new UploadHandlerRaw(bodyRaw);
			webRequest.downloadHandler = new DownloadHandlerBuffer();
			webRequest.SetRequestHeader("Content-Type", ApplicationJSON);
			SetAuthHeader(webRequest);
		}

		/// <summary>
		/// Checks in order for a null handler or response, a failed outcome, a non-WebResponse
		/// payload, and JSON that cannot be parsed. Each failure logs, reports and calls onError
		/// with the original handler object, which may be null, and only a response passing all
		/// four checks reaches onSuccess.
		/// </summary>
		public static void ResponseHandler<T>(ResponseHandlerObject handler, Action<T> onSuccess, Action<ResponseHandlerObject> onError, string className, [CallerMemberName] string methodName = "")
		{
			if (handler == null || handler.Response == null)
			{
				LogError("response is null", className, methodName);
				onError?.Invoke(handler);
				return;
			}

			if (handler.Failed)
			{
				LogError($"response outcome {handler.ResponseOutcome}", className, methodName);
				onError?.Invoke(handler);
				return;
			}

			WebResponse response = handler.Response as WebResponse;
			if (response == null)
			{
				LogError($"response is not the expected type, response outcome {handler.ResponseOutcome}", className, methodName);
				onError?.Invoke(handler);
				return;
			}

			if (!TryParseJson(response.text, out T result))
			{
				LogError("can't parse response", className, methodName);
				onError?.Invoke(handler);
				return;
			}

			GDbg.DebugLog(className + " network request successful in " + methodName + ": " + response.text);
			onSuccess?.Invoke(result);
		}

		/// <summary>
		/// Each failure is both logged locally and sent through FGReporting.
		/// </summary>
		private static void LogError(string reason, string className, string methodName)
		{
			string message = "[" + className + "] Network request failed in [" + methodName + "]: " + reason;
			GDbg.DebugLogError(message);
			FGReporting.SendReport(message);
		}
	}
}
