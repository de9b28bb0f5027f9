/*
 * Automates the player-one game client from command-line flags. Awake reads the environment, show,
 * outfit, lobby code, intro-skip, account-unlink and connection-delay settings into fields.
 * AutomatedClientLoop then walks the client through the menus one step at a time. Modal popups are
 * matched by message key and turned into error flags, which the loop answers by confirming and
 * waiting. Each pass checks which UI components are present, runs any unfinished steps, and sleeps
 * for a loop time picked by the selected behaviour. ProfileStats and RoundProfile record per-round
 * timing and profiler stats, adding each round to a JSON file.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using Rennelor.Automation.Utility;
using Newtonsoft.Json;
using Rennelor.Automation.Utility.Profiling;
using Rewired;
using FG.Common;
using MIVAREX.Utility;
using BrisaRa;
using Events;
using System;
using System.Collections.Generic;
using PlayEveryWare.EpicOnlineServices;
using Epic.OnlineServices;

public class PlayerOneAutomatedClient : AutomatedClient
{
    private const string _environmentSettingCommandLineParam = "-environment";
    private const string _chooseRandomOutfitCommandLineParam = "-automatedclientsetoutfit";
    private const string _connectionDelayCommandLineParam = "-automatedclientconnectiondelay";
    private const string _repeatConnectionDelayCommandLineParam = "-repeatconnectiondelay";
    private const string _selectShowCommandLineParam = "-selectshow";
    private const string _noAudioCommandLineParam = "-noaudio";
    private const string _skipIntroCamsParam = "-skipintrocams";
    private const string _customLobbyCode = "-customlobbycode";
    private const string _deleteAccountParam = "-unlinkaccount";

    /// <summary>
    /// Progress flags for the one-time menu steps. Each is set once its step completes, so later
    /// loop passes skip that step.
    /// </summary>
    private bool _accountDeleted = false;
    private bool _environmentSelected = false;
    private bool _eosLoggedIn = false;
    private bool _tutorialSkipped = false;
    private bool _outfitSelected = false;
    private bool _codeSet = false;

    private MatchmakingEnvironment _environment;

    protected override void Awake()
    {
        base.Awake();

        // Register for Debug Event so we know what Client Settings to apply
        Broadcaster.Instance.Register<PlayerProfileSettingsLoadedEvent>(LoadAudioSetting);
        _environment = LoadEnvironmentSetting();
        _showToSelect = TryLoadSelectedShowParam();
        // _outfitSelected starts true unless -automatedclientsetoutfit is given, so outfit
        // randomising only runs when the flag asks for it.
        _outfitSelected = LoadChooseRandomOutfitSetting();
        _skipIntros = CommandLineUtils.HasCommandLineArg(_skipIntroCamsParam);
        // Marking the account as already deleted when -unlinkaccount is absent means the unlink
        // step in the loop only runs when that flag is given.
        if (!CommandLineUtils.HasCommandLineArg(_deleteAccountParam))
        {
            _accountDeleted = true;
        }
        // This is an empty string when the flag is absent, and the loop skips the lobby-code step
        // when it is empty.
        _lobbyCode = CustomLobbyShowCode();
        TryLoadConnectionDelayParams();

        Broadcaster.Instance.Register<BrisaRa.UI.ModalMessageShowedEvent>(OnPopupMessage);

        UpdateLoopTimeBasedOnSelectedBehaviour();

        // With WaitForMatchmaking set, _running starts false. The main-menu behaviour is then held
        // back until the client connects and finds the game not yet playing, which sets _running
        // back to true.
        if(LaunchSettings != null && LaunchSettings.WaitForMatchmaking)
        {
            Debug.Log("[FakeClient] Waiting to start");
            _running = false;
        }

        // Marks the welcome slides as seen and saves. The same write is repeated after environment
        // selection.
        PlayerPrefsUtils.SetBool("WelcomeSlidesSeen", true);
        PlayerPrefsWrapper.Save();
    }

    private void OnDestroy()
    {
        Broadcaster.Instance.Deregister<PlayerProfileSettingsLoadedEvent>(LoadAudioSetting);
    }

    private bool _running = true;
    private void OnPopupMessage(BrisaRa.UI.ModalMessageShowedEvent obj)
    {
        // Maps known popup message keys to error flags. AutomatedClientLoop and
        // HandleOutfitSelection clear those flags after confirming and waiting. The unlink
        // confirmation is dismissed at once, and unknown messages are ignored.
        switch (obj.Data.Message)
        {
            case "catapult_content_update_required_description":
                _outfitContentRestartRequiredError = true;
                break;
            case "request_error_save_config":
                _outfitRequestError = true;
                break;
            case "connection_error_player_already_connected":
                _alreadyConnectedError = true;
                break;
            case "connection_error_game_in_progress":
                _roundStartedError = true;
                break;
            case "Account unlinked successfully, please relaunch the game":
                MenuController.SelectConfirm();
                break;
        }
    }

    private bool _outfitRequestError = false;
    private bool _outfitContentRestartRequiredError = false;
    private bool _alreadyConnectedError = false;
    private bool _roundStartedError = false;
    private bool _skipIntros = false;
    /// <summary>
    /// _connectionDelayed is set after the first delay. When _repeatConnectionDelay is on, it is
    /// cleared on each connection, so the delay runs again before the next time the client returns
    /// to the menu unconnected.
    /// </summary>
    public bool _connectionDelayed = false;
    public bool _repeatConnectionDelay = false;
    private float _minConnectionDelay = 0;
    private float _maxConnectionDelay = 0;
    private string _showToSelect = string.Empty;
    private bool _showSelected = false;


    private void LoadAudioSetting(PlayerProfileSettingsLoadedEvent evt)
    {
        // This runs on every profile-settings load, so the mute is applied again whenever settings
        // reload.
        if (CommandLineUtils.HasCommandLineArg(_noAudioCommandLineParam))
        {
            Singleton<GlobalGameStateClient>.Instance.PlayerProfile.AudioSettings.MasterVolume = 0;
            Singleton<GlobalGameStateClient>.Instance.PlayerProfile.AudioSettings.ApplySettings();
        }
    }

    private MatchmakingEnvironment LoadEnvironmentSetting()
    {
        // Each occurrence of -environment overwrites the result, so the last one wins. A value
        // that fails to parse resets the result to the enum's zero value, which is also the result
        // when the flag is absent.
        MatchmakingEnvironment defaultEnv = default(MatchmakingEnvironment);

        var args = Environment.GetCommandLineArgs();
        for (int argIndex = 0; argIndex < args.Length; argIndex++)
        {
            if (args[argIndex] == _environmentSettingCommandLineParam)
            {
                string envValue = args[argIndex + 1];
                Enum.TryParse<MatchmakingEnvironment>(envValue, out defaultEnv);
            }
        }

        return defaultEnv;
    }

    private string TryLoadSelectedShowParam()
    {
        var args = Environment.GetCommandLineArgs();
        string defaultAutomationShow = string.Empty;
        for (int argIndex = 0; argIndex < args.Length; argIndex++)
        {
            if (args[argIndex] == _selectShowCommandLineParam)
            {
                // The last -selectshow value wins; without the flag the result stays empty.
                defaultAutomationShow = args[argIndex + 1];
                Debug.Log($"[AutomatedClient] Show selection setting found: {defaultAutomationShow}");
            }
        }
        return defaultAutomationShow;

    }

    private string CustomLobbyShowCode()
    {
        var args = Environment.GetCommandLineArgs();
        string customLobbyCode = string.Empty;
        for (int argIndex = 0; argIndex < args.Length; argIndex++)
        {
            if (args[argIndex] == _customLobbyCode)
            {
                customLobbyCode = args[argIndex + 1];
                Debug.Log($"[AutomationClient] Custom Lobby Code found: {customLobbyCode}");
            }
        }
        return customLobbyCode;

    }

    private bool LoadChooseRandomOutfitSetting()
    {
        bool result = true;
        var args = Environment.GetCommandLineArgs();
        for (int argIndex = 0; argIndex < args.Length; argIndex++)
        {
            if (args[argIndex] == _chooseRandomOutfitCommandLineParam)
            {
                // Only the presence of the flag matters; any value after it is ignored.
                result = false;
            }
        }

        return result;
    }

    private float _loopTime = 1f;
    private string _lobbyCode = string.Empty;

    /// <summary>
    /// -automatedclientconnectiondelay takes up to two following numbers, min then max, and the
    /// length checks parse only the values that exist. For example,
    /// "-automatedclientconnectiondelay 5 10" sets min 5 and max 10, while a lone "5" leaves max at
    /// 0.
    /// </summary>
    private void TryLoadConnectionDelayParams()
    {
        var args = System.Environment.GetCommandLineArgs();
        for (int argIndex = 0; argIndex < args.Length; argIndex++)
        {
            if (args[argIndex] == _connectionDelayCommandLineParam)
            {
                if (args.Length >= (argIndex + 2))
                    float.TryParse(args[argIndex + 1], out _minConnectionDelay);
                if (args.Length >= (argIndex + 3))
                    float.TryParse(args[argIndex + 2], out _maxConnectionDelay);
            }
            if (args[argIndex] == _repeatConnectionDelayCommandLineParam)
            {
                _repeatConnectionDelay = true;
            }
        }
    }

    /// <summary>
    /// Sets the pause between loop passes: 0.2 s for Follow, 0.01 s for Grab, Soak and Random, and
    /// 1 s for any other behaviour.
    /// </summary>
    private void UpdateLoopTimeBasedOnSelectedBehaviour()
    {
        switch (SelectedBehaviour)
        {
            case BehaviourSetting.Follow:
                _loopTime = 0.2f;
                break;
            case BehaviourSetting.Grab:
            case BehaviourSetting.Soak:
            case BehaviourSetting.Random:
                _loopTime = 0.01f;
                break;

            default:
                _loopTime = 1f;
                break;
        }
    }

    /// <summary>
    /// Every pass re-checks the whole sequence from the top, and finished steps are skipped by
    /// their flags. A step that yields resumes within the same pass, so the checks after it still
    /// run in that pass.
    /// </summary>
    public override IEnumerator AutomatedClientLoop()
    {
        while (IsAlive)
        {
            // Unlinking runs only after environment selection and EOS login, and it ends the loop
            // for good.
            if (_environmentSelected && !_accountDeleted && _eosLoggedIn)
            {
                yield return HandleDeleteAccount();
                yield break;
            }

            // Login waits 5 s before confirming. If no local user id appears, it is tried again on
            // a later pass.
            if (_environmentSelected && IsComponentPresent<MainMenuManager>() && !_eosLoggedIn && !_accountDeleted)
            {
                yield return new WaitForSeconds(5f);
                yield return HandleEOSLogin();
            }

            // Reaching the main menu counts as environment selection done, even if no selection
            // screen appeared, and it switches Rewired to the menu control map. Because this check
            // comes first, a pass that sees the main menu skips the selection-screen step below.
            if (!_environmentSelected && IsComponentPresent<MainMenuManager>())
            {
                Singleton<RewiredManager>.Instance.SetActiveMap(RewiredManager.MenuControlMap, 0, false, false);
                _environmentSelected = true;
            }

            // Seeing the top bar is taken as the tutorial being past; the flag only stops this log
            // from repeating.
            if (!_tutorialSkipped && IsComponentPresent<TopBarViewModel>())
            {
                Debug.Log("[AutomatedClient] Tutorial Skipped");
                _tutorialSkipped = true;
            }

            // Waits 5 s, then picks the environment read from the command line.
            // _environmentSelected is set on a later pass, once the main menu is found.
            if (!_environmentSelected && IsComponentPresent<EnvironmentSelectionHandler>())
            {
                yield return new WaitForSeconds(5f);
                HandleEnvironmentSelection();
                PlayerPrefsUtils.SetBool("WelcomeSlidesSeen", true);
                PlayerPrefsWrapper.Save();
            }

            // Reward popups are dismissed with cancel before any other menu work.
            if(IsComponentPresent<FG.Common.Prefab_UI_RewardBase>())
            {
                yield return SelectCancelButton();
            }

            if (_environmentSelected)
            {
                // Confirms the error popup and backs off for 30 s before the flag is cleared and a
                // connection can be tried again.
                if (_roundStartedError)
                {
                    MenuController.SelectConfirm();
                    Debug.Log("[AutomatedClient] Round started error connection error encountered, waiting...");
                    yield return new WaitForSeconds(30);
                    _roundStartedError = false;
                }

                if (_alreadyConnectedError)
                {
                    MenuController.SelectConfirm();
                    Debug.Log("[AutomatedClient] Already connected error encountered, waiting...");
                    yield return new WaitForSeconds(30);
                    _alreadyConnectedError = false;
                }

                // Runs once, when a lobby code was given and the top bar is shown. _codeSet is set
                // whether or not the join succeeded.
                if (!_codeSet && _lobbyCode != string.Empty && IsComponentPresent<TopBarViewModel>())
                {
                    yield return HandleCustomLobbyCode(_lobbyCode);
                    _codeSet = true;
                }

                if (!IsConnectedToServer())
                {
                    // Hides the newsfeed popup only when there are unread articles and the popup
                    // view is on screen.
                    if (Singleton<Newsfeed>.Instance != null && Singleton<Newsfeed>.Instance.UnreadArticles.Count > 0)
                    {
                        NewsfeedPopupViewModel newsFeed = FindObjectOfType<NewsfeedPopupViewModel>();
                        if (newsFeed != null)
                        {
                            Singleton<Newsfeed>.Instance.HidePopup();
                        }
                    }

                    if (!_outfitSelected && IsComponentPresent<TopBarViewModel>())
                    {
                        yield return HandleOutfitSelection();
                    }
                    AnySelectedShowsViewModel selectedShowViewModel;
                    // Asks for the show selection on each pass until the view model reports one
                    // selected. _showSelected is reset on connecting, so the check repeats after
                    // each match.
                    if (!_showSelected && IsComponentPresent<AnySelectedShowsViewModel>(out selectedShowViewModel))
                    {
                        if (selectedShowViewModel != null)
                        {
                            if (!selectedShowViewModel.AnySelectedShows)
                            {
                                HandleShowSelection(_showToSelect);
                            }
                            else
                            {
                                _showSelected = true;
                            }
                        }
                    }

                    if (!_connectionDelayed)
                    {
                        yield return HandleConnectionDelay();
                        _connectionDelayed = true;
                    }

                    // Client state is cleared every pass while unconnected, just before the
                    // main-menu behaviour runs.
                    ClearClientState();

                    if (_running)
                    {
                        // The two soak behaviours skip the frame-rate cap; every other behaviour
                        // applies it.
                        if (SelectedBehaviour != BehaviourSetting.Soak && SelectedBehaviour != BehaviourSetting.MenuSoak)
                        {
                            SetFrameRateCap();
                        }

                        if (IsComponentPresent<FNMMSDebugInfoDisplay>())
                        {
                            FNMMSDebugInfoDisplay fnmmDisplay = FindObjectOfType<FNMMSDebugInfoDisplay>();
                            fnmmDisplay.gameObject.SetActive(false);
                        }

                        yield return Behaviour.MainMenuBehaviour();
                    }
                }
                else if (IsConnectedToServer())
                {
                    _showSelected = false;
                    if (_repeatConnectionDelay)
                    {
                        _connectionDelayed = false;
                    }

                    // Before play starts, keyboard input goes to this player number (0 when
                    // unset), _running is turned back on and the client waits for the game to
                    // start. Intro cameras are stopped afterwards when -skipintrocams was given.
                    if (!Singleton<GlobalGameStateClient>.Instance.GameStateView.IsGamePlaying)
                    {
                        MenuController.SetKeyboardAsActive(PlayerNumber.GetValueOrDefault(), new int[] { 0 });
                        _running = true;
                        yield return Behaviour.WaitForGameStartBehaviour();
                        if (_skipIntros)
                        {
                            CameraDirector cameraDirector = FindObjectOfType<CameraDirector>();
                            if (cameraDirector != null)
                            {
                                cameraDirector.StopIntroCameras();
                            }
                        }
                    }
                    else
                    {
                        yield return ApplyInGameBehaviour();
                    }
                }
            }
            else
            {
                // Until environment selection is done, the only work each pass does is clearing
                // client state.
                ClearClientState();
            }


            yield return new WaitForSeconds(_loopTime);
        }
    }

    /// <summary>
    /// Waits 5 s, broadcasts the delete-account event, wipes local player data and then calls
    /// SetActive(false). The popup confirming the unlink is dismissed by OnPopupMessage.
    /// </summary>
    private IEnumerator HandleDeleteAccount()
    {
        yield return new WaitForSeconds(5f);

        Broadcaster.Instance.Broadcast(new SROptions.DebugDeleteCatapultAccountEvent());
        FGDebug.GlobalDebug.DeletePlayerData();

        // cool it guys, we should be wiped but just in case
        _accountDeleted = true;
        Debug.Log("[AutomatedClient] Account Deleted");
        SetActive(false);
    }

    private void HandleEnvironmentSelection()
    {
        EnvironmentSelectionHandler envSelector = FindObjectOfType<EnvironmentSelectionHandler>();
        if (envSelector != null)
        {
            envSelector.SelectedEnv(_environment);
        }
    }

    /// <summary>
    /// Unlocks all customiser items and waits 20 s. It then clears any content-restart or
    /// save-request popup, each with its own wait, and randomises the outfit. _outfitSelected is
    /// set only at the very end.
    /// </summary>
    private IEnumerator HandleOutfitSelection()
    {
        Debug.Log("[AutomatedClient] Setting Costume");
        Broadcaster.Instance.Broadcast(new FGDebug.GlobalDebug.DebugUnlockAllCustomiserItems());
        yield return new WaitForSeconds(20);

        if(_outfitContentRestartRequiredError)
        {
            MenuController.SelectConfirm();
            yield return new WaitForSeconds(30);
            _outfitContentRestartRequiredError = false;
        }

        if (_outfitRequestError)
        {
            MenuController.SelectConfirm();
            yield return new WaitForSeconds(5);
            _outfitRequestError = false;
        }
 
        yield return SetRandomOutfit();
        yield return new WaitForSeconds(5);
        _outfitSelected = true;
    }

    private void HandleShowSelection(string showName = "")
    {
        AutomatedClientCommonCommands.TrySelectShow(showName, "main_show");
    }

    /// <summary>
    /// Waits for the menu, opens the show selector, then tabs left, moves left and confirms, with 2
    /// s pauses between steps. If an input-field modal then appears, the code is submitted through
    /// the private lobbies tab.
    /// </summary>
    private IEnumerator HandleCustomLobbyCode(string lobbyCode)
    {
        Debug.Log("[AutomationClient] Setting Custom Lobby Code");

        // wait for element to show up
        yield return new WaitForSeconds(5);

        if (!_codeSet)
        {
            FindObjectOfType<MainMenuManager>().DisplayShowSelector();
            yield return new WaitForSeconds(2);
            MenuController.TabLeft();
            yield return new WaitForSeconds(2);
            MenuController.MoveLeft();
            yield return new WaitForSeconds(2);
            MenuController.SelectConfirm();
            yield return new WaitForSeconds(2);

            if (IsComponentPresent<BrisaRa.UI.ModalMessageWithInputFieldViewModel>())
            {
                BrisaRa.ShowSelector.ShowSelectorPrivateLobbiesTabViewModel privateLobbiesTabViewModel = FindObjectOfType<BrisaRa.ShowSelector.ShowSelectorPrivateLobbiesTabViewModel>();
                privateLobbiesTabViewModel.JoinGame(lobbyCode);
            }
            else
            {
                Debug.Log("[AutomationClient] LobbyWindow could not be found, skipping setting custom lobby code.");
            }

        }


    }

    /// <summary>
    /// The delay comes from whichever bounds are non-zero. With both set, a random value between
    /// them is used, so min 5 and max 10 gives 5–10 s. With one set, that value is used as-is; with
    /// neither, the delay is 0 s.
    /// </summary>
    private IEnumerator HandleConnectionDelay()
    {
        float delayTime = 0;

        if (_minConnectionDelay != 0 && _maxConnectionDelay != 0)
        {
            delayTime = UnityEngine.Random.Range(_minConnectionDelay, _maxConnectionDelay);
        }
        else if (_minConnectionDelay != 0)
        {
            delayTime = _minConnectionDelay;
        }
        else if (_maxConnectionDelay != 0)
        {
            delayTime = _maxConnectionDelay;
        }

        yield return new WaitForSeconds(delayTime);
        Debug.Log("[AutomatedClient] Waiting for connection for " + delayTime + " seconds");

    }

    /// <summary>
    /// Tabs right to the customiser and confirms into it, broadcasts the randomise event, backs
    /// out, then tabs left to the lobby.
    /// </summary>
    private IEnumerator SetRandomOutfit()
    {
        yield return NavigateToMenu("customiser", 6);

        yield return new WaitForSeconds(2);
        MenuController.SelectConfirm();
        yield return new WaitForSeconds(2);
        Broadcaster.Instance.Broadcast(new CustomiserRandomiseEvent());
        yield return new WaitForSeconds(2);
        MenuController.SelectCancel();
        yield return new WaitForSeconds(2);

        yield return NavigateToMenu("lobby", 6, true);
    }

    /// <summary>
    /// Checks the top-bar title before each tab move and stops as soon as it matches. At most
    /// tabsToCheck moves are made, one second apart, to the left when inverse is set and otherwise
    /// to the right.
    /// </summary>
    protected IEnumerator NavigateToMenu(string menuTab, int tabsToCheck = 6, bool inverse = false)
    {
        TopBarViewModel mainMenu = FindObjectOfType<TopBarViewModel>();
        bool foundTab = false;
        for (int i = 0; i < tabsToCheck; i++)
        {
            if (mainMenu.MenuTitle == menuTab)
            {
                foundTab = true;
                break;
            }

            if (inverse)
            {
                MenuController.TabLeft();
            }
            else
            {
                MenuController.TabRight();
            }
            yield return new WaitForSeconds(1);
        }

    }

    /// <summary>
    /// Confirms the login prompt, waits 10 s, and counts the login as done only once EOS reports a
    /// non-null local user id.
    /// </summary>
    protected IEnumerator HandleEOSLogin()
    {
        MenuController.SelectConfirm();
        yield return new WaitForSeconds(10f);

        EpicAccountId userId = EOSManager.Instance.GetLocalUserId();
        if (!_eosLoggedIn && userId != null)
        {
            Debug.Log("[AutomatedClient] EOS Logged in");
            _eosLoggedIn = true;
        }
    }

    /// <summary>
    /// True while either connection-error flag is pending, that is, until the loop has confirmed it
    /// and finished its 30 s back-off.
    /// </summary>
    public bool HasHitConnectionError()
    {
        bool result = false;
        if (_roundStartedError || _alreadyConnectedError)
        {
            result = true;
        }

        return result;
    }
}

[Serializable]
public class ProfileStats
{
    public List<RoundProfile> Rounds;
    public string ProfileType;
    public string Device;
    public string Date;
    public string Commit;
    public float? InitTime;
    public float? BootTime;
    public string ClientBuildType;

    /// <summary>
    /// Reads the existing file if there is one, fills only the header fields still unset, adds the
    /// round and rewrites the whole file. The first call's device, date, commit, times and build
    /// type therefore stay fixed, and later calls only add rounds. InitTime and BootTime are
    /// nullable, so a first-call 0 is written and kept.
    /// </summary>
    public static void WriteProfileResults(string profileType, RoundProfile profile, string path, string clientBuildType, float clientInitTime = 0, float clientBootTime = 0, string commitHash = "")
    {
        var profileStats = new ProfileStats();
        string serializedResult;

        if (File.Exists(path))
        {
            profileStats = JsonConvert.DeserializeObject<ProfileStats>(File.ReadAllText(path));
        }

        if (profileStats.ProfileType == null) profileStats.ProfileType = profileType;
        if (profileStats.Device == null) profileStats.Device = SystemInfo.deviceName;
        if (profileStats.Date == null) profileStats.Date = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
        if (profileStats.Rounds == null) profileStats.Rounds = new List<RoundProfile>(1);
        if (profileStats.Commit == null) profileStats.Commit = commitHash;
        if (!profileStats.InitTime.HasValue) profileStats.InitTime = clientInitTime;
        if (!profileStats.BootTime.HasValue) profileStats.BootTime = clientBootTime;
        if (profileStats.ClientBuildType == null) profileStats.ClientBuildType = clientBuildType;
        profileStats.Rounds.Add(profile);
        serializedResult = JsonConvert.SerializeObject(profileStats, Formatting.Indented);
        // File.CreateText replaces the whole file, which is why the earlier rounds are read back
        // in before writing.
        using (StreamWriter sw = File.CreateText(path))
        {
            sw.Write(serializedResult);
        }
        Debug.Log("Created: " + path);
    }
}
/// <summary>
/// Stores one round's results. Duration is measured in Unity game time, from construction or the
/// last UpdateStartTime call until LogStats.
/// </summary>
[Serializable]
public class RoundProfile
{
    public string Name;
    public string Source;
    public int PlayerCount;
    public string ClientType;
    public string Server;
    public float Duration;
    /// <summary>
    /// This field is private, so Newtonsoft's default settings leave it out of the JSON.
    /// </summary>
    private float _startTime;
    public ProfilerLogging.ProfilerLoggingStats PerformanceStats;
    public string Variations;
    public int roundIndex;
    public bool VSyncEnabled = false;
    public float LoadingTime = 0f;
    public float IntroCameraLoadingTime = 0f;

    public RoundProfile(string roundName)
    {
        Name = roundName;
        _startTime = UnityEngine.Time.time;
    }

    public void LogStats(ProfilerLogging.ProfilerLoggingStats stats)
    {
        PerformanceStats = stats;
        // For example, a start time of 12.5 and a LogStats call at 92.5 give a Duration of 80 s.
        Duration = UnityEngine.Time.time - _startTime;
    }

    public void UpdateStartTime()
    {
        _startTime = UnityEngine.Time.time;
    }

}
