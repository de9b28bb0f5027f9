/*
 * Shows a timed age-rating popup once per elapsed hour of play, but only for a locked region list
 * and only while the player is on the main-menu lobby view. Start decides whether compliance
 * applies, either at once or when the region code arrives. FixedUpdate turns Time.fixedTime into
 * whole hours and calls CheckToShowAgePopup whenever that count passes the last one shown.
 * ShowPopup records the new count, so each hour shows once. Debug cheat events can swap the hour
 * length for a shorter, configurable one.
 */
using BrisaRa;
using TMPro;
using UnityEngine;

public class AgeRatingComplianceManager : MonoBehaviour
{
    readonly string[] _regionLock = { "KR" };
    const float _PopupVisibleDuration = 3f;
    const int _hoursCalculation = 3600;
    private float _WaitOnFailDuration = 8f;
    bool _complianceActive;
    int _currentHoursPlayed;
    int _hoursElapsed;
    bool _popupShowing;
    int _numberShownInPopup;
    BrisaRa.MainMenuManager _mainMenuManager;

    private bool _useDebugTimeCalculations = false;
    private int _debugAntiAddicationTimeCalculation = 60;

    void Start()
    {
        // The login handler refreshes the menu manager from the service locator; the
        // FindObjectOfType below only covers a manager that already exists at start.
        Events.Broadcaster.Instance.Register<LoginSuccessfulEvent>(x => _mainMenuManager = FG.Common.ServiceLocator.Service<BrisaRa.MainMenuManager>.Get());
        _mainMenuManager = FindObjectOfType<BrisaRa.MainMenuManager>();

        if (RegionLockingManager.Instance.RegionCode != null)
        {
            _complianceActive = RegionLockingManager.Instance.HasLockedRegion(_regionLock);
        }
        else
        {
            RegionLockingManager.Instance.OnRegionCodeSet += s => _complianceActive = RegionLockingManager.Instance.HasLockedRegion(_regionLock);
        }

        Debug_RegisterToCheatEvents();
    }

    void FixedUpdate()
    {
        if (_complianceActive)
        {
            // Whole hours since start, truncated: 7300 seconds gives 2. With debug timing on, the
            // divisor becomes the debug length, so 7300 / 60 gives 121.
            _currentHoursPlayed = (int)(Time.fixedTime / _hoursCalculation);

            if (_useDebugTimeCalculations)
            {
                _currentHoursPlayed = (int)(Time.fixedTime / _debugAntiAddicationTimeCalculation);
            }
            
            // While the player is away from the lobby, the check repeats every fixed step; several
            // hours missed this way still give one popup, because ShowPopup jumps straight to the
            // current count.
            if (_currentHoursPlayed > _hoursElapsed)
            {
                CheckToShowAgePopup();
            }
        }
    }

    void CheckToShowAgePopup()
    {
        if (_mainMenuManager != null)
        {
            var activeView = _mainMenuManager.MainMenuBuilder.SwitchableView.CurrentViewIndex;
            var viewType = _mainMenuManager.GetViewType(activeView);

            // The popup is shown only on the lobby view in the main menu, so the notice never
            // interrupts other screens.
            if (viewType == MainMenuViews.Lobby
                && GlobalGameStateClient.Instance.IsInMainMenu)
            {
                ShowPopup();
            }
        }
    }

    public void ShowPopup()
    {
        // Recording the count here is what stops FixedUpdate from calling again until the next
        // hour ticks over.
        _hoursElapsed = _currentHoursPlayed;

        BrisaRa.UI.Core.UIManager.Instance.ShowScreen<AgeRatingPopupViewModel>(new BrisaRa.UI.Core.ScreenMetaData
        {
            ScreenStack = BrisaRa.UI.Core.ScreenStackType.Popup,
            RewiredMap = (int)BrisaRa.RewiredInputManager.Action.UIPopup,
            UseScrim = false,
            Data = new AgeRatingPopupData(_PopupVisibleDuration),
            Transition = BrisaRa.UI.Core.ScreenTransitionType.FadeInAndOut
        });
    }

    void Debug_RegisterToCheatEvents()
    {
        Events.Broadcaster.Instance.Register<SROptions.ChangeAgeRatingTimeEvent>(Debug_HandleChangeAntiAddictionTimeEvent);
        Events.Broadcaster.Instance.Register<SROptions.ToggleAgeRatingTimeDebugEvent>(Debug_HandleToggleAntiAddictionTimeEvent);
    }
    void Debug_HandleChangeAntiAddictionTimeEvent(SROptions.ChangeAgeRatingTimeEvent evt)
    {
        // A zero or negative length falls back to 60 seconds, which also keeps the divisor in
        // FixedUpdate from being zero.
        if (!(evt.NewTimeInSeconds > 0)) 
        {
            evt.NewTimeInSeconds = 60;
            Debug.LogWarning("Cannot set debug popup time to 0 or negative seconds");
        }

        Debug.LogWarning("Changing Age rating display Time to " + evt.NewTimeInSeconds + "seconds");
        _debugAntiAddicationTimeCalculation = evt.NewTimeInSeconds;

    }

    void Debug_HandleToggleAntiAddictionTimeEvent(SROptions.ToggleAgeRatingTimeDebugEvent evt)
    {
        Debug.LogWarning("Use of debug anti-addiction time is " + evt.DebugEnabled);
        _useDebugTimeCalculations = evt.DebugEnabled;
    }

}
