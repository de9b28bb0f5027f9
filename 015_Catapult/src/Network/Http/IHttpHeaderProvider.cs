/*
 * Collects request headers, then writes them onto a UnityWebRequest or returns them as a
 * name-to-value dictionary.
 */
using System.Collections.Generic;
using UnityEngine.Networking;

namespace Catapult.Network.Http
{
    public interface IHttpHeaderProvider
    {
        void AddAuthorizationHeader(string token);
        void AddJsonContentHeader();

        void AddHeadersToUnityWebRequest(                       UnityWebRequest request     );
        Dictionary<string,string> GetHeaders(                                               );
    }
}
