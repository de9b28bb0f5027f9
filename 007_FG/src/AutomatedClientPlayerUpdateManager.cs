/*
 * Drives per-frame updates for character controllers held in two fixed-capacity lists, one for
 * local players and one for remote ones, so more than one local player can be handled.
 * RegisterPlayer picks the list by the isLocalPlayer flag. Each update hook from the base manager
 * walks the local list first and the remote list second, calling the matching _Local or _Remote
 * method on every entry. Both lists write each controller's UpdateIndex, so unregistering tries
 * the local list first and then the remote one.
 */
using UnityEngine;
using FG.Common;

public sealed class AutomatedClientPlayerUpdateManager : PlayerUpdateManager
{
    /// <summary>
    /// Dense array of registered controllers: slots 0 to initialized-1 are filled, the rest are
    /// null, and each controller's UpdateIndex equals its slot.
    /// </summary>
    public class PlayerCollection
    {
        /// <summary>
        /// Register writes at index initialized without checking it, so callers must keep each
        /// collection to 60 controllers.
        /// </summary>
        private const int _MaxPlayerCount = 60;

        public readonly FallGuysCharacterController[] Players = new FallGuysCharacterController[_MaxPlayerCount];
        public int initialized = 0;

        /// <summary>
        /// Only clears slots; unlike UnregisterAllPlayers it leaves each controller's UpdateIndex
        /// unchanged.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < initialized; i++)
            {
                Players[i] = null;
            }
            initialized = 0;
        }

        public void Register(FallGuysCharacterController fgcc)
        {
            Players[initialized] = fgcc;
            fgcc.UpdateIndex = initialized;
            ++initialized;
        }

        public bool Unregister(FallGuysCharacterController fgcc)
        {
            // UpdateIndex is shared with the other collection, so a non-negative index only means
            // the controller sits in some collection; the identity check below confirms it is this
            // one.
            int index = fgcc.UpdateIndex;
            if (index >= 0)
            {
                if (fgcc == Players[index])
                {
                    // Swap-remove: the last entry fills the freed slot. With A, B, C at 0, 1, 2,
                    // removing A moves C to slot 0, sets C's index to 0, drops the count to 2 and
                    // clears slot 2.
                    Players[index] = Players[initialized - 1];
                    Players[index].UpdateIndex = index;
                    --initialized;
                    Players[initialized] = null;
                    // Must come after the index update above: when the removed controller is the
                    // last entry, it is copied onto itself and its index is rewritten, so this
                    // reset is what leaves it marked unregistered.
                    fgcc.UpdateIndex = -1;
                    return true;
                }
            }
            return false;
        }

        public void UnregisterAllPlayers()
        {
            for (int i = 0; i < initialized; i++)
            {
                Players[i].UpdateIndex = -1;
                Players[i] = null;
            }

            initialized = 0;
        }
    }    

    private PlayerCollection _localPlayers = new PlayerCollection();
    private PlayerCollection _remotePlayers = new PlayerCollection();

    public override void GameIsStarting()
    {
        // Returning before the base call means that on a combo server the manager is not enabled
        // and the late fixed update coroutine is not started.
        if (GameState.IsComboServer)
        {
            return;
        }

        for (int i = 0; i < _localPlayers.initialized; i++)
        {
            _localPlayers.Players[i].OnGameStarting_Local();
        }

        base.GameIsStarting();
    }

    protected override void OnDestroy()
    {
        _localPlayers.Dispose();
        _localPlayers = null;
        _remotePlayers.Dispose();
        _remotePlayers = null;

        base.OnDestroy();
    }

    protected override void OnManagedLateFixedUpdate()
    {
        for (int i = 0; i < _localPlayers.initialized; i++)
        {
            _localPlayers.Players[i].OnManagedLateFixedUpdate_LocalOrServer();
        }
        for (int i = 0; i < _remotePlayers.initialized; i++)
        {
            _remotePlayers.Players[i].OnManagedLateFixedUpdate_Remote();
        }
    }

    protected override void OnManagedFixedUpdate()
    {
        // Read once per step and passed to every player so all of them see the same values;
        // simulate is true when automatic physics simulation is off.
        Vector3 gravity = Physics.gravity;
        int frameCount = Time.frameCount;
        int fixedFrameCount = GameState.FixedFrameCount;
        bool captureMode = GameState.CaptureMode;
        float simulationFixedTime = GameState.SimulationFixedTime;
        bool simulate = !Physics.autoSimulation;

        for (int i = 0; i < _localPlayers.initialized; i++)
        {
            _localPlayers.Players[i].OnManagedFixedUpdate_Local(simulate, gravity, simulationFixedTime);
        }
        for (int i = 0; i < _remotePlayers.initialized; i++)
        {
            _remotePlayers.Players[i].OnManagedFixedUpdate_Remote(frameCount, fixedFrameCount, captureMode, simulationFixedTime, gravity);
        }
    }

    protected override void OnManagedLateUpdate()
    {
        bool simulated = Physics.autoSimulation;
        float time = Time.time;
        float deltaTime = Time.deltaTime;

        // Player Late Update, only for local player.
        for (int i = 0; i < _localPlayers.initialized; i++)
        {
            _localPlayers.Players[i].OnManagedLateUpdate_Local(simulated, time, deltaTime);
        }
        // Player Late Update, only for remote players
        for (int i = 0; i < _remotePlayers.initialized; i++)
        {
            _remotePlayers.Players[i].OnManagedLateUpdate_Remote(simulated, deltaTime);
        }
    }

    protected override void OnManagedUpdate()
    {
        float simulationTime = GameState.SimulationTime;
        float simulationFixedTime =  GameState.SimulationFixedTime;
        float deltaTime = Time.deltaTime;

        // Player Update, only for local player.
        for (int i = 0; i < _localPlayers.initialized; i++)
        {
            _localPlayers.Players[i].OnManagedUpdate_Local(simulationTime, simulationFixedTime, deltaTime);
        }
        // Player Update, only for remote players
        for (int i = 0; i < _remotePlayers.initialized; i++)
        {
            _remotePlayers.Players[i].OnManagedUpdate_Remote(deltaTime);
        }
    }

    public override void RegisterPlayer(FallGuysCharacterController fgcc, bool isLocalPlayer)
    {
        if (isLocalPlayer)
        {
            _localPlayers.Register(fgcc);
        }
        else
        {
            _remotePlayers.Register(fgcc);
        }
    }

    public override void UnregisterPlayer(FallGuysCharacterController fgcc)
    {
        // The local list is tried first; its identity check rejects controllers whose UpdateIndex
        // refers to a slot in the remote list.
        if (!_localPlayers.Unregister(fgcc))
        {
            _remotePlayers.Unregister(fgcc);
        }
    }
    public override void UnregisterAllPlayers()
    {
        _localPlayers.UnregisterAllPlayers();
        _remotePlayers.UnregisterAllPlayers();
    }
}
