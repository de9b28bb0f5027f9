/*
 * Tracks how long the local player has gone without input and broadcasts AFK status as the warning
 * and inactivity thresholds are crossed. Once Rewired and the CMS are ready, Init reads the
 * timeouts from the CMS and listens for SetAFKToolActiveEvent, which turns tracking on or off and
 * chooses the in-game or menu warning timeout. While tracking is on, Update samples mouse and
 * touch activity about every half second and advances InactivityTimer. Button presses and app
 * focus changes reset the timer through callbacks. Crossing the warning threshold broadcasts
 * PlayerAFKStatusEvent and may show a popup; crossing the later threshold broadcasts it with both
 * flags set, and later activity broadcasts a cleared status.
 */
using System.Diagnostics;
using Catapult.Events;
using Events;
using FG.Common.CMS;
using BrisaRa;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using FGDebug;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using Rewired;
using UnityEngine;

/// <summary>
/// AFKManager reuses one instance of this event and changes its fields before each broadcast, so
/// the fields only reflect the latest broadcast.
/// </summary>
public class PlayerAFKStatusEvent : IEvent
{
    public bool WarningTimeoutExceeded;
    public bool InactivityTimeoutExceeded;
}

/// <summary>
/// InGame selects the in-game warning timeout, but it is applied only when IsActive changes the
/// tool's current state.
/// </summary>
public struct SetAFKToolActiveEvent : IEvent
{
    public bool IsActive;
    public bool InGame;

    public SetAFKToolActiveEvent(bool isActive, bool inGame = false)
    {
        IsActive = isActive;
        InGame = inGame;
    }
}

public class AFKManager : Singleton<AFKManager>
{
    public delegate void NotifyEvent();

    public event NotifyEvent NotifyEachSecond;

    private readonly PlayerAFKStatusEvent _cachePlayerAFKStatusEvent = new PlayerAFKStatusEvent();

    private const float UpdateInterval = 0.5f;

    private bool _isAFKToolEnabled;
    private bool _isPlayerTargetUpdate;
    private bool _warningTimeoutExceeded;
    private bool _inactivityTimeoutExceeded;

    private EventSystem.Handle? _onSetAFKToolActiveEventHandler;
    private bool _isInGame;

    private float _notifyEachSecondTimer;
    private CatapultEvents.Handle? _appFocusChangedEventHandler;

    private const bool AreLogsEnabled = false;
    private float _debugTimer;
    private const bool PrintDebugTimer = false;

    /// <summary>
    /// Seconds gathered since the last activity check. It is both the amount added to
    /// InactivityTimer and the look-back window for mouse activity.
    /// </summary>
    private float _checkInterval;
    /// <summary>
    /// Latched by any frame with touches, so a touch on a frame between checks still counts at the
    /// next check.
    /// </summary>
    private bool _screenTouched;

    private float _showWarningPopupTimeoutSeconds;
    private float _showWarningPopupTimeoutSecondsInGame;
    private float _afkTimeoutSeconds;

    private Player _playerInput;
    private bool _isInitialized;

    /// <summary>
    /// A forced gate bypasses both the settings flag and the automated-client check.
    /// </summary>
    public bool IsFeatureAllowed =>
        IsFeatureGateForced ||
        (PlayerTargetSettings.AFKUtil && !GlobalGameStateClient.Instance.IsAutomatedClient);

    public bool IsEnabled => _isAFKToolEnabled;
    public bool WasDisconnectedInLastMatch { get; set; }

    /// <summary>
    /// Looks back exactly as far as the time gathered since the last check, so mouse use on any
    /// frame since then counts; false when there is no mouse controller.
    /// </summary>
    private bool WasMouseUsed =>
        _playerInput?.controllers?.Mouse != null &&
        _playerInput.controllers.Mouse.GetLastTimeActive() >= ReInput.time.unscaledTime - _checkInterval;

    /// <summary>
    /// Measured from the start of inactivity, so the inactivity limit only starts counting after
    /// the warning threshold: with a 30 s warning and a 60 s timeout it trips at 90 s.
    /// </summary>
    private bool IsInactivityTimeoutExceeded => InactivityTimer >= InactivityTimeout + WarningPopupTimeout;

    public bool IsWarningTimeoutExceeded => InactivityTimer >= WarningPopupTimeout;

    private float WarningPopupTimeout =>
        _isInGame ? _showWarningPopupTimeoutSecondsInGame : _showWarningPopupTimeoutSeconds;

    private float InactivityTimeout => _afkTimeoutSeconds;

    private bool IsRewiredReady => ReInput.isReady;

    private bool IsCmsLoaded => CMSLoader.Instance != null && CMSLoader.Instance.State == CMSLoaderState.Loaded;

    public float InactivityTimer { get; private set; }

    /// <summary>
    /// Seconds left between the warning and the inactivity limit: with a 30 s warning and a 60 s
    /// timeout, InactivityTimer 45 gives 60 - (45 - 30) = 45, which reaches 0 at 90.
    /// </summary>
    public float WarningTimer => InactivityTimeout - (InactivityTimer - WarningPopupTimeout);

