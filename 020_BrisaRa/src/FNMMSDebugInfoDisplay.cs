/*
 * Debug panel view model for matchmaking. It shows account, bucket, party, subregion and queue
 * information received over the event broadcaster, copies those values to the system clipboard,
 * and broadcasts text commands. Start registers seven handlers, and OnDestroy deregisters them. An
 * auth-token event reveals the panel and fills the properties, and a queued event turns on
 * CommandsEnabled. Game start, disconnect, main menu and splash screen events all reset to the
 * hidden, empty state. While revealed, a double press of the debug toggle on player 0 swaps
 * between the full panel and its small button.
 */
using BrisaRa;
using UnityEngine;
using TMPro;
using Events;
using Rennelor.Tools.MVVM;
using Rewired;
using UnityEngine.UI;

public class FNMMSDebugInfoDisplay : ViewModel
{
    [SerializeField]
    private CanvasGroup _canvasGroup;
    [SerializeField]
    private GameObject _panelGameObject;
    [SerializeField]
    private GameObject _panelButtonObject;

    /// <summary>
    /// Placeholder that PlayersQueuing shows until a queue update arrives; ResetDebugInfo restores
    /// it.
    /// </summary>
    private const string ConnectingToQueue = "Not in queue: Connecting to Queue";

    private string _accountId;
    private string _bucketId;
    private string[] _partyPlayerIds;
    private string _preferredSubregion;
    private string[] _subregions;
    private bool _commandsEnabled;
    /// <summary>
    /// Set only by ChangeState. Update checks it, so the input toggle works only after an
    /// auth-token event and before the next reset.
    /// </summary>
    private bool _isPanelEnabled;
    private string _playersQueuing = ConnectingToQueue;

    /// <summary>
    /// A Unity TextEditor kept only as a clipboard helper for CopyToClipBoard.
    /// </summary>
    private TextEditor _clipboardTextEditor = new TextEditor();

    public string AccountID
    {
        get { return _accountId; }
        set
        {
            _accountId = value;
            RaisePropertyChanged(nameof(AccountID));
        }
    }

    public string BucketID
    {
        get { return _bucketId; }
        set
        {
            _bucketId = value;
            RaisePropertyChanged(nameof(BucketID));
        }
    }

    public string PlayersQueuing
    {
        get { return _playersQueuing; }
        set
        {
            _playersQueuing = value;
            RaisePropertyChanged(nameof(PlayersQueuing));
        }
    }


    public string[] PartyPlayerIDs
    {
        get { return _partyPlayerIds; }
        set
        {
            _partyPlayerIds = value;
            RaisePropertyChanged(nameof(PartyPlayerIDs));
        }
    }

    public string PreferredSubregion
    {
        get { return _preferredSubregion; }
        set
        {
            _preferredSubregion = value;
            RaisePropertyChanged(nameof(PreferredSubregion));
        }
    }

    public string[] SubRegions
    {
        get { return _subregions; }
        set
        {
            _subregions = value;
            RaisePropertyChanged(nameof(SubRegions));
        }
    }

    public bool CommandsEnabled
    {
        get { return _commandsEnabled; }
        set
        {
            _commandsEnabled = value;
            RaisePropertyChanged(nameof(CommandsEnabled));
        }
    }

    private void Start()
    {
        // Toggle setActive to trigger OnEnable on ViewModelControllers on FNMMS_Debug_Info_View prefab.
        gameObject.SetActive(false);
        gameObject.SetActive(true);

        // Starts hidden: zero alpha, no raycast blocking, and both panel and button inactive until
        // an auth token arrives.
        ChangeState(false);
        CommandsEnabled = false;

        // Each registration here is mirrored by a Deregister in OnDestroy, so adding a handler
        // here needs a matching removal there.
        Events.Broadcaster.Instance.Register<DebugFNMMSAuthTokenReceived>(OnFNMMSAuthTokenReceived);
        Events.Broadcaster.Instance.Register<DebugFNMMSMatchmakeQueued>(OnClientQueued);
        Events.Broadcaster.Instance.Register<DebugFNMMSPlayersQueuingUpdate>(OnPlayersQueuingUpdated);
        Events.Broadcaster.Instance.Register<GameStateEvents.GameStartedEvent>(OnGameStarted);
        Events.Broadcaster.Instance.Register<OnDisconnectFromServer>(OnDisconnectFromServer);

        Events.Broadcaster.Instance.Register<BrisaRa.OnDisplayMainMenu>(OnDisplayMainMenu);
        Events.Broadcaster.Instance.Register<BrisaRa.OnDisplaySplashScreen>(OnDisplaySplashScreen);
    }

    public void ToggleDebugPanel()
    {
        // Swaps between the open panel and the collapsed button. Opening also blocks raycasts and
        // closing releases them; alpha is left untouched.
        var currentState = _panelGameObject.activeInHierarchy;

        _canvasGroup.blocksRaycasts = !currentState;

        _panelGameObject.SetActive(!currentState);
        _panelButtonObject.SetActive(currentState);
    }

    public void ChangeState(bool isEnabled)
    {
        _isPanelEnabled = isEnabled;

        // The button is hidden in both cases, so after this call either the full panel shows or
        // nothing does.
        _canvasGroup.alpha = isEnabled ? 1 : 0;
        _canvasGroup.blocksRaycasts = isEnabled;

        _panelGameObject.SetActive(isEnabled);
        _panelButtonObject.SetActive(false);
    }

