/*
 * Measures connection quality to game server regions and keeps the latest results for matchmaking
 * to use. A check moves from Idle through Discovery (find the servers for the fleet) and Ping
 * (measure each one) back to Idle. It is driven by Update, which pumps both async wrappers and
 * starts periodic checks. Accepted results become the accurate set and are saved to player prefs,
 * then reloaded as the fallback set in the next session. A region the user picked in settings
 * overrides all measured results. Event handlers are registered in the constructor and must be
 * removed through Dispose.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using static CatapultAnalyticsClient.Matchmaking;
using UnityEngine;

namespace BrisaRa.Qos
{
	public class QosManager : IDisposable
    {
        /// <summary>
        /// Wrapper so the list can go through JsonUtility, which serializes a top-level object
        /// rather than a bare list.
        /// </summary>
        [Serializable]
        private struct SerializableQosResults
        {
            public List<QosResultMultiplay> Results;

            public SerializableQosResults(List<QosResultMultiplay> qosResults)
            {
                Results = qosResults;
            }
        }

        /// <summary>
        /// Player prefs key holding the JSON of the last accepted results, read back at
        /// construction as the fallback set.
        /// </summary>
        private const string FallbackResultsPrefsKey = "QosManagerFallbackResults";
        //How good results have to be compared to the last good results list
        private const float ValidResultsRequirementFactor = 0.8f;

        /// <summary>
        /// A check started within this window after a successful discovery skips discovery and
        /// pings the cached _servers again.
        /// </summary>
        private static readonly TimeSpan CacheServersForTime = TimeSpan.FromMinutes(20);
        private static readonly TimeSpan PeriodicCheckInterval = TimeSpan.FromMinutes(5);
        /// <summary>
        /// Used after a cancelled check, a failed discovery or rejected results, so a retry comes
        /// sooner than the normal 5 minutes.
        /// </summary>
        private static readonly TimeSpan PeriodicCheckIntervalAfterFailure = TimeSpan.FromMinutes(2.5);
        //How frequently the QoS check can be triggered
        private static readonly TimeSpan MinTimeBetweenChecks = TimeSpan.FromMinutes(2);

        /// <summary>
        /// A check runs Discovery then Ping, or only Ping when cached servers are still fresh;
        /// every path ends back at Idle.
        /// </summary>
        public enum State
        {
            Idle,
            Discovery,
            Ping
        }

        /// <summary>
        /// GetResultsType returns these in priority order: user selection first, then accurate,
        /// then fallback, then None.
        /// </summary>
        public enum ResultsType
        {
            None,
            Fallback,
            Accurate,
            SelectedByUser
        }

        public State CurrentState { get; private set; }

        public bool IsIdle => CurrentState == State.Idle;

        /// <summary>
        /// Null outside the Discovery state; otherwise the wrapper's own sub-state, used in log
        /// messages.
        /// </summary>
        public Unity.Networking.QoS.DiscoveryState? DiscoverySubState => CurrentState == State.Discovery ? _discoveryWrapper.DiscoveryState : (Unity.Networking.QoS.DiscoveryState?)null;

        /// <summary>
        /// The choice is stored as a CMS id in the graphics settings; any non-null id overrides
        /// measured results.
        /// </summary>
        public bool HasUserSelectedRegion => _playerProfile.GraphicsSettings?.ServerRegionCmsId != null;

        /// <summary>
        /// These two lists are parallel: the popup option at index i maps to the region data at
        /// index i. They are filled lazily by the popup and emptied when CMS data is parsed again.
        /// </summary>
        private List<FG.Common.CMS.SettingsMultiplayRegion> _serverRegionDataList = new List<FG.Common.CMS.SettingsMultiplayRegion>();
        private List<string> _serverRegionStringIds = new List<string>();

        private PlayerProfile _playerProfile;

        private QosDiscoveryAsyncWrapper _discoveryWrapper;
        private QosPingAsyncWrapper _pingWrapper;

        private Events.EventSystem.Handle _cmsDataParsedEventHandler;
        private Events.EventSystem.Handle _togglePeriodicEventHandler;
        private Events.EventSystem.Handle _triggerEventHandler;
        private Events.EventSystem.Handle _cancelEventHandler;

        private bool _periodicChecksEnabled;
        private CancellationTokenSource _cancelToken;

        /// <summary>
        /// Set only when discovery returns at least one server, so an empty discovery forces
        /// discovery again on the next check.
        /// </summary>
        private DateTime? _lastDiscoveredServersAtTime;
        /// <summary>
        /// Set only when results are accepted, so rejected or cancelled checks do not count toward
        /// MinTimeBetweenChecks.
        /// </summary>
        private DateTime? _lastResultsAtTime;
        private DateTime? _nextPeriodicCheckAtTime;

        private Unity.Networking.QoS.QosServer[] _servers;
        private IList<QosResultMultiplay> _accurateResults;
        /// <summary>
        /// Highest valid-result count among accepted result sets; new results must reach 80% of it.
        /// Only the debug clear resets it to zero.
        /// </summary>
        private int _maxValidAccurateResultsReceived;
        /// <summary>
        /// Only loaded from prefs or cleared by debug; results accepted in this session are saved
        /// for the next session rather than written here.
        /// </summary>
        private IList<QosResultMultiplay> _fallbackResults;

        /// <summary>
        /// Shared by every log-string build, so each build clears it first.
        /// </summary>
        private StringBuilder _resultsLoggingStringBuilder = new StringBuilder();

        Events.EventSystem.Handle _debugClearResultsEventHandler;
        Events.EventSystem.Handle _debugForceCheckEventHandler;
        Events.EventSystem.Handle _debugShowRegionSelectPopupEventHandler;

        public QosManager(PlayerProfile playerProfile)
        {
            _playerProfile = playerProfile;

            _cmsDataParsedEventHandler = Events.Broadcaster.Instance.Register<FG.Common.CMS.CMSDataParsedEvent>(HandleCmsDataParsed);
            _togglePeriodicEventHandler = Events.Broadcaster.Instance.Register<TogglePeriodicQosChecks>(TogglePeriodicQosChecks);
            _triggerEventHandler = Events.Broadcaster.Instance.Register<TriggerQosCheck>(ManualTriggerQosCheck);
            _cancelEventHandler = Events.Broadcaster.Instance.Register<CancelQosCheck>(Cancel);

            // Loading happens before any check can run, so GetQosResults and GetResultsType can
            // offer last session's data straight away.
            LoadFallbackResultsFromPreviousSession();

            _debugClearResultsEventHandler = Events.Broadcaster.Instance.Register<FGDebug.GlobalDebug.DebugClearQosResults>(Debug_ClearResults);
            _debugForceCheckEventHandler = Events.Broadcaster.Instance.Register<FGDebug.GlobalDebug.DebugForceTriggerQosCheck>(Debug_ForceQosCheck);
            _debugShowRegionSelectPopupEventHandler = Events.Broadcaster.Instance.Register<FGDebug.GlobalDebug.DebugShowRegionSelectionPopupEvent>(Debug_ShowRegionSelectPopup);
            
        }

        /// <summary>
        /// Must be called regularly, because periodic checks are started only from here.
        /// </summary>
        public void Update()
        {
            _discoveryWrapper?.Update();
            _pingWrapper?.Update();

            CheckToTriggerPeriodicQosCheck();
        }

        public void Dispose()
        {
            _discoveryWrapper?.Dispose();
            _pingWrapper?.Dispose();

            Events.Broadcaster.Instance.Deregister(_cmsDataParsedEventHandler);
            Events.Broadcaster.Instance.Deregister(_togglePeriodicEventHandler);
            Events.Broadcaster.Instance.Deregister(_triggerEventHandler);
            Events.Broadcaster.Instance.Deregister(_cancelEventHandler);
            Events.Broadcaster.Instance.Deregister(_debugClearResultsEventHandler);
            Events.Broadcaster.Instance.Deregister(_debugForceCheckEventHandler);
            Events.Broadcaster.Instance.Deregister(_debugShowRegionSelectPopupEventHandler);
        }

        /// <summary>
        /// Clearing the region lists makes the next popup rebuild them from the newly parsed CMS
        /// data. The discovery wrapper can only exist after this event, and StartServerDiscovery
        /// asserts that it does.
        /// </summary>
        private void HandleCmsDataParsed(FG.Common.CMS.CMSDataParsedEvent evt)
        {
            _serverRegionDataList.Clear();
            _serverRegionStringIds.Clear();

            CheckToCreateQosDiscoveryWrapper();
        }

        /// <summary>
        /// The fleet id is read only when the wrapper is first created; later CMS parses keep the
        /// existing wrapper and its fleet.
        /// </summary>
        private void CheckToCreateQosDiscoveryWrapper()
        {
            if (_discoveryWrapper != null)
                return;

            var fleetId = CMSGlobalSettings.QosFleetId;

            _discoveryWrapper = new QosDiscoveryAsyncWrapper(fleetId);
        }

        /// <summary>
        /// Enabling schedules the next check 5 minutes out. Disabling leaves the old time in place,
        /// but CheckToTriggerPeriodicQosCheck ignores it while disabled.
        /// </summary>
        private void TogglePeriodicQosChecks(TogglePeriodicQosChecks toggleEvent)
        {
            Debug.Log("[QosManager] Periodic checks toggled - " + toggleEvent.Enabled);

            _periodicChecksEnabled = toggleEvent.Enabled;

            CheckToSetNextPeriodicCheckTime(PeriodicCheckInterval);
        }

        /// <summary>
        /// If TryTriggerQosCheck refuses because the last results are too recent, the schedule is
        /// not moved, so the attempt repeats on every Update until the 2-minute gap has passed.
        /// </summary>
        private void CheckToTriggerPeriodicQosCheck()
        {
            if (!_periodicChecksEnabled || !_nextPeriodicCheckAtTime.HasValue || CurrentState != State.Idle)
                return;

            if(DateTime.UtcNow >= _nextPeriodicCheckAtTime)
            {
                TryTriggerQosCheck();
            }
        }

        private void ManualTriggerQosCheck(TriggerQosCheck triggerEvent)
        {
            TryTriggerQosCheck();
        }

        /// <summary>
        /// Returns false when a check is already running, or when accepted results are under 2
        /// minutes old. For example, results at 10:00 refuse a trigger at 10:01 but allow one at
        /// 10:02. On success the check runs asynchronously and ends in OnQosCheckFinished.
        /// </summary>
        public bool TryTriggerQosCheck()
        {
            Debug.Log("[QosManager] Attempting to trigger check");

            if(CurrentState != State.Idle)
            {
                Debug.Log($"[QosManager] Check already active, state is: {CurrentState}, discoverySubState is: {DiscoverySubState}");
                return false;
            }

            if(_lastResultsAtTime != null && DateTime.UtcNow - _lastResultsAtTime < MinTimeBetweenChecks)
            {
                Debug.Log($"[QosManager] Check skipped, as we did one too recently: {DateTime.UtcNow - _lastResultsAtTime}");
                return false;
            }

            Debug.Log("[QosManager] Triggering check");

            // A fresh token for each check; the wrappers do not receive it, and it is only read in
            // their completion callbacks.
            _cancelToken = new CancellationTokenSource();
            
            // For example, with servers discovered 15 minutes ago the check only pings; at 20
            // minutes or more, or if there was never a discovery, it discovers first.
            var needToDiscoverServers = _lastDiscoveredServersAtTime == null || DateTime.UtcNow - _lastDiscoveredServersAtTime >= CacheServersForTime;

            if (needToDiscoverServers)
            {
                StartServerDiscovery();
            }
            else
            {
                StartPingingServers();
            }

            //Bump periodic check, failure to do so may result in spamming checks
            CheckToSetNextPeriodicCheckTime(PeriodicCheckInterval);

            return true;
        }

        /// <summary>
        /// Only sets the flag; the running discovery or ping still completes, and its callback then
        /// ends the check with the failure interval.
        /// </summary>
        private void Cancel(CancelQosCheck cancelEvent)
        {
            if(_cancelToken == null)
            {
                Debug.Log("[QosManager] Cancel ignored as _cancelToken is null");
                return;
            }

            if (_cancelToken.IsCancellationRequested)
            {
                Debug.Log("[QosManager] Cancel ignored as cancellation has already been requested");
                return;
            }

            Debug.Log("[QosManager] Cancel called on the cancellation token");

            _cancelToken.Cancel();
        }

        private void StartServerDiscovery()
        {
            MIVAREX.Utility.GDbg.assert(_discoveryWrapper != null, "[QosManager].StartServerDiscovery _discoveryWrapper is null. This may indicate an earlier error or race condition. Possibly CMS is not ready?");

            Debug.Log("[QosManager] Starting server discovery");

            // The state must be set before Start so that CheckToTriggerPeriodicQosCheck and
            // TryTriggerQosCheck see a busy manager.
            CurrentState = State.Discovery;
            _discoveryWrapper.Start(0, (servers) =>
            {
                // OnQosCheckFinished sets the token to null, so a null token here is also treated
                // as a cancelled check.
                if (_cancelToken == null || _cancelToken.IsCancellationRequested)
                {
                    Debug.Log("[QosManager] Server discovery cancelled");
                    OnQosCheckFinished(PeriodicCheckIntervalAfterFailure);
                    return;
                }

                // Servers are stored even when empty, but the discovery time is not updated, so
                // the next check discovers again.
                _servers = servers;
                if (_servers == null || _servers.Length == 0)
                {
                    Debug.LogError("[QosManager] Server discovery failed - No servers found for " + _discoveryWrapper.FleetId);
                    // A discovery failure is reported as a failed results event with no results
                    // attached.
                    MatchmakingQosResultsEvent.TrackEvent(null, GetUserSelectedMultiplayRegionId(), false);
                    OnQosCheckFinished(PeriodicCheckIntervalAfterFailure);
                    return;
                }

                _lastDiscoveredServersAtTime = DateTime.UtcNow;

                StartPingingServers();
            });
        }

        /// <summary>
        /// Requires _servers to be filled, either by the discovery just finished or by one within
        /// CacheServersForTime.
        /// </summary>
        private void StartPingingServers()
        {
            Debug.Log($"[QosManager] Starting to ping {_servers.Length} servers");

            CurrentState = State.Ping;
            _pingWrapper = new QosPingAsyncWrapper(_servers);
            _pingWrapper.Start((qosResults) =>
            {
                if (_cancelToken == null || _cancelToken.IsCancellationRequested)
                {
                    Debug.Log("[QosManager] Pinging cancelled");
                    OnQosCheckFinished(PeriodicCheckIntervalAfterFailure);
                    return;
                }

                // The debug flag nulls the results, so validation rejects them and the failure
                // path can be exercised.
                if(FGDebug.GlobalDebug.DebugForceQosError)
                {
                    qosResults = null;
                }

                Debug.Log($"[QosManager] Pinging finished");

                var userSelectedRegionId = GetUserSelectedMultiplayRegionId();

                TimeSpan nextCheckInterval;

                // The valid count returned here also feeds RegisterQosResults, where it may raise
                // the 80% baseline.
                var canUseResults = ValidateQosResults(qosResults, out int validResultCount);
                if (canUseResults)
                {
                    MatchmakingQosResultsEvent.TrackEvent(qosResults, userSelectedRegionId, true);

                    nextCheckInterval = PeriodicCheckInterval;

                    RegisterQosResults(qosResults, validResultCount);
                }
                else
                {
                    Debug.LogWarning("[QosManager] Results were rejected because not enough passed validation");
                    nextCheckInterval = PeriodicCheckIntervalAfterFailure;
                    MatchmakingQosResultsEvent.TrackEvent(qosResults, userSelectedRegionId, false);
                }

                // The ping wrapper is released only on this completed path; each check creates a
                // new one.
                _pingWrapper.Dispose();
                _pingWrapper = null;

                OnQosCheckFinished(nextCheckInterval);
            }, 0);
        }

        /// <summary>
        /// Replaces the accurate set, resets the throttle timestamp, raises the baseline when this
        /// set has more valid results, and saves the set to prefs for the next session.
        /// </summary>
        private void RegisterQosResults(IList<QosResultMultiplay> qosResults, int validResultCount)
        {
            _accurateResults = qosResults;
            _lastResultsAtTime = DateTime.UtcNow;

            if(validResultCount > _maxValidAccurateResultsReceived)
            {
                Debug.Log($"[QosManager] Increasing max valid accurate results received to {validResultCount}");
                _maxValidAccurateResultsReceived = validResultCount;
            }

            // The `as` cast gives null for any IList that is not a List, which the assertion below
            // reports.
            List<QosResultMultiplay> serializableResults = qosResults as List<QosResultMultiplay>;

            MIVAREX.Utility.GDbg.assert(serializableResults != null, "List type of QosResultMultiplay was unexpected, debug to find what type it is and make sure it serializes");

            SaveFallbackResultsForNextSession(serializableResults);

            var resultsLogString = BuildQosResultsLogString(qosResults);
            Debug.Log($"[QosManager] Registered {qosResults?.Count} results at: {_lastResultsAtTime}{resultsLogString}");
        }

        /// <summary>
        /// Rejects null input and sets with no valid results. The first set is accepted when no
        /// accurate results exist; otherwise the set must reach the 80% baseline. For example, with
        /// a best of 10 valid results, a set with 7 valid ones fails against a requirement of 8.
        /// </summary>
        private bool ValidateQosResults(IList<QosResultMultiplay> qosResults, out int validResultCount)
        {
            validResultCount = 0;

            if (qosResults == null)
            {
                Debug.LogError("[QosManager] Rejecting results, provided list is null");
                return false;
            }

            // Check that enough results are valid
            // Counting valid results allows us to ignore outlier servers (e.g. ones that always fail)
            foreach (var result in qosResults)
            {
                if (ValidateQosResult(result))
                    validResultCount++;
            }

            // Allow overriding the count for testing
            if(SROptions.Current.QosOverrideValidResultsCountCap >= 0)
            {
                validResultCount = (int)SROptions.Current.QosOverrideValidResultsCountCap;
            }

            if (validResultCount == 0)
            {
                Debug.LogWarning($"[QosManager] Rejecting results, none are valid");
                return false;
            }

            // Judged by the current accurate list rather than the baseline, so after a debug clear
            // the next non-empty set is accepted outright.
            if (_accurateResults == null || _accurateResults.Count == 0)
            {
                Debug.Log($"[QosManager] Accepting results, no pre-existing accurate results exist");
                return true;
            }

            // The product is truncated toward zero; for example, a best of 7 gives 5.6, so 5
            // results are required.
            var requiredResults = (int)(_maxValidAccurateResultsReceived * ValidResultsRequirementFactor);

            if (validResultCount >= requiredResults)
            {
                Debug.Log($"[QosManager] Accepting results, requirement based on pre-existing accurate results was met ({validResultCount}/{requiredResults})");
                return true;
            }

            Debug.LogWarning($"[QosManager] Rejecting results, requirement based on pre-existing accurate results wasn't met ({validResultCount}/{requiredResults})");
            return false;
        }

        /// <summary>
        /// A result counts as valid only with a non-blank region, latency above zero and packet
        /// loss below 1; HasPoorConnectionQualityToRegion uses the same test.
        /// </summary>
        private bool ValidateQosResult(QosResultMultiplay result)
        {
            return !string.IsNullOrWhiteSpace(result.Region)
                && result.Latency > 0
                && result.PacketLoss < 1;
        }

        /// <summary>
        /// Gives one newline-prefixed line per result, and an empty string for an empty list. The
        /// list must not be null, because its Count is read directly.
        /// </summary>
        private string BuildQosResultsLogString(IList<QosResultMultiplay> qosResults) 
        {
            _resultsLoggingStringBuilder.Clear();

            for (int i = 0, c = qosResults.Count; i < c; ++i)
            {
                var result = qosResults[i];
                _resultsLoggingStringBuilder.AppendFormat("\n- Region: {0},\tLocation: {1},\tLatency: {2},\tPacketLoss: {3}", result.Region, result.Location, result.Latency, result.PacketLoss);
            }

            return _resultsLoggingStringBuilder.ToString();
        }

        /// <summary>
        /// Every path through a check ends here: back to Idle, token dropped, next periodic check
        /// rescheduled, and listeners told that the check ended.
        /// </summary>
        private void OnQosCheckFinished(TimeSpan nextPeriodicCheckTimeSpan)
        {
            CurrentState = State.Idle;
            _cancelToken = null;

            CheckToSetNextPeriodicCheckTime(nextPeriodicCheckTimeSpan);

            Events.Broadcaster.Instance.Broadcast(new QosCheckFinished());
        }

        /// <summary>
        /// Has no effect while periodic checks are disabled, so it is safe to call from every path
        /// that ends a check.
        /// </summary>
        private void CheckToSetNextPeriodicCheckTime(TimeSpan timeSpan)
        {
            if (!_periodicChecksEnabled)
                return;

            _nextPeriodicCheckAtTime = DateTime.UtcNow + timeSpan;
            Debug.Log("[QosManager] Updated next periodic check - " + _nextPeriodicCheckAtTime);
        }

        /// <summary>
        /// When the key is missing or empty, the fallback set stays null. Malformed JSON is caught
        /// and logged, also leaving the fallback unset.
        /// </summary>
        private void LoadFallbackResultsFromPreviousSession()
        {
            string previouslySavedResults = PlayerPrefsWrapper.GetString(FallbackResultsPrefsKey, null);
            if (!string.IsNullOrEmpty(previouslySavedResults))
            {
                try
                {
                    var savedResults = JsonUtility.FromJson<SerializableQosResults>(previouslySavedResults);
                    _fallbackResults = savedResults.Results;

                    if (_fallbackResults != null)
                    {
                        var resultsLogString = BuildQosResultsLogString(_fallbackResults);
                        Debug.Log($"[QosManager] Loaded {_fallbackResults?.Count} fallback results:{resultsLogString}");
                    }
                    else
                    {
                        Debug.LogWarning($"[QosManager] Deserialized fallback results was a null list");
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("[QosManager] Failed to deserialize fallback results - " + e);
                }
            }
        }

        /// <summary>
        /// Overwrites the saved set each time results are accepted; a null list is written through
        /// the wrapper as well.
        /// </summary>
        private void SaveFallbackResultsForNextSession(List<QosResultMultiplay> qosResults)
        {
            var savedResults = new SerializableQosResults(qosResults);

            Debug.Log($"[QosManager] Saving {qosResults?.Count} fallback results");

            var jsonResults = JsonUtility.ToJson(savedResults);

            PlayerPrefsWrapper.SetString(FallbackResultsPrefsKey, jsonResults);
        }

        /// <summary>
        /// The region lists are built from CMS data only when empty. The caller's onClosed is
        /// passed through to HandleRegionSelected, so it runs whichever way the popup closes.
        /// </summary>
        public void ShowSelectRegionPopup(Action onClosed)
        {
            if(_serverRegionDataList.Count == 0)
            {
                foreach(var entry in FG.Common.CMS.CMSLoader.Instance.CMSData.SettingsMultiplayRegions.Values)
                {
                    _serverRegionDataList.Add(entry);
                    _serverRegionStringIds.Add(entry.DisplayNameId);
                }
            }

            UI.ModalMessageWithOptionSelectionData popupData = new UI.ModalMessageWithOptionSelectionData
            {
                Title = "select_server_region_popup_title",
                Message = "select_server_region_popup_message",
                OptionStringIds = _serverRegionStringIds,
                ModalType = UI.UIModalMessage.ModalType.MT_OK,
                OnOptionSelectionModalClosed = (wasOk, selectedIndex) => HandleRegionSelected(wasOk, selectedIndex, onClosed)
            };

            MIVAREX.Utility.Singleton<UI.PopupManager>.Instance.Show(UI.PopupInteractionType.Query, popupData);
        }

        /// <summary>
        /// On OK, the region at the chosen index is saved by CMS id, which sets
        /// HasUserSelectedRegion. onClosed runs whether or not a region was chosen.
        /// </summary>
        private void HandleRegionSelected(bool wasOk, int selectedIndex, Action onClosed)
        {
            if (wasOk)
            {
                _playerProfile.GraphicsSettings.ServerRegionCmsId = _serverRegionDataList[selectedIndex].Id;
                _playerProfile.GraphicsSettings.SaveSettings();
            }

            onClosed();
        }

        public ResultsType GetResultsType()
        {
            if(HasUserSelectedRegion)
            {
                return ResultsType.SelectedByUser;
            }

            if(_accurateResults?.Count > 0)
            {
                return ResultsType.Accurate;
            }

            if(_fallbackResults?.Count > 0)
            {
                return ResultsType.Fallback;
            }

            return ResultsType.None;
        }

        /// <summary>
        /// Returns null while the user has a selected region. Otherwise it returns the accurate
        /// list whenever it is non-null, even if empty, whereas GetResultsType needs a count above
        /// zero.
        /// </summary>
        public IList<QosResultMultiplay> GetQosResults()
        {
            if(HasUserSelectedRegion)
            {
                return null;
            }

            if(_accurateResults != null)
            {
                return _accurateResults;
            }

            return _fallbackResults;
        }

        /// <summary>
        /// Maps the saved CMS id to the region id used in results. Returns null when nothing is
        /// selected, the id is blank, or CMS has no region with that id.
        /// </summary>
        public string GetUserSelectedMultiplayRegionId()
        {
            if(!HasUserSelectedRegion)
            {
                return null;
            }

            var selectedRegionCmsId = _playerProfile.GraphicsSettings?.ServerRegionCmsId;
            if(string.IsNullOrWhiteSpace(selectedRegionCmsId))
            {
                return null;
            }

            if(FG.Common.CMS.CMSLoader.Instance.CMSData.SettingsMultiplayRegions.TryGetValue(selectedRegionCmsId, out FG.Common.CMS.SettingsMultiplayRegion region))
            {
                return region.RegionId;
            }
            else
            {
                Debug.LogWarning($"[QosManager] Failed to find region with cms id: {selectedRegionCmsId}");
                return null;
            }
        }

        /// <summary>
        /// True means poor: no results at all, the region missing from the results, a result that
        /// fails validation, or latency at or above the CMS boundary. Accurate results are used
        /// before fallback results.
        /// </summary>
        public bool HasPoorConnectionQualityToRegion(string regionId)
        {
            IList<QosResultMultiplay> results = _accurateResults ?? _fallbackResults;

            //If no results resort to fallback
            if (results == null)
                return true;

            var highLatencyBoundary = CMSGlobalSettings.HighLatencyWarningBoundary;

            for (int i = 0, c = results.Count; i < c; i++)
            {
                var result = results[i];
                if (result.Region == regionId)
                {
                    return !ValidateQosResult(result) || result.Latency >= highLatencyBoundary;
                }
            }

            return true;
        }

        /// <summary>
        /// Resets measured state and the baseline so the next accepted results start fresh. The
        /// cached servers and discovery time are kept.
        /// </summary>
        private void Debug_ClearResults(FGDebug.GlobalDebug.DebugClearQosResults evt)
        {
            _accurateResults = null;
            _lastResultsAtTime = null;
            _nextPeriodicCheckAtTime = null;
            _maxValidAccurateResultsReceived = 0;

            if(evt.ClearFallback)
            {
                _fallbackResults = null;
            }
        }

        /// <summary>
        /// Setting times to MinValue makes both elapsed-time checks pass; a null time already
        /// passes, so null times are left alone.
        /// </summary>
        private void Debug_ForceQosCheck(FGDebug.GlobalDebug.DebugForceTriggerQosCheck evt)
        {
            if(evt.ForceDiscovery)
            {
                if (_lastDiscoveredServersAtTime != null)
                    _lastDiscoveredServersAtTime = DateTime.MinValue;
            }

            if (_lastResultsAtTime != null)
                _lastResultsAtTime = DateTime.MinValue;

            TryTriggerQosCheck();
        }

        private void Debug_ShowRegionSelectPopup(FGDebug.GlobalDebug.DebugShowRegionSelectionPopupEvent evt)
        {
            ShowSelectRegionPopup(() => MIVAREX.Utility.GDbg.DebugLog("[QosManager] Region selection popup closed"));
        }

        /// <summary>
        /// Returns only the accurate set, ignoring both the fallback set and any region the user
        /// selected.
        /// </summary>
        public IList<QosResultMultiplay> Debug_GetQoSResults()
        {
            return _accurateResults;
        }
    }
}
