/*
 * Downloads a player-made level by share code and optional version through UGCNetworkAzure,
 * running the request on the given MonoBehaviour, and reports the result to a single callback.
 * Only one request can be pending at a time: a call made while one is in progress is logged and
 * dropped, and its callback is never invoked. Each outcome except a null response invokes the
 * callback, with the level on success or null on failure, and then Clean resets the state so
 * another request can start.
 */
using MIVAREX.Utility;
using System;
using UnityEngine;

namespace FG.Common.UGCNetworking
{
    public class FragglePlobbiesRequestUtil
    {
        private readonly MonoBehaviour _parentMonoBehaviour;
        private Action<object, ResponseOutcomeValue> _responseAction;
        private bool _requestInProgress = false;
        private LevelInfoDto _lastLevelLoaded = null;

        public FragglePlobbiesRequestUtil(MonoBehaviour parentMonoBehaviour)
        {
            _parentMonoBehaviour = parentMonoBehaviour;
        }

        /// <summary>
        /// Resets every field so the next LoadPlayerLevel can start.
        /// </summary>
        private void Clean()
        {
            _lastLevelLoaded = null;
            _requestInProgress = false;
            _responseAction = null;
        }

        public void LoadPlayerLevel(string shareCode, int? version, Action<object, ResponseOutcomeValue> onLevelLoadAction)
        {
            if (_requestInProgress)
            {
                GDbg.DebugLog($"[FragglePlobbiedRequestUtil] Request in progress. Please wait");
                return;
            }

            // The flag is set before the request is made, so a second call made before the
            // response arrives is rejected.
            Clean();
            _responseAction = onLevelLoadAction;
            _requestInProgress = true;

            var downloadParameters = new DownloadLevelParameters(shareCode, version);
            UGCNetworkAzure.MakeRequest(_parentMonoBehaviour, downloadParameters, UGCNetworkRequests.CreateDownloadLevelRequest, OnLevelLoad);
        }

        private void OnLevelLoad(ResponseHandlerObject responseObject)
        {
            // With no response object the state is reset without invoking the callback.
            if (responseObject == null)
            {
                Clean();
                GDbg.DebugLogError($"[FragglePlobbiedRequestUtil] There is no response object!");
                return;
            }

            // A failed response passes a null level and the response outcome to the callback.
            if (responseObject.Failed)
            {
                _responseAction.Invoke(null, responseObject.ResponseOutcome);
                Clean();
                GDbg.DebugLogError($"[FragglePlobbiedRequestUtil] Could not get published level from server: TIMEOUT");
            }
            else if (responseObject.Response is UGCNetworkAzure.WebResponse webResponse)
            {
                if (!webResponse.success)
                {
                    _responseAction.Invoke(null, responseObject.ResponseOutcome);
                    Clean();
                    GDbg.DebugLogError($"[FragglePlobbiedRequestUtil] Could not get published level from server: {webResponse.errorSummary}");
                }
                else
                {
                    try
                    {
                        // The level JSON is parsed inside the try block, so a parse exception
                        // reaches the catch block, which reports a null level.
                        FakeableData.FakeableLevelJsonRoot createLevelResult = new FakeableData.FakeableLevelJsonRoot(CreativeModeJSONObject<LevelJsonRoot>.DeserializeObject(webResponse.text, true), _parentMonoBehaviour);
                        // GetData can deliver the data later; the request stays in progress until
                        // this callback runs Clean.
                        createLevelResult.GetData(data =>
                        {
                            GDbg.DebugLog($"[FragglePlobbiedRequestUtil] {webResponse.text}");

                            _lastLevelLoaded = data.Level;
                            // The callback runs before Clean, so a new request started from inside
                            // the callback is rejected because the in-progress flag is still set.
                            _responseAction.Invoke(data.Level, responseObject.ResponseOutcome);
                            Clean();
                        });
                    }
                    catch (Exception e)
                    {
                        _responseAction.Invoke(null, responseObject.ResponseOutcome);
                        Clean();
                        GDbg.DebugLogError("[FragglePlobbiedRequestUtil] " + e.Message);
                    }
                }
            }
            else
            {
                // A response of any other type is treated as a failure with a null level.
                _responseAction.Invoke(null, responseObject.ResponseOutcome);
                Clean();
                GDbg.DebugLogError($"[FragglePlobbiedRequestUtil] Failed to cast result to UGCNetworkAzure.WebResponse {responseObject.Response}");
            }
        }

    }
}
