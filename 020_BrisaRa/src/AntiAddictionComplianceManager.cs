/*
 * Broadcasts a localised toast that reports hours played, once per elapsed hour, when the region
 * is in the locked list and the player is on the main-menu lobby view. Start decides whether
 * compliance applies, either at once or when the region code is set. FixedUpdate converts
 * Time.fixedTime into whole hours and checks the view each fixed step until the count exceeds the
 * last one announced. ShowToastPopup records that count and passes it as the message parameter.
 * Debug cheat events can switch to a shorter configurable hour length.
 */
using BrisaRa;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using UnityEngine;

public class AntiAddictionComplianceManager : MonoBehaviour
{
    readonly string[] _regionLock = { "KR" };
    const string _AntiAddictionPopupMessage = "antiaddiction_popup_message";
    const int _HoursCalculation = 3600;

    bool _complianceActive;
    int _currentHoursPlayed = 0;
    int _hoursElapsed = 0;
    int _numberShownInPopup = 0;
    BrisaRa.MainMenuManager _mainMenuManager;
    ModalMessageData _popupModalMessageData = null;
    Coroutine _popupVisibleDurationRoutine;

    private bool _useDebugTimeCalculations = false;
    private int _debugAntiAddicationTimeCalculation = 60;

    void Start()
    {
        // There is no lookup at start here, so no toast can appear until a login succeeds and
        // supplies the menu manager.
        Events.Broadcaster.Instance.Register<LoginSuccessfulEvent>(x => _mainMenuManager = FG.Common.ServiceLocator.Service<BrisaRa.MainMenuManager>.Get());

        if (RegionLockingManager.Instance.RegionCode != null)
        {
            _complianceActive = RegionLockingManager.Instance.HasLockedRegion(_regionLock);
        }
        else
        {
            RegionLockingManager.Instance.OnRegionCodeSet += s => _complianceActive = RegionLockingManager.Instance.HasLockedRegion(_regionLock);
        }

        Debug_RegisterToCheatEvents();
        RegionLockingManager.Instance.OnRegionCodeSet += s => _complianceActive = RegionLockingManager.Instance.HasLockedRegion(_regionLock);
    }
    void OnRegionCodeSet(string obj)
    {
        _complianceActive = RegionLockingManager.Instance.HasLockedRegion(_regionLock);
    }

    void FixedUpdate()
    {
        if (_complianceActive)
        {
            // Truncated whole hours: 5400 seconds gives 1, and with debug timing at 60 it gives
            // 90.
            _currentHoursPlayed = (int)(Time.fixedTime / _HoursCalculation);

            if (_useDebugTimeCalculations)
            {
                _currentHoursPlayed = (int)(Time.fixedTime / _debugAntiAddicationTimeCalculation);
            }

            // While the player is off the lobby, the check repeats every fixed step; hours missed
            // meanwhile collapse into one toast showing the latest count.
            if (_currentHoursPlayed > _hoursElapsed)
            {
                CheckToShowAntiAddictionPopup();
            }
        }
    }

    private void CheckToShowAntiAddictionPopup()
    {
        if (_mainMenuManager != null)
        {
            var activeView = _mainMenuManager.MainMenuBuilder.SwitchableView.CurrentViewIndex;
            var viewType = _mainMenuManager.GetViewType(activeView);

            if (viewType == MainMenuViews.Lobby
                && GlobalGameStateClient.Instance.IsInMainMenu)
            {
                ShowToastPopup();
            }
        }
    }

    public void ShowToastPopup()
    {
        // Both counts take the current hour, so the toast at 7300 seconds reads 2 and the next one
        // waits for hour 3.
        _numberShownInPopup = _currentHoursPlayed;
        _hoursElapsed = _currentHoursPlayed;

        Events.Broadcaster.Instance.Broadcast(new ToastPopupData
        {
            Message = _AntiAddictionPopupMessage,
            MessageParams = new[] { _numberShownInPopup.ToString() },
        });
    }

    void Debug_RegisterToCheatEvents()
    {
        Events.Broadcaster.Instance.Register<SROptions.ChangeAntiAddictionTimeEvent>(Debug_HandleChangeAgeRatingTimeEvent);
        Events.Broadcaster.Instance.Register<SROptions.ToggleAntiAddictionTimeDebugEvent>(Debug_HandleToggleAgeRatingTimeEvent);
    }
    void Debug_HandleChangeAgeRatingTimeEvent(SROptions.ChangeAntiAddictionTimeEvent evt)
    {
        // A zero or negative length is replaced with 60 seconds so the debug divisor stays
        // positive.
        if (!(evt.NewTimeInSeconds > 0))
        {
            evt.NewTimeInSeconds = 60;
            Debug.LogWarning("Cannot set debug popup time to 0 or negative seconds");
        }

        Debug.LogWarning("Changing age rating Time to " + evt.NewTimeInSeconds + "seconds");
        _debugAntiAddicationTimeCalculation = evt.NewTimeInSeconds;
    }

    void Debug_HandleToggleAgeRatingTimeEvent(SROptions.ToggleAntiAddictionTimeDebugEvent evt)
    {
        Debug.LogWarning("Use of debug age rating time is " + evt.DebugEnabled);
        _useDebugTimeCalculations = evt.DebugEnabled;
    }
}
