/*
 * Sends a once-a-minute analytics heartbeat that records where the player is in the game and
 * whether they count as idle. Start caches the game-state client and starts a coroutine. That
 * coroutine registers for AFK status events, waits one interval, and then loops forever, tracking
 * the location and idle flag every 60 seconds. The AFK handler only stores the latest
 * warning-timeout flag, which the loop reads. ShowHeartbeatData runs the same two checks but only
 * logs changes against values it keeps for itself, and it never sends events.
 */
using System.Collections;
using System.Collections.Generic;
using static CatapultAnalyticsClient.Heartbeat;
using Events;
using Rennelor.Logging;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;
using ContextLocation = CatapultAnalyticsClient.Heartbeat.ContextLocation;
using BrisaRa;
using FG.Common;

public class HeartbeatManager : Singleton<HeartbeatManager>
{
    /// <summary>
    /// Seconds between heartbeats. The coroutine waits this long before the first heartbeat too, so
    /// nothing is tracked during the first minute.
    /// </summary>
    private const int HeartbeatInterval = 60;
    /// <summary>
    /// Nullable so OnDestroy can tell whether the coroutine ever registered. It is cleared after
    /// deregistering, so a second OnDestroy does nothing.
    /// </summary>
    private EventSystem.Handle? _playerAFKStatusEventHandler = null;
    private bool _isIdle = false;
    private BrisaRa.GlobalGameStateClient _gameStateClient;
    /// <summary>
    /// Only ShowHeartbeatData reads or writes this and _currentIdle. They start at the enum default
    /// and false, so the first call logs a location change unless the player is at the default
    /// location.
    /// </summary>
    private ContextLocation _currentLocation;
    private bool _currentIdle;

    private void Start()
    {
        _gameStateClient = Singleton<BrisaRa.GlobalGameStateClient>.Instance;
        StartCoroutine(HeartbeatCheck());
    }

    private void OnDestroy()
    {
        if (_playerAFKStatusEventHandler != null)
        {
            EventSystem.Instance.Deregister(_playerAFKStatusEventHandler);
            _playerAFKStatusEventHandler = null;
        }
    }

    private IEnumerator HeartbeatCheck()
    {
        // Registered when the coroutine first runs; OnDestroy removes it through the stored
        // handle.
        _playerAFKStatusEventHandler = EventSystem.Instance.Register<PlayerAFKStatusEvent>(OnPlayerAFKStatusEvent);
        yield return CoroutineUtils.WaitForSeconds.Get(HeartbeatInterval);
        while (true)
        {
            var location = DeterminePlayerContextLocation();
            var isPlayerIdle = DetermineIsPlayerIdle();
            PlayerContextLocationPerMinuteEvent.TrackEvent(location, isPlayerIdle);
            yield return CoroutineUtils.WaitForSeconds.Get(HeartbeatInterval);
        }
    }

    private void OnPlayerAFKStatusEvent(PlayerAFKStatusEvent evt)
    {
        _isIdle = evt.WarningTimeoutExceeded;
    }

    /// <summary>
    /// Checks run in priority order, so matchmaking wins over the menu checks. Anything that is not
    /// matched as menu, editor or eliminated-in-gameplay is reported as InGame.
    /// </summary>
    private ContextLocation DeterminePlayerContextLocation()
    {
        if (_gameStateClient.IsInAnyMatchmakingState)
        {
            return ContextLocation.Matchmaking;
        }

        if (_gameStateClient.IsInMainMenu)
        {
            var mainMenuManager = FG.Common.ServiceLocator.Service<MainMenuManager>.Get();
            if (mainMenuManager.IsOnShopScreen)
            {
                return ContextLocation.InShop;
            }
            else
            {
                return ContextLocation.InMainMenu;
            }
        }

        if (_gameStateClient.IsInCreativeEditor)
        {
            return ContextLocation.CreativeEditor;
        }

        // Spectating needs both conditions. An eliminated player outside gameplay falls through to
        // InGame.
        if (_gameStateClient.IsInGameplay && Singleton<GlobalGameStateClient>.Instance.ClientPlayerManager.IsPlayerEliminatedInEpisode)
        {
            return ContextLocation.Spectating;
        }
        
        return ContextLocation.InGame;
    }

    private bool DetermineIsPlayerIdle()
    {
        // Idle is reported only when the AFK warning timeout was exceeded and the player is
        // neither matchmaking nor eliminated. For example, an AFK flag while spectating after
        // elimination reports false.
        return _isIdle && !_gameStateClient.IsInAnyMatchmakingState && !Singleton<GlobalGameStateClient>.Instance.ClientPlayerManager.IsPlayerEliminatedInEpisode;
    }

    public void ShowHeartbeatData()
    {
        var location = DeterminePlayerContextLocation();
        if (_currentLocation != location)
        {
            MTLog.Debug.Log(Category.Default, $"[HeartbeatManager] New location: {location} - Old Location: {_currentLocation}");
            _currentLocation = location;
        }
        
        var isPlayerIdle = DetermineIsPlayerIdle();
        if (isPlayerIdle != _currentIdle)
        {
            MTLog.Debug.Log(Category.Default, $"[HeartbeatManager] New idle: {isPlayerIdle} - Old idle: {_currentIdle}");
            _currentIdle = isPlayerIdle;
        }
    }
}
