/*
 * Drives per-frame updates for all registered character controllers on the server through one
 * dense array, calling each controller's _Server methods from the base manager's hooks.
 * Registration ignores isLocalPlayer. Each controller's UpdateIndex tracks its slot, so removal
 * can swap the last entry into the freed one.
 */
using UnityEngine;
using FG.Common;

public sealed class ServerPlayerUpdateManager : PlayerUpdateManager
{
    /// <summary>
    /// RegisterPlayer writes at _initializedPlayers without checking it, so at most 60 controllers
    /// can be held.
    /// </summary>
    const int _MaxPlayerCount = 60;

    FallGuysCharacterController[] _players = new FallGuysCharacterController[_MaxPlayerCount];

    int _initializedPlayers = 0;

    public override void GameIsStarting()
    {
        // There is no combo server check here, so this runs the start hook on every registered
        // player and then the base start.
        for (int i = 0; i < _initializedPlayers; i++)
        {
            _players[i].OnGameStarting_Local();
        }

        base.GameIsStarting();
    }

    protected override void OnDestroy()
    {
        _players = null;

        base.OnDestroy();
    }

    protected override void OnManagedLateFixedUpdate()
    {
        for (int i = 0; i < _initializedPlayers; i++)
        {
            _players[i].OnManagedLateFixedUpdate_LocalOrServer();
        }
    }

    protected override void OnManagedFixedUpdate()
    {
        Vector3 gravity = Physics.gravity;
        bool simulate = !Physics.autoSimulation;

        for (int i = 0; i < _initializedPlayers; i++)
        {
            _players[i].OnManagedFixedUpdate_Server(simulate, gravity);
        }
    }
    protected override void OnManagedLateUpdate()
    {
        bool simulated = Physics.autoSimulation;
        float time = Time.time;
        float deltaTime = Time.deltaTime;

        for (int i = 0; i < _initializedPlayers; i++)
        {
            _players[i].OnManagedLateUpdate_Server(simulated, time, deltaTime);
        }
    }

    protected override void OnManagedUpdate()
    {
        float simulationTime = GameState.SimulationTime;
        float simulationFixedTime =  GameState.SimulationFixedTime;
        float deltaTime = Time.deltaTime;

        for (int i = 0; i < _initializedPlayers; i++)
        {
            _players[i].OnManagedUpdate_Server(simulationTime, simulationFixedTime, deltaTime);
        }
    }

    public override void RegisterPlayer(FallGuysCharacterController fgcc, bool isLocalPlayer)
    {
        _players[_initializedPlayers] = fgcc;
        fgcc.UpdateIndex = _initializedPlayers;
        ++_initializedPlayers;
    }

    public override void UnregisterPlayer(FallGuysCharacterController fgcc)
    {
        // -1 is the value removal leaves behind; any other index is used directly as a slot.
        if (fgcc.UpdateIndex == -1)
        {
            return;
        }

        int index = fgcc.UpdateIndex;
        // Swap-remove: removing slot 1 of 3 moves slot 2's controller into slot 1 and clears slot
        // 2. The removed controller's index is reset last, since it may be the entry that was
        // moved.
        _players[index] = _players[_initializedPlayers - 1];
        _players[index].UpdateIndex = index;
        --_initializedPlayers;
        _players[_initializedPlayers] = null;
        fgcc.UpdateIndex = -1;
    }
    public override void UnregisterAllPlayers()
    {
        for (int i = 0; i < _initializedPlayers; i++)
        {
            _players[i].UpdateIndex = -1;
            _players[i] = null;
        }

        _initializedPlayers = 0;
    }
}
