#if UNITY_2018_3_OR_NEWER
using System.Collections;
using UnityEngine.Networking;
using UnityEngine.Assertions;
using DownloadHandlerBuffer = UnityEngine.Networking.DownloadHandlerBuffer;
#endif

namespace Catapult.Network.Http
{
	public class UnityHttpWrapper : IHttpWrapper
	{
		private readonly int _timeoutInSecs;

		public UnityHttpWrapper(Connections.Config.HttpConfig httpConfig)
		{
			_timeoutInSecs = httpConfig.TimeoutInSecs;
		}

		public object CreateRequest(string uri, string httpMethod)
		{
			return new UnityWebRequest(uri, httpMethod) {downloadHandler = new DownloadHandlerBuffer(), timeout = _timeoutInSecs};
		}

		public void ConfigureHeaders(object requestObject, IHttpHeaderProvider headerProvider, bool requestHasBody)
		{
			if (requestHasBody)
			{
				headerProvider.AddJsonContentHeader();
			}

			headerProvider.AddHeadersToUnityWebRequest((UnityWebRequest) requestObject);
		}

		public void ConfigureBody(object requestObject, byte[] bodyBytes)
		{
			((UnityWebRequest) requestObject).uploadHandler = new UploadHandlerRaw(bodyBytes);
		}

		public IEnumerator SendRequestRoutine(
			object requestObject,
			HttpRawResponse refResponse)
		{
			var requestObjectCast = (UnityWebRequest) requestObject;

			var requestOp = requestObjectCast.SendWebRequest();
			yield return requestOp;

			Assert.IsTrue(requestOp.isDone);

			refResponse.StatusCode = (int) requestObjectCast.responseCode;
			refResponse.Headers = requestObjectCast.GetResponseHeaders();
			refResponse.Body = requestObjectCast.downloadHandler.text;
			refResponse.ErrorString = requestObjectCast.error;
			refResponse.ErrorType = CheckRequestForErrors(requestObjectCast);

			requestObjectCast.Dispose();
		}

		private static HttpRawResponse.ErrorTypes? CheckRequestForErrors(UnityWebRequest requestObject)
		{
			switch (requestObject.result)
			{
				case UnityWebRequest.Result.ConnectionError:
					return HttpRawResponse.ErrorTypes.Network;
				case UnityWebRequest.Result.ProtocolError:
				case UnityWebRequest.Result.DataProcessingError:
					return HttpRawResponse.ErrorTypes.Response;
				case UnityWebRequest.Result.InProgress:
				case UnityWebRequest.Result.Success:
					return null;
				default:
					throw new System.NotImplementedException($"Unhandled UnityWebRequest.Result: '{requestObject.result}'");
			}
		}
	}
}
