/*
 * Declares callback-based downloads. One round pool is fetched by id with a page and page size and
 * reported as T, or several are fetched by id list and reported as a list of U; failures report V.
 */
using System;
using System.Collections.Generic;
using Catapult.Network.RemoteServices;

namespace BrisaRa.Discovery
{
    public interface IDiscoveryDataDownloader<T, U, V> : IConnectionRemoteService
    {
        void DownloadRoundPool(string roundPoolId, Action<T> onSuccess, Action<V> onError, int page, int pageSize);
        void DownloadRoundPools(List<string> roundPoolIds, Action<IList<U>> onSuccess, Action<V> onError );
    }
}
