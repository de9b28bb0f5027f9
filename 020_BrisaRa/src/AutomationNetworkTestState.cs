/*
 * Client game state that only sets up a connection. On Initialise it broadcasts the lobby display
 * and a "connecting_to_server" status. It then copies the profile's customisation selections into
 * the global client state. Last, it replaces itself on the state machine with a state that
 * connects to the stored IP and port, passing the player count on. Its per-frame, input, teardown
 * and disconnect overrides are empty.
 */
using FG.Common;
using BrisaRa;
using MIVAREX.Utility;
using BrisaRa.UI;

class AutomationNetworkTestState : ClientGameState
{
    int _playerCount;
    PlayerProfile _profile;
    string _ipAddress;
    int _port;

    public AutomationNetworkTestState(GameStateMachine gsm, ClientGameStateData clientGameStateData, int playerCount, PlayerProfile profile, string ip, int port) : base(gsm, clientGameStateData)
    {
        _playerCount = playerCount;
        _profile = profile;
        _ipAddress = ip;
        _port = port;
    }

    public override void Initialise()
    {
        Events.Broadcaster.Instance.Broadcast(new OnDisplayLobby());
        Events.Broadcaster.Instance.Broadcast(new OnServerStatusUpdate("connecting_to_server", null));

        // Selections are written before the state is swapped, so they are already in the global
        // state when the connecting state starts.
        SetupData();
        StartConnecting();
    }

    public override void ProcessDebugInput()
    {
        
    }

    public override void ProcessInput()
    {
    }

    public override void Update(float deltaTime)
    {
    }
    public override void FixedUpdate(float fixedDeltaTime)
    {
    }
    public override void Teardown()
    {
        
    }
    public override void OnDisconnect()
    {
    }

    private void SetupData()
    {
        Singleton<GlobalGameStateClient>.Instance.CustomisationSelections = _profile.CustomisationSelections;
    }

    private void StartConnecting()
    {
        // ReplaceCurrentState takes this state off the machine, so no later code in this state
        // depends on it staying active.
        _gsm.ReplaceCurrentState(new StateDebugConnectToSpecificServer(_gsm, _ipAddress, _port, false, _gameStateData, _playerCount));
    }
}