    public bool IsFeatureGateForced { get; set; }

    private void Start()
    {
        // Init needs both Rewired's player list and loaded CMS data, so it waits until both report
        // ready.
        StartCoroutine(CoroutineUtils.ExecuteAfterPredicate(() => IsRewiredReady && IsCmsLoaded, Init));
    }

    private void Init()
    {
        _playerInput = ReInput.players.GetPlayer(0);
        TryGetCmsData();
        RegisterInitEvents();
        _isInitialized = true;
        LocalDebugLog("Init",
            $"AFKManager Initialized! IsFeatureAllowed {IsFeatureAllowed}, _isAFKToolEnabled {_isAFKToolEnabled}", true);
    }

    /// <summary>
    /// If the CMS has no "singleton" AFKUtility entry, all three timeouts stay 0. Once tracking is
    /// on, the warning then fires on the first check and the inactivity limit on the next.
    /// </summary>
    private void TryGetCmsData()
    {
        if (CMSLoader.Instance?.CMSData?.AFKUtility != null)
        {
            if (CMSLoader.Instance.CMSData.AFKUtility.TryGetValue("singleton",
                out AFKUtilitySchema cmsData))
            {
                _afkTimeoutSeconds = cmsData.AFKTimeoutSeconds;
                _showWarningPopupTimeoutSeconds = cmsData.ShowWarningPopupTimeoutSeconds;
                _showWarningPopupTimeoutSecondsInGame = cmsData.ShowWarningPopupTimeoutSecondsInGame;
                LocalDebugLog("TryGetCmsData",
                    $"WarningPopupTimeout {WarningPopupTimeout}, InactivityTimeout {InactivityTimeout}");
            }
        }
    }

    private void Update()
    {
        if (!_isAFKToolEnabled || !IsFeatureAllowed || !_isInitialized)
        {
            return;
        }

        _screenTouched |= Input.touchCount > 0;
        ShowDebugTimer();

        _checkInterval += Time.deltaTime;
        if (_checkInterval <= UpdateInterval)
        {
            return;
        }

        if (WasMouseUsed || _screenTouched)
        {
            ResetInactivityTimer();
        }
        else
        {
            // The two branches exclude each other within one check, so each transition gets its
            // own tick. Both compare the timer before this tick's interval is added.
            if (!_warningTimeoutExceeded && IsWarningTimeoutExceeded)
            {
                OnWarningTimeoutExceeded();
            }
            else if (!_inactivityTimeoutExceeded && IsInactivityTimeoutExceeded)
            {
                OnInactivityTimeoutExceeded();
            }

            InactivityTimer += _checkInterval;
            UpdateEvents();
        }

        _checkInterval = 0;
    }

    private void UpdateEvents()
    {
        // The threshold is tested before this tick's interval is added. With checks just over 0.5
        // s apart, the first notification comes on the third idle check, and the counter restarts
        // at 0, dropping any overshoot.
        if (_notifyEachSecondTimer >= 1.0f)
        {
            NotifyEachSecond?.Invoke();

            _notifyEachSecondTimer = 0.0f;
        }

        _notifyEachSecondTimer += _checkInterval;
    }

    private void OnWarningTimeoutExceeded()
    {
        LocalDebugLog("OnWarningTimeoutExceeded");
        _warningTimeoutExceeded = true;
        RaisePlayerAFKStatusEvent(true);

        // The popup appears only during gameplay for a player who has not been eliminated; the
        // status event is broadcast either way.
        if (GlobalGameStateClient.HasInstance && GlobalGameStateClient.Instance.IsInGameplay &&
            !GlobalGameStateClient.Instance.ClientPlayerManager.IsPlayerEliminatedInEpisode)
        {
            ShowWarningPopup();
        }
    }

    private void OnInactivityTimeoutExceeded()
    {
        // Returning before the flag is set leaves it false. The check then repeats on every idle
        // tick and never sends the inactivity event while this debug option is on.
        if (GlobalDebug.DebugDisableAfkKickOnDevBuilds)
        {
            return;
        }

        LocalDebugLog("OnInactivityTimeoutExceeded");
        _inactivityTimeoutExceeded = true;
        RaisePlayerAFKStatusEvent(true, true);
    }

    private void ShowWarningPopup()
    {
        UIManager.Instance.ShowScreen<AFKWarningPopupViewModel>(new ScreenMetaData
        {
            ScreenStack = ScreenStackType.Popup,
            RewiredMap = 29,
            Transition = ScreenTransitionType.FadeInAndOut
        });
    }

    private void ResetInactivityTimer()
    {
        LocalDebugLog("ResetInactivityTimer");
        // Only a reset that follows a warning broadcasts the cleared status, so ordinary activity
        // sends no event. Both flags clear together, which re-arms both thresholds.
        if (_warningTimeoutExceeded)
        {
            _warningTimeoutExceeded = false;
            _inactivityTimeoutExceeded = false;
            RaisePlayerAFKStatusEvent(false);
        }

        InactivityTimer = 0.0f;
        _notifyEachSecondTimer = 0.0f;
        // Clearing the gathered interval and the touch latch here means activity reported by a
        // callback also restarts the next check window.
        _checkInterval = 0.0f;
        _screenTouched = false;
    }

