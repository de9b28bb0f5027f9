/*
 * View model for the live-events menu tab. It shows a pip while the active event is new or has
 * claimable rewards, and a timed tooltip for new events. The tooltip needs two conditions, each
 * set from a different source: _shouldShowToolTip comes from the event data, and _canShowToolTip
 * is set once main-menu messages have ended. TryToShowToolTip is called from both paths, so
 * whichever arrives second shows the tooltip. The HideNotification coroutine hides it after a
 * CMS-configured time, and OnEnable restarts that timer if the tooltip is still shown. Live-event
 * updates and milestone highlight events refresh the data and the pip.
 */
#region

using FG.Common;
using BrisaRa.UI;
using Events;
using Rennelor.Tools.MVVM;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace BrisaRa.LiveEvents
{
    public class LiveEventsMenuTabViewModel : ViewModel
    {
        /// <summary>
        /// Backing field for ShowToolTip, which the view binds to.
        /// </summary>
        private bool _showToolTip;
        private Coroutine _toolTipCoroutine;

        private LiveEventData _liveEvent;
        /// <summary>
        /// True when the current event is new. Set in SetLiveEventData.
        /// </summary>
        private bool _shouldShowToolTip;
        /// <summary>
        /// Set once main-menu messages have ended and never reset in this class.
        /// </summary>
        private bool _canShowToolTip;

        private Events.EventSystem.Handle _onMainMenuHandle;
        private Events.EventSystem.Handle _onHighlightedGridOptionHandle;
        private Toggle _toggle;

        [SerializeField]
        private RemainingTimeViewModel _remainingTime;
        [SerializeField] private MenuTabViewModel _tabViewModel;

        public string ToolTipImageDLCId { get; private set; }
        public string EventTitle { get; private set; }

        public bool ShowToolTip
        {
            get => _showToolTip;
            // Raises a change notification on every assignment, even if the value is unchanged.
            private set
            {
                _showToolTip = value;
                RaisePropertyChanged(nameof(ShowToolTip));
            }
        }

        private void Awake()
        {
            _toggle = GetComponent<Toggle>();

            _onMainMenuHandle = Broadcaster.Instance.Register<StateMainMenuMessagesEndedEvent>(_ =>
                OnStateMainMenuMessagesEnded());
            
            Singleton<LiveEventsManager>.Instance.OnLiveEventUpdate += OnLiveEventsUpdated;

            _onHighlightedGridOptionHandle = Broadcaster.Instance.Register<MilestoneRewardHighlightedGridOptionEvent>(UpdateLiveEventsPip);
        }

        private void OnEnable()
        {
            // Starts a new full-length timer, so a tooltip interrupted by deactivation stays up
            // for the whole duration again after re-enabling.
            if (ShowToolTip && _toolTipCoroutine == null)
            {
                TriggerTooltipImageReload();
                _toolTipCoroutine = StartCoroutine(HideNotification());
            }
        }

        private void OnDisable()
        {
            // *** Stopping coroutine here would cause the tooltip to permanently disappear when switching to a page that doesn't activate the gameobject ***
            _toolTipCoroutine = null;
        }
        
        private void OnDestroy()
        {
            base.OnDestroy();

            Broadcaster.Instance.Deregister(_onMainMenuHandle);
            Broadcaster.Instance.Deregister(_onHighlightedGridOptionHandle);

            if (Singleton<LiveEventsManager>.Instance != null)
            {
                Singleton<LiveEventsManager>.Instance.OnLiveEventUpdate -= OnLiveEventsUpdated;
            }
        }

        private void OnStateMainMenuMessagesEnded()
        {
            _canShowToolTip = true;
            TryToShowToolTip();
        }

        public override void SetData(object data)
        {
            base.SetData(data);

            // Any other data clears the event and hides both the pip and the tooltip, but the
            // title and image properties are still raised.
            if (data is LiveEventData liveEvent)
            {
                SetLiveEventData(liveEvent);
                TryToShowToolTip();
            }
            else
            {
                _liveEvent = null;
                _tabViewModel.ShowPip = false;
                ShowToolTip = false;
            }

            RaisePropertiesChanged(nameof(ToolTipImageDLCId), nameof(EventTitle));
        }

        private void TriggerTooltipImageReload()
        {
            RaisePropertiesChanged(nameof(ToolTipImageDLCId), nameof(EventTitle));
        }

        private void SetLiveEventData(LiveEventData liveEvent)
        {
            _liveEvent = liveEvent;

            // Example: an event that is no longer new but has a claimable milestone still shows
            // the pip.
            _tabViewModel.ShowPip = liveEvent.HasRewardsToClaim() || liveEvent.IsNewLiveEvent;

            _shouldShowToolTip = liveEvent.IsNewLiveEvent;
            ToolTipImageDLCId = liveEvent.ToolTipImageId;
            EventTitle = liveEvent.Title;

            System.DateTime? expirationTime = liveEvent.GetExpirationTime();
            if (expirationTime != null)
            {
                _remainingTime.SetExpirationTime(expirationTime.Value);
            }
            else
            {
                // An event without an expiration time hides the countdown.
                _remainingTime.gameObject.SetActive(false);
            }
        }

        private void TryToShowToolTip()
        {
            if (_shouldShowToolTip && _canShowToolTip)
            {
                ShowToolTip = true;

                if (_liveEvent != null)
                {
                    // Persisted each time the tooltip is shown for the current event.
                    Singleton<LiveEventsManager>.Instance.PersistLiveEventNotification(_liveEvent.Id);
                }
                
                // While inactive, no timer starts here. OnEnable starts it once the tab becomes
                // active.
                if (gameObject.activeInHierarchy && _toolTipCoroutine == null)
                {
                    _toolTipCoroutine = StartCoroutine(HideNotification());
                }
            }
            else
            {
                ShowToolTip = false;
            }
        }

        private System.Collections.IEnumerator HideNotification()
        {
            yield return CoroutineUtils.WaitForSeconds.Get(CMSGlobalSettings.LiveEventsToolTipDuration);

            ShowToolTip = false;
            RaisePropertyChanged(nameof(ShowToolTip));

            // Clearing the handle lets a later show or OnEnable start a new timer.
            _toolTipCoroutine = null;
        }

        public void OnMenuSelected()
        {
            if (ShowToolTip)
            {
                ShowToolTip = false;
                RaisePropertyChanged(nameof(ShowToolTip));
            }

            if (_toolTipCoroutine != null)
            {
                StopCoroutine(_toolTipCoroutine);
                _toolTipCoroutine = null;
            }

            // After selection the new-event flag no longer counts, so the pip stays only if the
            // active event has rewards to claim.
            if (_tabViewModel.ShowPip)
            {
                var liveEvent = Singleton<LiveEventsManager>.Instance.GetActiveLiveEvent();
                _tabViewModel.ShowPip = liveEvent != null && liveEvent.HasRewardsToClaim();
            }
        }

        private void OnLiveEventsUpdated()
        {
            if (Singleton<LiveEventsManager>.Instance.GetActiveLiveEvent() != null)
            {
                // The tab changed event is broadcast when an active event exists but this tab is
                // hidden, or when no event exists and the tab's toggle is off.
                if (!gameObject.activeInHierarchy)
                {
                    Broadcaster.Instance.Broadcast(new LiveEventMenuTabChangedEvent());
                }

                SetLiveEventData(Singleton<LiveEventsManager>.Instance.GetActiveLiveEvent());
                TryToShowToolTip();
                RaisePropertiesChanged(nameof(ToolTipImageDLCId), nameof(EventTitle));
            }
            else if (_toggle != null && !_toggle.isOn)
            {
                Broadcaster.Instance.Broadcast(new LiveEventMenuTabChangedEvent());
            }
        }

        private void UpdateLiveEventsPip(MilestoneRewardHighlightedGridOptionEvent evt)
        {
            if (_liveEvent != null)
            {
                // This changes the shared LiveEventData object given to SetData, so the new-event
                // flag is cleared wherever that instance is used.
                _liveEvent.IsNewLiveEvent = false;
                _tabViewModel.ShowPip = _liveEvent.HasRewardsToClaim() || _liveEvent.IsNewLiveEvent;
            }
        }
    }
}
