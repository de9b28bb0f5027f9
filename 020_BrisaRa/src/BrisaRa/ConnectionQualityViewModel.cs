/*
 * Drives the in-game connection-quality icon: it maps the network manager's current quality level
 * to a colour, an exclamation flag and a pulsing alpha for bound views. Start does nothing unless
 * the icon setting is enabled. When enabled, it registers for round-over, reads settings from the
 * CMS "singleton" entry and starts a polling coroutine. The coroutine samples the quality at a
 * fixed real-time interval and calls UpdateCurrentNetworkState only on a change, which re-raises
 * both derived properties. Tracking ends when the state reads Disconnected or the round ends, and
 * Cleanup removes the round-over registration.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Events;
using FG.Common;
using FG.Common.CMS;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Changes color of the player connection icon in-game.
    /// </summary>
    public class ConnectionQualityViewModel : Rennelor.Tools.MVVM.ViewModel
    {
        /// <summary>
        /// Stays null until Start finds the CMS entry; while null, both derived properties report
        /// hidden (false / clear) and the poll interval falls back to 3 seconds.
        /// </summary>
        private ConnectionQualitySettings _connectionQualitySettings = null;
        private FG_NetworkManager _networkManager;
        /// <summary>
        /// Only written through UpdateCurrentNetworkState, so every change also notifies
        /// ConnectionColor and ShowExclamation bindings.
        /// </summary>
        private FG_NetworkManager.NetConnQuality _currentNetworkState;
        private Events.EventSystem.Handle? _handleRoundOver = null;
        /// <summary>
        /// Accumulated seconds fed to Mathf.PingPong in Update; StopTrackingState resets it so the
        /// next pulse starts from zero.
        /// </summary>
        private float _delta;
        private bool _trackState;
        /// <summary>
        /// Kept so a repeated Start stops the earlier polling loop before starting another.
        /// </summary>
        private Coroutine _trackStateRoutine;
        private float _globalAlpha;

        public float GlobalAlpha
        {
            get { return _globalAlpha;}
            set
            {
                _globalAlpha = value;
                RaisePropertyChanged(nameof(GlobalAlpha));
            }
        }

        public bool ShowExclamation
        {
            get
            {
                if (_connectionQualitySettings == null)
                    return false;
                
                // Disconnected and unrecognised states never show the exclamation; other levels
                // use their own settings flag.
                switch (_currentNetworkState)
                {
                    case FG_NetworkManager.NetConnQuality.Disconnected:
                        return false;
                    case FG_NetworkManager.NetConnQuality.Good:
                        return _connectionQualitySettings.ShowExclamationGood;
                    case FG_NetworkManager.NetConnQuality.Medium:
                        return _connectionQualitySettings.ShowExclamationMedium;
                    case FG_NetworkManager.NetConnQuality.High:
                        return _connectionQualitySettings.ShowExclamationHigh;
                    case FG_NetworkManager.NetConnQuality.Extreme:
                        return _connectionQualitySettings.ShowExclamationExtreme;
                    default:
                        return false;
                }
            }
        }

        public Color ConnectionColor
        {
            get
            {
                if (_connectionQualitySettings == null)
                    return Color.clear;
                
                // Fallbacks differ when a settings colour is missing: Good and Medium become
                // clear, High becomes white and Extreme becomes red. A clear result (alpha 0) also
                // stops Update from pulsing.
                switch (_currentNetworkState)
                {
                    case FG_NetworkManager.NetConnQuality.Disconnected:
                        return Color.clear;
                    case FG_NetworkManager.NetConnQuality.Good:
                        return _connectionQualitySettings.ColourGood?.ToUnityColor() ?? Color.clear;
                    case FG_NetworkManager.NetConnQuality.Medium:
                        return _connectionQualitySettings.ColourMedium?.ToUnityColor() ?? Color.clear;
                    case FG_NetworkManager.NetConnQuality.High:
                        return _connectionQualitySettings.ColourHigh?.ToUnityColor() ?? Color.white;
                    case FG_NetworkManager.NetConnQuality.Extreme:
                        return _connectionQualitySettings.ColourExtreme?.ToUnityColor() ?? Color.red;
                    default:
                        return Color.clear;
                }
            }
        }

        private void Start()
        {
            if (!PlayerTargetSettings.ConnectionQualityIconEnabled)
                return;

            _handleRoundOver = Broadcaster.Instance.Register<GlobalGameStateClient.OnRoundOver>(HandleRoundOver);
            _networkManager = Singleton<GlobalGameStateClient>.Instance.NetworkManager;
            
            if (_connectionQualitySettings == null && CMSLoader.Instance != null)
            {
                // Comparing with true turns a null from any missing link in the chain into false,
                // so missing CMS data just leaves the settings null.
                if (CMSLoader.Instance.CMSData?.ConnectionQualityManager?.TryGetValue("singleton", out var connectionQualityManager) == true)
                {
                    _connectionQualitySettings = connectionQualityManager.ActiveSettings;
                }
            }

            // Must be set before the coroutine starts, because its loop condition reads this flag.
            _trackState = true;
            if (_trackStateRoutine != null)
                StopCoroutine(_trackStateRoutine);
            _trackStateRoutine = StartCoroutine(CheckStateQuality());
        }

        private void HandleRoundOver(GlobalGameStateClient.OnRoundOver obj)
        {
            StopTrackingState();
        }

        private void Update()
        {
            if (!PlayerTargetSettings.ConnectionQualityIconEnabled)
                return;

            // Only pulses while the state has a visible colour. Lerp(0,1,t) equals t, so alpha
            // follows PingPong directly: _delta 1.5 gives 0.5, 2.0 gives 0, 2.5 gives 0.5.
            if (_trackState && ConnectionColor.a > 0)
            {
                _delta += Time.deltaTime;
                GlobalAlpha = Mathf.Lerp(0, 1, Mathf.PingPong(_delta, 1));        
            }
        }

        private void StopTrackingState()
        {
            if (!PlayerTargetSettings.ConnectionQualityIconEnabled)
                return;

            // The loop sees this on its next check and exits, then calls this method again, which
            // only repeats the reset.
            _trackState = false;
            _networkManager = null;
            GlobalAlpha = 0;
            _delta = 0;
        }

        private IEnumerator CheckStateQuality()
        {
            // Built once, so a settings change to the wait time is not picked up until the
            // coroutine restarts.
            var wait = CoroutineUtils.WaitForSecondsRealtime.Get(_connectionQualitySettings != null ? _connectionQualitySettings.TrackStateWaitingTime : 3);
            
            // With no network manager, the state becomes Disconnected, the loop body never runs
            // and tracking stops straight away.
            UpdateCurrentNetworkState(_networkManager != null ? _networkManager.GetNetworkInfo().stateQuality : FG_NetworkManager.NetConnQuality.Disconnected);
            
            while (_trackState && _currentNetworkState != FG_NetworkManager.NetConnQuality.Disconnected)
            {
                if (_networkManager != null)
                {
                    var networkState = _networkManager.GetNetworkInfo().stateQuality;
                    // Properties are raised only on an actual change, not on every poll.
                    if (_currentNetworkState != networkState)
                    {
                        UpdateCurrentNetworkState(networkState);
                    }
                }
                
                yield return wait;
            }
            
            StopTrackingState();
        }

        private void UpdateCurrentNetworkState(FG_NetworkManager.NetConnQuality networkState)
        {
            _currentNetworkState = networkState;
            RaisePropertyChanged(nameof(ConnectionColor));
            RaisePropertyChanged(nameof(ShowExclamation));
        }
        
        public override void Cleanup()
        {
            base.Cleanup();
            
            // The handle is nulled so a second Cleanup does not deregister twice.
            if (_handleRoundOver != null)
            {
                Broadcaster.Instance.Deregister(_handleRoundOver);
                _handleRoundOver = null;
            }
        }
    }
}
