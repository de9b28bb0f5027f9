/*
 * Builds request headers in a dictionary and copies them onto a UnityWebRequest. The auth provider
 * adds a bearer token only while one is set, writing it into a header provider that is then
 * applied to the request, and HttpUtils supplies the default login error policy.
 */
using System.Collections.Generic;
using UnityEngine.Networking;

namespace Catapult.Network.Http
{
    /// <summary>
    /// Collects the headers of one request and puts them on the UnityWebRequest.
    /// </summary>
    public class HttpHeaderProvider : IHttpHeaderProvider
    {
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();

        public void AddAuthorizationHeader(string token)
        {
            // Keyed by name, so a second call replaces the first token; a null token passed
            // directly still yields "Bearer ".
            _headers["Authorization"] = "Bearer " + token;
        }

        public void AddJsonContentHeader()
        {
            _headers["Content-Type"] = "application/json";
        }

        public void AddHeadersToUnityWebRequest(UnityWebRequest request)
        {
            foreach (var header in _headers)
            {
                request.SetRequestHeader(header.Key, header.Value);
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made through it show up in later
        /// AddHeadersToUnityWebRequest calls.
        /// </summary>
        public Dictionary<string, string> GetHeaders()
        {
            return _headers;
        }
    }

    /// <summary>
    /// Holds the session token and adds it to requests that need auth.
    /// </summary>
    public class HttpAuthProvider : IHttpAuthProviderInternal
    {
        private string _token;

        public bool HasToken => !string.IsNullOrEmpty(_token);

        public void AddHeader(IHttpHeaderProvider headerProvider)
        {
            // A null or empty token adds nothing, so such requests go out without Authorization.
            if (HasToken) headerProvider.AddAuthorizationHeader(_token);
        }

        public void SetToken(string token)
        {
            _token = token;
        }

        public void ClearToken()
        {
            _token = null;
        }
    }

    public static class HttpUtils
    {
        public static ErrorHandling.HttpErrorHandlingPolicy GetDefaultLoginErrorHandlingPolicy()
        {
            // Each call creates a new policy and new step instances, with the steps in this order.
            return new ErrorHandling.HttpErrorHandlingPolicy(new List<ErrorHandling.Steps.IHttpErrorHandlingStep>
            {
                new ErrorHandling.Steps.PlayerIsBannedHttpErrorHandlingStep(),
                new ErrorHandling.Steps.RateLimitExceededHttpErrorHandlingStep(),
                new ErrorHandling.Steps.ServiceUnavailableHttpErrorHandlingStep()
            });
        }
    }
}