    protected override void OnDestroy()
    {
        UnRegisterInitEvents();
        UnRegisterRuntimeEvents();
        base.OnDestroy();
    }

    /// <summary>
    /// Registered once from Init and kept until destruction, so enable requests are received even
    /// while tracking is off.
    /// </summary>
    private void RegisterInitEvents()
    {
        if (!_onSetAFKToolActiveEventHandler.HasValue)
        {
            _onSetAFKToolActiveEventHandler = Broadcaster.Instance.Register<SetAFKToolActiveEvent>(OnSetAFKToolActiveEvent);
        }
    }

    private void UnRegisterInitEvents()
    {
        if (_onSetAFKToolActiveEventHandler.HasValue)
        {
            Broadcaster.Instance.Deregister(_onSetAFKToolActiveEventHandler);
            _onSetAFKToolActiveEventHandler = null;
        }
    }

    /// <summary>
    /// The focus handle guard prevents a second registration. The input delegate relies on this
    /// method running only when tracking actually switches on.
    /// </summary>
    private void RegisterRuntimeEvents()
    {
        _playerInput?.AddInputEventDelegate(OnInputUpdate, UpdateLoopType.Update, InputActionEventType.ButtonPressed);

        if (!_appFocusChangedEventHandler.HasValue)
        {
            _appFocusChangedEventHandler = CatapultEvents.Instance.Register<OnApplicationFocusChangedEvent>(HandleApplicationFocusChanged);
        }
    }

    private void UnRegisterRuntimeEvents()
    {
        _playerInput?.RemoveInputEventDelegate(OnInputUpdate);

        if (_appFocusChangedEventHandler.HasValue)
        {
            CatapultEvents.Instance.Deregister(_appFocusChangedEventHandler);
            _appFocusChangedEventHandler = null;
        }
    }

    private void RaisePlayerAFKStatusEvent(bool warningTimeoutExceeded, bool inactivityTimeoutExceeded = false)
    {
        LocalDebugLog("RaisePlayerAFKStatusEvent",
            $"warningTimeoutExceeded {warningTimeoutExceeded}, inactivityTimeoutExceeded {inactivityTimeoutExceeded}");

        _cachePlayerAFKStatusEvent.WarningTimeoutExceeded = warningTimeoutExceeded;
        _cachePlayerAFKStatusEvent.InactivityTimeoutExceeded = inactivityTimeoutExceeded;

        Broadcaster.Instance.Broadcast(_cachePlayerAFKStatusEvent);
    }

    private void OnInputUpdate(InputActionEventData data)
    {
        LocalDebugLog("OnInputUpdate", "called by " + data.actionName);

        ResetInactivityTimer();
    }

    /// <summary>
    /// Ignored when the feature is not allowed. A request that matches the current state is
    /// dropped, along with any InGame value it carries.
    /// </summary>
    private void OnSetAFKToolActiveEvent(SetAFKToolActiveEvent evt)
    {
        if (!IsFeatureAllowed)
        {
            LocalDebugLog("OnSetAFKToolActiveEvent",
                $"Couldn't set the AFK tool to {evt.IsActive} cause the feature is not enabled", true);
            return;
        }

        if (_isAFKToolEnabled == evt.IsActive)
        {
            return;
        }

        LocalDebugLog("OnSetAFKToolActiveEvent", $"_isAFKToolEnabled {evt.IsActive}", true);

        // Resetting before the state changes gives each enable a fresh timer. On disable it also
        // broadcasts a cleared status if a warning was active.
        ResetInactivityTimer();

        _isAFKToolEnabled = evt.IsActive;
        _isInGame = evt.InGame;

        if (_isAFKToolEnabled)
        {
            RegisterRuntimeEvents();
        }
        else
        {
            UnRegisterRuntimeEvents();
        }
    }

    private void HandleApplicationFocusChanged(OnApplicationFocusChangedEvent evt)
    {
        LocalDebugLog("HandleApplicationFocusChanged", $"evt.Status {evt.Status}");

        ResetInactivityTimer();
    }

    /// <summary>
    /// The Conditional attribute removes calls and their argument strings from builds without
    /// GDBG_LOGS_ENABLED. Even when compiled in, only calls that pass printAlways reach the log.
    /// </summary>
    [Conditional("GDBG_LOGS_ENABLED")]
    private void LocalDebugLog(string subcategory, string context, bool printAlways = false)
    {
        if (printAlways)
        {
            GDbg.DebugLog($"[AFKManager][{subcategory}] {context}");
        }
    }

    [Conditional("GDBG_LOGS_ENABLED")]
    private void LocalDebugLog(string subcategory, bool printAlways = false)
    {
        if (printAlways)
        {
            GDbg.DebugLog($"[AFKManager][{subcategory}]");
        }
    }

    [Conditional("DEBUG")]
    [Conditional("UNITY_EDITOR")]
    private void ShowDebugTimer()
    {
    }
}
