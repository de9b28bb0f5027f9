using Events;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa.UI
{
    /// <summary>
    /// Countdown popup shown while the player is idle; it closes itself once the warning no longer
    /// applies.
    /// </summary>
    public class AFKWarningPopupViewModel : ScreenViewModel
    {		
		private string _timerText;
		private EventSystem.Handle? _playerAFKStatusEventhandler;

        public string TimerText
        {
            get { return _timerText; }
            private set
            {
                if (_timerText != value)
                {
                    _timerText = value;
                    RaisePropertyChanged();
                }
            }
        }
        
        protected override void Awake()
        {
            base.Awake();

            // If we somehow open the popup when the AFK popup isn't in warning state (i.e. MatchJIP) then hide instead of opening.
            if (!Singleton<AFKManager>.Instance.IsWarningTimeoutExceeded)
            {
                HideScreen();
                return;
            }

            // Subscriptions are made only after the state check, so a popup hidden early never
            // registers anything; OnDestroy copes with the handle being unset.
            _playerAFKStatusEventhandler = Events.Broadcaster.Instance.Register<PlayerAFKStatusEvent>(OnPlayerAFKStatusEvent);
            Singleton<AFKManager>.Instance.NotifyEachSecond += NotifyEachSecondHandler;
        }

        void NotifyEachSecondHandler()
        {
            UpdateTimerText();
        }

		private void UpdateTimerText()
		{
			// We can get stop getting AFK notifications after the warning timout has been exceeded.
			if (IsBeingRemoved)
			{
				return;
			}

			// N0 rounds to a whole number with group separators, so 9.6 seconds shows as "10s".
			TimerText = $"{Singleton<AFKManager>.Instance.WarningTimer:N0}s";
			if (Singleton<AFKManager>.Instance.WarningTimer <= 0 && FGDebug.GlobalDebug.DebugDisableAfkKickOnDevBuilds)
			{
				// Prevent a disconnection when testing locally or on the remote PIE.
				TimerText = "DEV OVERRIDE: DisableAfkKick is set in SRDebugger";
			}
		}

        /// <summary>
        /// Gets called by the AFK Manager When the the status updates
        /// </summary>
        void OnPlayerAFKStatusEvent(PlayerAFKStatusEvent evt)
		{
            // We're no longer warned if the the warning has timed out but the inactivity timeout hasn't been exceeded
            if (!evt.WarningTimeoutExceeded || (evt.WarningTimeoutExceeded && evt.InactivityTimeoutExceeded))
            {
                UpdateTimerText();
                HideScreen();
            }
        }

        protected override void OnDestroy()
        {
            if (_playerAFKStatusEventhandler.HasValue)
            {
                Events.Broadcaster.Instance.Deregister(_playerAFKStatusEventhandler);
                _playerAFKStatusEventhandler = null;
            }
            
            // Removing a handler that was never added is harmless for a C# event, so the
            // early-hide path is covered too.
            Singleton<AFKManager>.Instance.NotifyEachSecond -= NotifyEachSecondHandler;
            
            base.OnDestroy();
        }
	}
}
