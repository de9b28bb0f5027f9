/*
 * Drives per-frame updates for one local character controller and a dense array of remote ones.
 * The local player lives in a single field guarded by _localPlayerIsActive. Remotes use
 * swap-remove storage keyed by each controller's UpdateIndex. Each update hook from the base
 * manager calls the local player's _Local method first, then each remote's _Remote method, with
 * engine and game-state values read once per hook.
 */
using UnityEngine;
using FG.Common;

public sealed class ClientPlayerUpdateManager : PlayerUpdateManager
{
    /// <summary>
    /// Capacity for remotes only; together with the local slot the total is 60. RegisterPlayer
    /// writes at _initializedRemotes without checking it.
    /// </summary>
    private const int _MaxRemotePlayerCount = 59;   // Avoid localPlayer
    /// <summary>
    /// Guards every local call, so the hooks do nothing on the local side until a local player
    /// registers.
    /// </summary>
    private bool _localPlayerIsActive = false;

    private FallGuysCharacterController _localPlayer;
    private FallGuysCharacterController[] _remotePlayers = new FallGuysCharacterController[_MaxRemotePlayerCount];
    private int _initializedRemotes = 0;

    public override void GameIsStarting()
    {
        // Returning early skips the base call, so on a combo server the manager is not enabled and
        // the late fixed coroutine does not start.
        if (GameState.IsComboServer)
        {
            return;
        }

        if (_localPlayerIsActive)
        {
            _localPlayer.OnGameStarting_Local();
        }

        base.GameIsStarting();
    }

    protected override void OnDestroy()
    {
        _localPlayer = null;
        _remotePlayers = null;
        _localPlayerIsActive = false;

        base.OnDestroy();
    }

    protected override void OnManagedLateFixedUpdate()
    {
        if (_localPlayerIsActive)
        {
            _localPlayer.OnManagedLateFixedUpdate_LocalOrServer();
        }
        for (int i = 0; i < _initializedRemotes; i++)
        {
            _remotePlayers[i].OnManagedLateFixedUpdate_Remote();
        }
    }

    protected override void OnManagedFixedUpdate()
    {
        Vector3 gravity = Physics.gravity;
        int frameCount = Time.frameCount;
        int fixedFrameCount = GameState.FixedFrameCount;
        bool captureMode = GameState.CaptureMode;
        float simulationFixedTime = GameState.SimulationFixedTime;
        bool simulate = !Physics.autoSimulation;

        if (_localPlayerIsActive)
        {
            _localPlayer.OnManagedFixedUpdate_Local(simulate, gravity, simulationFixedTime);
        }
        for (int i = 0; i < _initializedRemotes; i++)
        {
            _remotePlayers[i].OnManagedFixedUpdate_Remote(frameCount, fixedFrameCount, captureMode, simulationFixedTime, gravity);
        }
    }

    protected override void OnManagedLateUpdate()
    {
        bool simulated = Physics.autoSimulation;
        float time = Time.time;
        float deltaTime = Time.deltaTime;

        // Player Late Update, only for local player.
        if (_localPlayerIsActive)
        {
            _localPlayer.OnManagedLateUpdate_Local(simulated, time, deltaTime);
        }
        // Player Late Update, only for remote players
        for (int i = 0; i < _initializedRemotes; i++)
        {
            _remotePlayers[i].OnManagedLateUpdate_Remote(simulated, deltaTime);
        }
    }

    protected override void OnManagedUpdate()
    {
        float simulationTime = GameState.SimulationTime;
        float simulationFixedTime =  GameState.SimulationFixedTime;
        float deltaTime = Time.deltaTime;

        // Player Update, only for local player.
        if (_localPlayerIsActive)
        {
            _localPlayer.OnManagedUpdate_Local(simulationTime, simulationFixedTime, deltaTime);
        }
        // Player Update, only for remote players
        for (int i = 0; i < _initializedRemotes; i++)
        {
            _remotePlayers[i].OnManagedUpdate_Remote(deltaTime);
        }
    }

    public override void RegisterPlayer(FallGuysCharacterController fgcc, bool isLocalPlayer)
    {
        if (isLocalPlayer)
        {
            // A second local registration replaces the first without unregistering it; the local
            // controller is given no UpdateIndex.
            _localPlayer = fgcc;
            _localPlayerIsActive = true;
        }
        else
        {
            _remotePlayers[_initializedRemotes] = fgcc;
            fgcc.UpdateIndex = _initializedRemotes;
            _initializedRemotes++;
        }
    }

    public override void UnregisterPlayer(FallGuysCharacterController fgcc)
    {
        // The local player is matched by reference, since UpdateIndex is only maintained for
        // remotes.
        if (fgcc == _localPlayer)
        {
            _localPlayer = null;
            _localPlayerIsActive = false;
            return;
        }

        if (fgcc.UpdateIndex < 0)
        {
            // Ensure is already unregistered if the index is not in valid bounds
            return;
        }

        int index = fgcc.UpdateIndex;
        // Swap-remove: the last remote fills the freed slot. With remotes at 0, 1, 2, removing
        // index 0 moves the one at 2 into slot 0 and clears slot 2.
        _remotePlayers[index] = _remotePlayers[_initializedRemotes - 1];
        _remotePlayers[index].UpdateIndex = index;
        _initializedRemotes--;
        _remotePlayers[_initializedRemotes] = null;
        // Set last, because a removed controller that was itself the last entry had its index
        // rewritten just above.
        fgcc.UpdateIndex = -1;
    }
    public override void UnregisterAllPlayers()
    {
        _localPlayer = null;
        _localPlayerIsActive = false;

        for (int i = 0; i < _initializedRemotes; i++)
        {
            _remotePlayers[i].UpdateIndex = -1;
            _remotePlayers[i] = null;
        }
        _initializedRemotes = 0;
    }
}
