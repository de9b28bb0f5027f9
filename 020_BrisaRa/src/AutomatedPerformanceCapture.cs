using System.Collections;
using FG.Common;
using FG.Common.CatapultServices;
using FGDebug;
using BrisaRa;
using Rennelor.Tools.Utils;
using UnityEngine;

/// <summary>
/// This class Listens for the game start/end events to begin polling for and recording PerformanceData
/// </summary>
public class AutomatedPerformanceCapture : MonoBehaviour
{
    /// <summary>
    /// The handlers are never unregistered; the object persists across scenes so they stay valid.
    /// </summary>
    private void Awake()
    {
        Events.Broadcaster.Instance.Register<GameStateEvents.GameStartedEvent>(GameStartedEvent);
        Events.Broadcaster.Instance.Register<ClientGameSession.ClientGameSessionStatsEvent>(ClientGameSessionStatsEvent);
        Events.Broadcaster.Instance.Register<PlayerDisconnectedReasonEvent>(PlayerDisconnectedReasonEvent);
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Recording starts only for multiplayer rounds; it is stopped by the session stats event or by
    /// a disconnect.
    /// </summary>
    private void GameStartedEvent(GameStateEvents.GameStartedEvent data)
    {
        //We only want to Record Performance Data for Multiplayer games at this time
        if (data.Permission == GamePermission.Multiplayer)
        {
            //We call this  1 second after the game has started to allow Online profiles to finish loading and assigning
            //in the game so we will have valid playerdisplayinfos for reporting
            StartCoroutine(DelayStartRecordPerformanceData());
        }
    }

    private IEnumerator DelayStartRecordPerformanceData()
    {
        // The one second wait starts only after gameplay begins, not after the start event itself.
        yield return CoroutineUtils.WaitUntil(() => GameStateView.Instance.IsGamePlaying);
        yield return CoroutineUtils.WaitForSeconds.Get(1);

        Events.Broadcaster.Instance.Broadcast(new GlobalDebug.DebugStartRecordPerformanceData());
    }

    private void ClientGameSessionStatsEvent(ClientGameSession.ClientGameSessionStatsEvent data)
    {
        Events.Broadcaster.Instance.Broadcast(new GlobalDebug.DebugStopRecordPerformanceData());
    }

    private void PlayerDisconnectedReasonEvent(PlayerDisconnectedReasonEvent data)
    {
        Events.Broadcaster.Instance.Broadcast(new GlobalDebug.DebugStopRecordPerformanceData());
    }
}