    public void CopyAccountIDToClipboard()
    {
        CopyToClipBoard(AccountID);
    }

    public void CopyBucketIDToClipboard()
    {
        CopyToClipBoard(BucketID);
    }

    public void CopyPartyIDsToClipboard()
    {
        // Joins the IDs with commas; a null array copies an empty string.
        CopyToClipBoard(PartyPlayerIDs != null ? string.Join(",", PartyPlayerIDs) : "");
    }

    public void CopyPreferredSubRegionToClipboard()
    {
        CopyToClipBoard(PreferredSubregion);
    }

    public void CopySubRegionsToClipboard()
    {
        CopyToClipBoard(SubRegions != null ? string.Join(",", SubRegions) : "");
    }

    public void SendFlushCommand()
    {
        SendCommandEvent("flush");
    }

    public void SendPauseCommand()
    {
        SendCommandEvent("pause");
    }

    public void SendResumeCommand()
    {
        SendCommandEvent("resume");
    }

    public void SendPopCommand()
    {
        SendCommandEvent("pop");
    }

    public void SendShutdownCommand()
    {
        SendCommandEvent("shutdown");
    }

    public void SendKillCommand()
    {
        SendCommandEvent("kill");
    }

    private void CopyToClipBoard(string stringToCopy)
    {
        // Selecting all the loaded text and calling Copy places it on the system clipboard.
        _clipboardTextEditor.text = stringToCopy;
        _clipboardTextEditor.SelectAll();
        _clipboardTextEditor.Copy();
    }

    private void SendCommandEvent(string command)
    {
        // Wraps the fixed command word from each Send button method in a DebugFNMMSCommand and
        // broadcasts it; this class does not handle the command itself.
        var e_cmd = new DebugFNMMSCommand()
        {
            command = command
        };

        Broadcaster.Instance.Broadcast(e_cmd);
    }

    private void Update()
    {
        // Needs a double press, not a single one, of Debug_DebugMenuToggle on player index 0.
        if (_isPanelEnabled && ReInput.players.GetPlayer(0).GetButtonDoublePressDown(RewiredConsts.Action.Debug_DebugMenuToggle))
        {
            ToggleDebugPanel();
        }
    }

    private void OnFNMMSAuthTokenReceived(DebugFNMMSAuthTokenReceived ev)
    {
        // Reveals the panel first, then fills it; each setter raises its own property-changed
        // notification.
        ChangeState(true);

        AccountID = ev.accountID;
        BucketID = ev.bucketID;
        PartyPlayerIDs = ev.partyPlayerIDs;
        PreferredSubregion = ev.preferredSubRegion;
        SubRegions = ev.subRegions;
    }

    private void OnPlayersQueuingUpdated(DebugFNMMSPlayersQueuingUpdate ev)
    {
        PlayersQueuing = ev.playersQueuing;
    }

    private void OnDisconnectFromServer(OnDisconnectFromServer ev)
    {
        ResetDebugInfo();
    }

    private void OnDisplayMainMenu(BrisaRa.OnDisplayMainMenu ev)
    {
        ResetDebugInfo();
    }

    private void OnDisplaySplashScreen(BrisaRa.OnDisplaySplashScreen ev)
    {
        ResetDebugInfo();
    }

    private void OnClientQueued(DebugFNMMSMatchmakeQueued ev)
    {
        // The guard avoids a redundant change notification when commands are already enabled.
        if (!CommandsEnabled)
        {
            CommandsEnabled = true;
        }
    }

    private void OnGameStarted(GameStateEvents.GameStartedEvent obj)
    {
        ResetDebugInfo();
    }

    private void ResetDebugInfo()
    {
        // Shared by all four reset events. Strings become empty, arrays become null, commands are
        // disabled and the queue placeholder returns.
        ChangeState(false);

        AccountID = string.Empty;
        BucketID = string.Empty;
        PartyPlayerIDs = null;
        PreferredSubregion = string.Empty;
        SubRegions = null;

        CommandsEnabled = false;

        PlayersQueuing = ConnectingToQueue;
    }

    protected override void OnDestroy()
    {
        Events.Broadcaster.Instance.Deregister<DebugFNMMSAuthTokenReceived>(OnFNMMSAuthTokenReceived);
        Events.Broadcaster.Instance.Deregister<DebugFNMMSMatchmakeQueued>(OnClientQueued);
        Events.Broadcaster.Instance.Deregister<DebugFNMMSPlayersQueuingUpdate>(OnPlayersQueuingUpdated);
        Events.Broadcaster.Instance.Deregister<GameStateEvents.GameStartedEvent>(OnGameStarted);
        Events.Broadcaster.Instance.Deregister<OnDisconnectFromServer>(OnDisconnectFromServer);

        Events.Broadcaster.Instance.Deregister<BrisaRa.OnDisplayMainMenu>(OnDisplayMainMenu);
        Events.Broadcaster.Instance.Deregister<BrisaRa.OnDisplaySplashScreen>(OnDisplaySplashScreen);

        // Deregistration runs before the base teardown.
        base.OnDestroy();
    }
}
