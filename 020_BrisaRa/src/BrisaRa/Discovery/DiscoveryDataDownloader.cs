/*
 * Sends round pool download requests through UGCNetworkAzure and passes each response to the
 * caller's callbacks. The public methods supply the DiscoveryManager singleton as the owning
 * MonoBehaviour and forward to private overloads. Those overloads build a parameter object and
 * give it, with a request factory, to UGCNetworkAzure.MakeRequest, then hand the response to
 * UGCNetworkAzure.ResponseHandler along with this class and method name.
 */
using FG.Common;
using FG.Common.CMS;
using FG.Common.UGCNetworking;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using System;
using System.Collections.Generic;
using Catapult.Network.RemoteServices;
using UnityEngine;

namespace BrisaRa.Discovery
{
    public class DiscoveryDataDownloader : BaseConnectionRemoteService, IDiscoveryDataDownloader<PagedRoundPoolDto, RoundPoolDto, ResponseHandlerObject>
    {
        /// <summary>
        /// Fetches one pool a page at a time: with the defaults the request asks for page 0 holding
        /// up to 50 entries, and both callbacks may be left null.
        /// </summary>
        public void DownloadRoundPool(string roundPoolId, Action<PagedRoundPoolDto> onSuccess = null, Action<ResponseHandlerObject> onError = null, int page = 0, int pageSize = 50)
        {
            DownloadRoundPool(DiscoveryManager.Instance, roundPoolId, page, pageSize, onSuccess, onError);
        }

        public void DownloadRoundPools(List<string> roundPoolIds, Action<IList<RoundPoolDto>> onSuccess = null, Action<ResponseHandlerObject> onError = null)
        {
            DownloadRoundPools(DiscoveryManager.Instance, roundPoolIds, onSuccess, onError);
        }

        private void DownloadRoundPool(MonoBehaviour owner, string roundPoolId, int page, int pageSize, Action<PagedRoundPoolDto> onSuccess, Action<ResponseHandlerObject> onError)
        {
            var requestParameter = new RoundPoolParameter(roundPoolId, page, pageSize);

            UGCNetworkAzure.MakeRequest(owner, requestParameter, UGCNetworkRequests.CreateDownloadRoundPoolRequest,
                handler =>
                {
                    UGCNetworkAzure.ResponseHandler(handler, onSuccess, onError, nameof(DiscoveryDataDownloader), nameof(DownloadRoundPool));
                }, true);
        }

        private void DownloadRoundPools(MonoBehaviour owner, List<string> roundPoolIds, Action<List<RoundPoolDto>> onSuccess, Action<ResponseHandlerObject> onError)
        {
            // A null or empty id list sends no request; the error callback gets a null response
            // object instead, and NullSafeInvoke tolerates a missing callback.
            if (roundPoolIds.IsNullOrEmpty())
            {
                GDbg.DebugLogError($"[{nameof(DiscoveryDataDownloader)}][{nameof(DownloadRoundPools)}] No round pools to download.");
                onError.NullSafeInvoke(null);
            }
            else
            {
                var requestParameter = new RoundPoolsParameter(roundPoolIds);

                UGCNetworkAzure.MakeRequest(owner, requestParameter, UGCNetworkRequests.CreateDownloadRoundPoolsRequest,
                    handler => { UGCNetworkAzure.ResponseHandler(handler, onSuccess, onError, nameof(DiscoveryDataDownloader), nameof(DownloadRoundPools)); }, true);
            }
        }
    }
}
