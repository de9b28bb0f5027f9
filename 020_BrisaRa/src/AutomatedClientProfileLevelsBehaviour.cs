/*
 * Drives an automated client through a profiling soak: it asks the server for one episode or round
 * at a time, waits for enough participants, forces the match to start, lets it run for a
 * countdown, then ends it and writes client and server performance results. The base class calls
 * the overridden coroutines (main menu, waiting for game start, match, spectator) over and over,
 * so flags such as _hasRequestedEpisode and _hasRequestedStart carry progress between calls until
 * Reset clears them after each session. Event handlers fill in the shared round profiles: session
 * start creates the client and server profiles, round end logs them, and server replies complete
 * the server profile. The round list comes either from the -episodeToProfile argument or from a
 * FakeClientProfileSettings resource. In memory soak mode the list repeats, and stats are written
 * each time the client returns to the main menu.
 */
using Rennelor.Automation.FG.Config;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FG.Common;
using static FG.Common.GameStateMachine;
using FG.Common.Messages;
using FG.Common.UI;
using Rennelor.Tools.ParsingUtils;
using Rennelor.Tools.Utils;
using BrisaRa.UI;
using FGDebug;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.Profiling.Experimental;
using UnityEngine.Profiling.Memory.Experimental;
using BrisaRa;
using static BrisaRa.ClientGameSession;
using Rennelor.Automation.FG;
using static Rennelor.Automation.Utility.Profiling.ProfilerLogging;
using Rennelor.RemoteDebugger;
using MIVAREX.Utility;
using Debug = UnityEngine.Debug;
using CMS = FG.Common.CMS;

public class AutomatedClientProfileLevelsBehaviour : AutomatedClientProfileBehaviour
{
    /// <summary>
    /// Launch argument names read in ParseArguments and TryLoadRoundProfileSettings; each takes the
    /// value that follows it on the command line.
    /// </summary>
    private const string _roundWaitDurationParam = "-roundWaitDuration";
    private const string _useDefaultRoundDurationParam = "-useDefaultRoundDuration"; 
    private const string _recordClientProfileParam = "-recordClientProfile";
    private const string _recordServerProfileParam = "-recordServerProfile";
    private const string _getSnapshotsParam = "-getSnapshots";
    private const string _episodeToRunParam = "-episodeToProfile";
    private const string _settingPrefixParam = "-profileSettingsPrefix";
    private const string _profileBotsParam = "-profileBots";
    private const string _joinasSpectatorparam = "-spectate";
    private const string _waitForClientsTimeoutParam = "-waitForClientsTimeout";
    /// <summary>
    /// Number of unexpected returns to the main menu after a round has started, outside memory
    /// soak, that ends the soak; the third such return ends it.
    /// </summary>
    private const int _maxAllowedDisconnects = 3;
    
    private CMS.Round _currentRound = null;
    
    /// <summary>
    /// Counted in calls to WaitForGameStartBehaviour once clients are connected or a start was
    /// requested, not in seconds; Reset restores it to 60.
    /// </summary>
    float _roundConnectTimeout = 60;
    private int _roundWaitDuration = 30;
    /// <summary>
    /// Counts down once per MatchBehaviour or SpectatorBehaviour call; at zero EndRound runs. Reset
    /// sets it to _roundWaitDuration and SetRoundWaitTimer may override it.
    /// </summary>
    private int _roundWaitTimer;
    
    private bool _useDefaultRoundDuration = false;
    private bool _recordClientProfile = false;
    private bool _recordServerProfile = false;
    
    private bool _getSnapshots = false;
    private string _episodeToRun = "";
    /// <summary>
    /// Stays -1 unless -episodeToProfile supplies a player count; SetupRoundProfile only builds a
    /// single-episode list when it differs from -1.
    /// </summary>
    private int _expectedPlayers = -1;
    private string _settingPrefix = "";
    private bool _profileBots = false;
    private bool _joinAsSpectator = false;
    private int _waitForClientsTimeout = 60;
    
    /// <summary>
    /// Holds the same setting repeated once per memory soak iteration, then is copied into
    /// _roundsToProfile.
    /// </summary>
    private List<ProfileRoundSetting> _roundsToSoak = new List<ProfileRoundSetting>();
    /// <summary>
    /// Set once a flush command has been broadcast, so the main menu sends it only once per Reset.
    /// </summary>
    private bool _hasFlushedServers = false;
    
    private bool _clientsConnected = false;
    private bool _hasRequestedEpisode = false;
    private bool _hasRequestedStart = false;
    private bool _hasGameStarted = false;
    private bool _hasRequestedEndRound = false;
    private bool _profilingStarted = false;
    private bool _lavaDisabled = false;

    private bool _recordedMemorySnapshot = false;
    private bool _recordedMemoryScreenshot = false;
    private bool _takenMainMenuSnapshot = false;
    
    //Episode logic.
    private ProfileRoundSetting[] _roundsToProfile = null;
    /// <summary>
    /// Client and server results for the round in progress; both are created in OnSessionStarted
    /// and set to null after they are written, which stops a second write.
    /// </summary>
    private RoundProfile _currentRoundProfile = null;
    private RoundProfile _currentServerRoundProfile = null;
    /// <summary>
    /// Index into _roundsToProfile of the episode to request next; advanced in OnSessionComplete.
    /// </summary>
    private int _episodeIndex = 0;
    
    private int _disconnectCount = 0;
    
    /// <summary>
    /// Client round duration saved by LogStats so that LogServerStats can give the server row the
    /// same duration.
    /// </summary>
    private float _lastLoggedDuration;

    private FakeClientProfileSettings _settings; 
    /// <summary>
    /// Arguments are parsed before base.Init and before the round settings load, so every flag used
    /// later in Init and in SetupRoundProfile is already set.
    /// </summary>
    public override void Init(AutomatedClient client)
    {
        ParseArguments();

        base.Init(client);
        CreateResultsDirectory();

        // Must run before SetupRoundProfile at the end of Init, because that method reads
        // _episodeToRun and _expectedPlayers, which are filled here.
        TryLoadRoundProfileSettings();
        
        if (_memorySoak)
        {
            _profileType = "Memory";
        }
        else
        {
            _profileType = "Rounds";
        }
        EnableSpectator();
        DisableFPSCounter();
        SetFakeClientType();

        // With no -host value the results label the server as remote.
        if (string.IsNullOrEmpty(CommandLineUtils.GetCommandLineValue("-host")))
        {
            _serverAddress = "Remote";
        }
        
        // Session start creates the round profiles and session completion advances the episode;
        // the subscriptions below feed server start, round end, server stats, loading time, intro
        // camera and game state changes into the same profiles.
        Events.Broadcaster.Instance.Register<OnGameStartingEvent>(OnSessionStarted);
        Events.Broadcaster.Instance.Register<ClientGameSessionCompleteEvent>(OnSessionComplete);
     
        // Register for events
        CGMDespatcher.m_onGameServerStartGame += HandleGameStarted;
        CGMDespatcher.m_onGameServerEndRound += HandleServerEndRound;
        CGMDespatcher.OnAutomationProfileStats += HandleServerProfileStats;
        CGMDespatcher.OnAutomationLevelLoadingStats += HandleServerLoadingTimeStats;
        CGMDespatcher.OnStartIntroCameras += IntroCameraStarting;
        Singleton<GlobalGameStateClient>.Instance.OnStateChanged += OnGameStateChanged;
        Events.Broadcaster.Instance.Register<DebugFNMMSPlayersQueuingUpdate>(OnPlayersQueuingUpdated);
        
        //setup our episode
        SetupRoundProfile();
        
        //Adjust timeout if round profiling is in use 
        SetupSoakTimeout();
    }

    /// <summary>
    /// Raw queue count from the debug players-queuing event; MainMenuBehaviour parses it to decide
    /// whether to flush servers.
    /// </summary>
    private string _playersQueued;
    private void OnPlayersQueuingUpdated(DebugFNMMSPlayersQueuingUpdate ev)
    {
        _playersQueued = ev.playersQueuing;
    }

    protected override void ParseArguments()
    {
        base.ParseArguments();
        
        // Each call passes the field's current value as the fallback, so an absent argument keeps
        // the initializer, for example a round wait of 30.
        _roundWaitDuration = AutomatedClient.TryLoadParameter(_roundWaitDurationParam, _roundWaitDuration);
        _useDefaultRoundDuration = AutomatedClient.TryLoadParameter(_useDefaultRoundDurationParam, _useDefaultRoundDuration);
        _recordClientProfile = AutomatedClient.TryLoadParameter(_recordClientProfileParam, _recordClientProfile);
        _recordServerProfile = AutomatedClient.TryLoadParameter(_recordServerProfileParam, _recordServerProfile);
        _getSnapshots = AutomatedClient.TryLoadParameter(_getSnapshotsParam, _getSnapshots);
        _settingPrefix = AutomatedClient.TryLoadParameter(_settingPrefixParam, _settingPrefix);
        _joinAsSpectator = AutomatedClient.TryLoadParameter(_joinasSpectatorparam, _joinAsSpectator);
        _profileBots = AutomatedClient.TryLoadParameter(_profileBotsParam, _profileBots);
        _expectedBotCount = AutomatedClient.TryLoadParameter(_expectedBotCountParam, _expectedBotCount);
        _waitForClientsTimeout = AutomatedClient.TryLoadParameter(_waitForClientsTimeoutParam, _waitForClientsTimeout);
    }

    /// <summary>
    /// Turns on the global join-as-spectator debug flag when -spectate is given; it is never turned
    /// off here.
    /// </summary>
    private void EnableSpectator()
    {
        if (_joinAsSpectator)
        {
            if (!GlobalDebug.DebugJoinAsSpectatorEnabled)
            {
                GlobalDebug.DebugJoinAsSpectatorEnabled = true;
            }
        }
    }

    /// <summary>
    /// Scans the raw command line for "-episodeToProfile ID count"; for example "-episodeToProfile
    /// ep_x 12" sets _episodeToRun to ep_x and _expectedPlayers to 12 and returns true. A missing
    /// ID or count logs a warning and returns false.
    /// </summary>
    private bool TryLoadRoundProfileSettings()
    {
        bool success = false;
        string[] args = Environment.GetCommandLineArgs();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == _episodeToRunParam)
            {
                success = true;
                int nextIndex = i + 1;
                if (nextIndex < args.Length)
                {
                    _episodeToRun = args[nextIndex];
                }
                else
                {
                    success = false;
                    Debug.LogWarning(
                        "[AutomatedClient] No episode ID specified for -episodeToProfile. Expected: -episodeToProfile 'episodeID' 'expectedPlayerCount'");
                }

                // The player count is read from two positions after the flag, independently of
                // whether the ID was present.
                int nextIndexTwo = i + 2;
                if (nextIndexTwo < args.Length)
                {
                    string playerStr = args[nextIndexTwo];
                    if (!int.TryParse(playerStr, out _expectedPlayers))
                    {
                        success = false;
                        Debug.LogWarning(
                            "[AutomatedClient] Invalid number of players specified with the -episodeToProfile launch param. Expected: -episodeToProfile 'episodeID' 'expectedPlayerCount'");
                    }
                }
                else
                {
                    success = false;
                    Debug.LogWarning(
                        "[AutomatedClient] No expected player count specified for -episodeToProfile. Expected: -episodeToProfile 'episodeID' 'expectedPlayerCount'");
                    
                }

                // Only the first occurrence of the flag is used.
                break;
            }
        }

        return success;

    }

    private void SetupRoundProfile()
    {
        // A command-line episode takes priority over the settings asset; otherwise the asset's
        // Rounds list is used as is.
        if (!_episodeToRun.IsNullOrEmpty() && _expectedPlayers != -1)
        {
            ProfileRoundSetting setting = new ProfileRoundSetting
            {
                EpisodeID = _episodeToRun,
                ExpectedPlayers = _expectedPlayers
            };

            if (!_memorySoak)
            {
                _roundsToProfile = new[] {setting};
            }
            else
            {
                // Memory soak repeats the one episode per iteration; for example three iterations
                // give a three-entry list of the same setting.
                for (int i = 0; i < _memorySoakIterations; i++)
                {
                    _roundsToSoak.Add(setting);
                }

                _roundsToProfile = _roundsToSoak.ToArray();
            }
        }
        else
        {
            // Bot soaks load a fixed asset name, while other runs append the
            // -profileSettingsPrefix value, so an empty prefix loads the base asset name.
            if (_soakWithBots)
            {
                 _settings = Resources.Load<FakeClientProfileSettings>("FakeClientProfileSettingsBots");
            }
            else
            {
                 _settings = Resources.Load<FakeClientProfileSettings>("FakeClientProfileSettings" + _settingPrefix);
            }
            
            _roundsToProfile = _settings.Rounds;
        }
    }

    /// <summary>
    /// Called repeatedly while the client sits on the main menu; it takes a one-off snapshot,
    /// flushes queued servers, handles the return from a finished or dropped round, and then
    /// presses confirm to move on.
    /// </summary>
    public override IEnumerator MainMenuBehaviour()
    {
        if (AutomatedClient.IsComponentPresent<CameraTransitionSwitchableView>())
        {
            SetVsync();
        }
        // The snapshot callbacks set the two recorded flags that WaitForSnapshot polls, for up to
        // about 30 seconds.
        if (_getSnapshots && !_takenMainMenuSnapshot)
        {
            MemoryProfiler.TakeSnapshot(_resultsFolderPath + Path.DirectorySeparatorChar + "main_menu.snap", MemoryProfileCallback, ScreenshotCaptureCallback, CaptureFlags.ManagedObjects | CaptureFlags.NativeObjects);
            
            yield return WaitForSnapshot(30);
            _takenMainMenuSnapshot = true;
        }

        int playerCount = 0;
        // Only a numeric queue count above zero triggers the flush; a null or non-numeric value
        // makes TryParse fail and skips it.
        if (!_hasFlushedServers && int.TryParse(_playersQueued, out playerCount))
        {
            if (playerCount > 0)
            {
                Debug.Log("[Soak] Flushing Servers");
                var fnmmsEvent = new DebugFNMMSCommand { command = "flush" };
                Events.Broadcaster.Instance.Broadcast(fnmmsEvent);
                _hasFlushedServers = true;
            }
        }
        
        // _hasGameStarted is set in OnSessionStarted, so reaching the menu with it still true
        // means a round began and the client is back at the menu.
        if (_hasGameStarted)
        {
            //Give it time to actually become the main menu before doing checks
            yield return new WaitForSeconds(5);
            
            if (!_memorySoak)
            {
                Debug.Log("[Soak] On the main menu after the round has started, this is unexpected");
                _disconnectCount++;
                // After the third such return the soak ends, with a short wait first.
                if (_disconnectCount >= _maxAllowedDisconnects)
                {
                    Debug.Log("[Soak] Maximum number of unexpected disconnects encountered, ending soak");
                    yield return new WaitForSeconds(10);
                    SoakComplete(_client);
                }
            }
            else
            {
                // In memory soak the return to the menu is the expected end of an iteration, so
                // stats are written here instead of at round end.
                LogMemorySoakStats();
                
                // When every entry has been played, the soak either finishes after the last
                // iteration or rewinds to the first entry for another pass.
                if (_episodeIndex > _roundsToProfile.Length - 1)
                {
                    if (_currentMemorySoakIteration >= _memorySoakIterations)
                    {
                        _soakComplete = true;
                    }
                    else
                    {
                        _episodeIndex = 0;
                    }
                }
                _currentMemorySoakIteration++;
            }

            // Cleared so that the next main menu visit is not counted as another return from a
            // round.
            _hasGameStarted = false;
            
            if (_soakComplete)
            {
                SoakComplete(_client);
            }
        }

        yield return _client.SelectConfirmButton();
    }

    /// <summary>
    /// Called repeatedly while waiting for a match. Across calls it requests the episode once,
    /// requests mirror clients, waits for participants, starts profiling, forces the start, and
    /// counts down _roundConnectTimeout.
    /// </summary>
    public override IEnumerator WaitForGameStartBehaviour()
    {
        // Ending here covers the case where OnSessionComplete flagged the end of the list after
        // the last episode.
        if (_soakComplete)
        {
            yield return new WaitForSeconds(5);
            SoakComplete(_client);
            yield break;
        }
        
        if (Singleton<GlobalGameStateClient>.Instance.NetworkManager != null &&
            Singleton<GlobalGameStateClient>.Instance.NetworkManager.IsConnected)
        {
            if (!_hasGameStarted)
            {
                //request episode
                if (!_hasRequestedEpisode && !_client.HasHitConnectionError())
                {
                    yield return new WaitForSeconds(2);
                    
                    string matchmakingBucket = Singleton<GlobalGameStateClient>.Instance.FindMatchmakingBucketByBotCount(0, 0);
                    // Bot soaks that are not profiling bots ask for a bucket that matches the
                    // expected bot count; every other run uses the bucket for zero bots.
                    if (_soakWithBots && !_profileBots)
                    {
                        matchmakingBucket = Singleton<GlobalGameStateClient>.Instance.FindMatchmakingBucketByBotCount(_expectedBotCount, 0);
                        RequestEpisode(_roundsToProfile[_episodeIndex].EpisodeID, _roundsToProfile[_episodeIndex].ExpectedPlayers, matchmakingBucket);

                    }
                    else
                    {
                        RequestEpisode(_roundsToProfile[_episodeIndex].EpisodeID, _roundsToProfile[_episodeIndex].ExpectedPlayers, matchmakingBucket);

                    }
                    //request mirror clients.
                    if (!_soakWithFakeClients)
                    {
                        // Plain runs request mirrors sized by CalculateRequiredMirrors; bot runs
                        // that are not profiling bots only add mirrors when -PadWithMirrors is
                        // present.
                        if (_soakWithBots == false)
                        {
                            RequestMirrors();
                        } else if (_profileBots == false)
                        {
                            Debug.Log("[Soak] Enabling Bot Padding");
                            yield return new WaitForSeconds(5);
                            if (CommandLineUtils.HasCommandLineArg("-PadWithMirrors"))
                            {
                                Debug.Log("[Soak] Padding with Mirrors");
                                // One of the expected bots counts toward the players, so with 10
                                // expected players and 4 bots this asks for 10 - 3 = 7 mirrors;
                                // zero or fewer asks for none.
                                int numMirrors = _roundsToProfile[_episodeIndex].ExpectedPlayers - (_expectedBotCount-1);
                                if (numMirrors > 0)
                                {
                                    RequestMirrors(numMirrors);
                                }
                            }
                        }
                    }
                    
                    // Set even if RequestEpisode found no live connection and sent nothing; only
                    // Reset clears it.
                    _hasRequestedEpisode = true;
                }

                // Check for client readiness
                if (!_clientsConnected)
                {
                    // This wait can take up to the full timeout, or twice that for release client
                    // profiles, before the coroutine goes on.
                    yield return WaitForClientsToConnect(_roundsToProfile[_episodeIndex].ExpectedPlayers, _waitForClientsTimeout);

                    // Profiling starts once per round, whether or not the wait found enough
                    // clients; EndRound clears _profilingStarted.
                    if (!_profilingStarted)
                    {
                        StartProfileRecording();
                    }
                }
                else
                {
                    if(!_hasRequestedStart)
                    {
                        //If we haven't asked to start let's request it now
                        ForceStart();
                        
                        if (_memorySoak)
                        {
                            Debug.Log($"[Soak] Memory soak currently starting iteration {_currentMemorySoakIteration}/{_memorySoakIterations}");
                        }
                    }
                }

                //we are either connected or waiting on the round to be forced to start.
                if (_clientsConnected || _hasRequestedStart)
                {
                    // On the first connected call this decrements in the same call that set
                    // _clientsConnected, so 60 allows 61 calls before the value drops below zero.
                    _roundConnectTimeout--;

                    // Outside memory soak a start that never happens ends the soak; in memory soak
                    // the client cancels out and retries from the main menu.
                    if (_roundConnectTimeout < 0)
                    {
                        if (!_memorySoak)
                        {
                            SoakComplete(_client);
                        }
                        else
                        {
                            if (_roundsToProfile.Length < _episodeIndex)
                            {
                                _episodeIndex++;
                            }

                            Debug.Log("memory_soak_round_mark");
                            
                            yield return _client.SelectCancelButton();
                        }
                    }
                }
            }
            else
            {
                // While a game is running, or when there is no live connection, the client just
                // keeps pressing confirm.
                yield return _client.SelectConfirmButton();
            }
        }
        else
        {
            yield return _client.SelectConfirmButton();
        }
    }

    /// <summary>
    /// Time at which the last game loading state began; both loading durations below are measured
    /// from it.
    /// </summary>
    float startTime = 0.0f;
    /// <summary>
    /// Records load timing into the client profile: loading starts the clock, and reaching the
    /// in-progress state stores the time elapsed as IntroCameraLoadingTime.
    /// </summary>
    void OnGameStateChanged(IGameState newState)
    {
        if (newState is StateGameLoading)
        {
            startTime = Time.time;
        }

        if (newState is StateGameInProgress)
        {
            //Logged out because some rounds are figuring out audio loading which can be removed from the equation
            _currentRoundProfile.IntroCameraLoadingTime = Time.time - startTime;
        }
    }

    /// <summary>
    /// Loading time up to the intro cameras, measured from the same start as
    /// IntroCameraLoadingTime.
    /// </summary>
    void IntroCameraStarting()
    {
        _currentRoundProfile.LoadingTime = Time.time - startTime;
    }
    
    /// <summary>
    /// An ID containing "round" is sent as a single-round request and anything else as an episode
    /// request. The data carries the ID, the bucket, a bot flag (1 or 0) and the minimum player
    /// count.
    /// </summary>
    void RequestEpisode(string episodeID, int minimumPlayers, string matchmakingBucket)
    {
        GameMessageClientRequestGeneric gameMessage = GameMessageFactory.AllocateMessage<GameMessageClientRequestGeneric>();
        
        //initalise message type
        if (episodeID.Contains("round"))
        {
            gameMessage.Type = GameMessageClientRequestGeneric.RequestType.DebugSetRound;
        }
        else
        {
            gameMessage.Type = GameMessageClientRequestGeneric.RequestType.DebugSetEpisode;
        }

        //configure game setting data
        gameMessage.Data.StrParam1 = episodeID;
        gameMessage.Data.StrParam2 = matchmakingBucket;
        gameMessage.Data.IntParam1 = _soakWithBots ? 1 : 0;
        gameMessage.Data.IntParam2 = minimumPlayers;

        // The message is sent only when connected and no game is alive; otherwise nothing is sent.
        if (Singleton<GlobalGameStateClient>.Instance.NetworkManager != null &&
            Singleton<GlobalGameStateClient>.Instance.NetworkManager.IsConnected)
        {
            if (!Singleton<GlobalGameStateClient>.Instance.GameStateView.IsGameAlive)
            {
                Singleton<GlobalGameStateClient>.Instance.NetworkManager.SendMessageToServer(gameMessage);
                
                Debug.Log("[Soak] Setting Episode " + episodeID);
            }
        }
    }

    /// <summary>
    /// -1 means the count is derived from the expected player count; an explicit count is used as
    /// given.
    /// </summary>
    void RequestMirrors(int mirrorCount = -1)
    {
        int numberOfMirrorsRequested = mirrorCount;
        if (numberOfMirrorsRequested == -1)
        {
            numberOfMirrorsRequested = CalculateRequiredMirrors();
        }

        // The count is cast to byte, so it must be between 0 and 255.
        DevApplyMirrorClientsSettings(true, true, (byte) numberOfMirrorsRequested, 4);
    }
    
    /// <summary>
    /// Enabled and only-me flags travel as 1 or 0 in the float parameters, and count and formation
    /// in the int parameters.
    /// </summary>
    private void DevApplyMirrorClientsSettings(bool enabled, bool onlyMe, byte count, byte formation)
    {
        GameMessageClientRequestGeneric gameMessage = GameMessageFactory.AllocateMessage<GameMessageClientRequestGeneric>();
        gameMessage.Type = GameMessageClientRequestGeneric.RequestType.DebugSetMirrorClient;
        gameMessage.Data = new GameMessageGenericPayload
        {
            FloatParam1 = enabled ? 1 : 0,
            FloatParam2 = onlyMe ? 1 : 0,
            IntParam1 = count,
            IntParam2 = formation,
            StrParam1 = "True"
        };

        Singleton<GlobalGameStateClient>.Instance.NetworkManager.SendMessageToServer(gameMessage);
    }
    
    /// <summary>
    /// The fake clients needed are divided by the local players, since each mirror presumably
    /// copies all of them; for example 40 expected with 2 local gives 38 / 2 = 19, or 18 for a
    /// release client profile.
    /// </summary>
    private int CalculateRequiredMirrors()
    {
        int localPlayerCount = Singleton<GlobalGameStateClient>.Instance.NumberLocalPlayersToRequest();
        int requiredFakeClients = _roundsToProfile[_episodeIndex].ExpectedPlayers - localPlayerCount;
        int mirrorsRequired = requiredFakeClients / localPlayerCount;
        if (_releaseClientProfile)
        {
            mirrorsRequired--;
        }
        Debug.Log($"[Soak] calculating {mirrorsRequired} mirrors");
        return mirrorsRequired;
    }

    /// <summary>
    /// Client profiling starts locally; server profiling is a request that EndRound later ends with
    /// DevRequestServerProfile(false).
    /// </summary>
    private void StartProfileRecording()
    {
        if (_recordClientProfile)
        {
            Debug.Log("[Soak] Starting client profile");
            ProfilerUtils.StartLoggingProfiler("", _client);
        }
        
        if (_recordServerProfile)
        {
            Debug.Log("[Soak] Starting server profile");
            DevRequestServerProfile(true);
        }
    }

    /// <summary>
    /// The snapshot screenshot and snapshot callbacks each set one of the flags that
    /// WaitForSnapshot waits on.
    /// </summary>
    private void ScreenshotCaptureCallback(string arg1, bool arg2, DebugScreenCapture arg3)
    {
        Debug.Log("[Soak] Memory Screenshot Recorded");
        _recordedMemoryScreenshot = true;
    }

    private void MemoryProfileCallback(string arg1, bool arg2)
    {
        Debug.Log("[Soak] Memory Snapshot Recorded");
        _recordedMemorySnapshot = true;
    }

    /// <summary>
    /// Polls once a second and returns when both callbacks have fired or when the timeout in
    /// seconds runs out, whichever comes first; a timeout is not reported.
    /// </summary>
    private IEnumerator WaitForSnapshot(float timeout = 30)
    {
        float waitTimeout = timeout;

        while (waitTimeout > 0)
        {

            yield return new WaitForSeconds(1);
            waitTimeout--;

            if (_recordedMemoryScreenshot && _recordedMemorySnapshot)
            {
                break;
            }
            
        }
    }
    
    /// <summary>
    /// true requests that the server begin its profile, and false asks it to write the profile out.
    /// </summary>
    private void DevRequestServerProfile(bool requestEnabled)
    {
        GameMessageClientRequestGeneric gameMessage = GameMessageFactory.AllocateMessage<GameMessageClientRequestGeneric>();
        gameMessage.Type = requestEnabled ? GameMessageClientRequestGeneric.RequestType.DebugGetServerProfile : GameMessageClientRequestGeneric.RequestType.DebugWriteServerProfile;
        Singleton<GlobalGameStateClient>.Instance.NetworkManager.SendMessageToServer(gameMessage);
    }

    /// <summary>
    /// Sends the on or off flag together with the results folder, so the server side knows where
    /// bot data goes.
    /// </summary>
    private void DevRequestBotProfile(bool enable)
    {
        GameMessageClientRequestGeneric gameMessage = GameMessageFactory.AllocateMessage<GameMessageClientRequestGeneric>();
        gameMessage.Type = GameMessageClientRequestGeneric.RequestType.EnableBotProfiling;
        gameMessage.Data = new GameMessageGenericPayload
        {
            FloatParam1 = enable ? 1 : 0,
            StrParam1 = _resultsFolderPath
        };
        Singleton<GlobalGameStateClient>.Instance.NetworkManager.SendMessageToServer(gameMessage);
    }

    /// <summary>
    /// The reply arrives through HandleServerLoadingTimeStats.
    /// </summary>
    private void RequestServerLoadingTimeProfile()
    {
        GameMessageClientRequestGeneric gameMessage = GameMessageFactory.AllocateMessage<GameMessageClientRequestGeneric>();
        gameMessage.Type = GameMessageClientRequestGeneric.RequestType.SendAutomationData;
        gameMessage.Data.IntParam1 = (int) GameMessageClientRequestGeneric.AutomationRequestType.GetLoadingTime;
        if (Singleton<GlobalGameStateClient>.Instance.NetworkManager != null)
        {
            Singleton<GlobalGameStateClient>.Instance.NetworkManager.SendMessageToServer(gameMessage);
        }
    }

    /// <summary>
    /// Sends a start request only when connected, no game is alive, and the current participant
    /// count is not equal to the maximum needed to start.
    /// </summary>
    private void ForceStart()
    {
        NetworkGameOptions options = NetworkGameData.currentGameOptions_;
        GameMessageClientRequestGeneric gameMessage = GameMessageFactory.AllocateMessage<GameMessageClientRequestGeneric>();
        gameMessage.Type = GameMessageClientRequestGeneric.RequestType.RequestGameStart;
        if (Singleton<GlobalGameStateClient>.Instance.NetworkManager != null &&
            Singleton<GlobalGameStateClient>.Instance.NetworkManager.IsConnected)
        {
            // When the counts match no request is sent and _hasRequestedStart stays false, so the
            // next WaitForGameStartBehaviour call tries again.
            if (options._maxParticipantsToStart != options._currentParticipantCount)
            {
                if (!Singleton<GlobalGameStateClient>.Instance.GameStateView.IsGameAlive)
                {
                    Singleton<GlobalGameStateClient>.Instance.NetworkManager.SendMessageToServer(gameMessage);   
                    _hasRequestedStart = true;
                    Debug.Log("[Soak] Forcing Start");
                }
            }
        }
    }

    /// <summary>
    /// Sent when the server starts the game, so that server stats cover only the match.
    /// </summary>
    private void ResetServerProfileStats()
    {
        GameMessageClientRequestGeneric gameMessage = GameMessageFactory.AllocateMessage<GameMessageClientRequestGeneric>();
        gameMessage.Type = GameMessageClientRequestGeneric.RequestType.SendAutomationData;
        gameMessage.Data.IntParam1 = (int) GameMessageClientRequestGeneric.AutomationRequestType.ResetProfilerStats;
        if (Singleton<GlobalGameStateClient>.Instance.NetworkManager != null)
        {
            Singleton<GlobalGameStateClient>.Instance.NetworkManager.SendMessageToServer(gameMessage);   
        }
    }
    
    /// <summary>
    /// Called on every match or spectator tick once the wait timer reaches zero; the
    /// _hasRequestedEndRound guard makes the logging, snapshot and profiler stop run until the
    /// end-episode broadcast is sent.
    /// </summary>
    private IEnumerator EndRound()
    {
        if (_currentRound != null && _client != null && _getSnapshots)
        {
            _client.TakeScreenshot(_currentRound.Id, _resultsFolderPath);
        }
        
        // Runs before the guard on every call while _currentRoundProfile is still set.
        if (_currentRoundProfile != null)
        {
            _currentRoundProfile.Variations = GetActiveVariants();
        }
        
        if (!_hasRequestedEndRound)
        {
            if (!_skipStatRecording && !_memorySoak)
            {
                LogStats();
            }
                        
            // The flags are cleared before the new snapshot so that WaitForSnapshot waits for this
            // snapshot's callbacks.
            _recordedMemorySnapshot = false;
            _recordedMemoryScreenshot = false;
            if (_getSnapshots)
            {
                MemoryProfiler.TakeSnapshot(_resultsFolderPath + Path.DirectorySeparatorChar + _currentRound.Id + ".snap", MemoryProfileCallback, ScreenshotCaptureCallback, CaptureFlags.ManagedObjects | CaptureFlags.NativeObjects);
                yield return WaitForSnapshot(30);
            }
                        
            if (_recordClientProfile)
            {
                Debug.Log("[Soak] Stop client profile");
                ProfilerUtils.StopLoggingProfiler();
            }

            if (_recordServerProfile)
            {
                Debug.Log("[Soak] Stop server profile");
                DevRequestServerProfile(false);
            }

            _profilingStarted = false;

            if (_currentRound != null)
            {
                // Team rounds get points awarded before the episode ends, so that a team can win.
                if (_currentRound.Archetype.Id == "archetype_team")
                {
                    yield return HandleTeamAutoWin(_currentRound.GameRules.TeamCount);
                }
            }
                                
            // The guard is only set once the end broadcast is sent; if the game is not playing
            // yet, the whole block runs again on the next call.
            if (Singleton<GlobalGameStateClient>.Instance.GameStateView.IsGamePlaying)
            {
                Events.Broadcaster.Instance.Broadcast(new GlobalDebug.DebugEndEpisode());
                _hasRequestedEndRound = true;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Writes the client row and requests the server's loading time and stats. It is called from
    /// both HandleServerEndRound and EndRound; the first call clears _currentRoundProfile, so the
    /// other finds null and writes nothing.
    /// </summary>
    private void LogStats()
    {
        if (_currentRoundProfile != null)
        {
            LogPerformanceStats(_profilerLogger?.GetProfilerStats());
                    
            // Saved before the profile is cleared so that LogServerStats can reuse the duration.
            _lastLoggedDuration = _currentRoundProfile.Duration;

            // The server replies arrive later through the dispatcher handlers, which then fill and
            // write _currentServerRoundProfile.
            if (!_skipServerStatRecording)
            {
                if (_currentServerRoundProfile != null)
                {
                    RequestServerLoadingTimeProfile();
                    RequestServerProfileStats();
                }
            }

            if (!_skipClientStatRecording)
            {
                if (Singleton<GlobalGameStateClient>.Instance.BootTimeLogger != null)
                {
                    _initTime = Singleton<GlobalGameStateClient>.Instance.BootTimeLogger.InitCompleteTime;
                    _bootTime = Singleton<GlobalGameStateClient>.Instance.BootTimeLogger.BootCompleteTime;
                }
                ProfileStats.WriteProfileResults(_profileType, _currentRoundProfile, _resultsFileQualifiedPath, _clientBuildType, _initTime, _bootTime, _commitHash); 
            }

            // Clearing the profile keeps a second call within the same round from writing the row
            // twice.
            _currentRoundProfile = null;
        }
    }

    /// <summary>
    /// Writes the server row once it has performance stats, with vsync marked off, the client's
    /// duration, and zero boot times. The row is written on the first call that finds stats set,
    /// and the profile is then cleared.
    /// </summary>
    private void LogServerStats()
    {
        if (_currentServerRoundProfile.PerformanceStats != null)
        {
            _currentServerRoundProfile.VSyncEnabled = false;
            _currentServerRoundProfile.Duration = _lastLoggedDuration;
            ProfileStats.WriteProfileResults(_profileType, _currentServerRoundProfile, _resultsFileQualifiedPath, _clientBuildType, 0, 0, "");
            _currentServerRoundProfile = null;
        }
    }

    /// <summary>
    /// Awards 5 points to every team except the last, for example teams 0 and 1 of 3; one team or
    /// fewer gets nothing.
    /// </summary>
    private IEnumerator HandleTeamAutoWin(int numberOfTeams)
    {
        for (int i = 0; i < numberOfTeams - 1; ++i)
        {
            AwardPoints(i, 5);
        }

        yield return null;
    }

    private void AwardPoints(int teamID, int pointsToAward)
    {
        GlobalDebug.DebugAwardTeamScore eventData = new GlobalDebug.DebugAwardTeamScore
        {
            teamId = teamID,
            amountToAward = pointsToAward
        };
        
        Events.Broadcaster.Instance.Broadcast(eventData);
    }
    
    private void RequestServerProfileStats()
    {
        GameMessageClientRequestGeneric gameMessage = GameMessageFactory.AllocateMessage<GameMessageClientRequestGeneric>();
        gameMessage.Type = GameMessageClientRequestGeneric.RequestType.SendAutomationData;
        gameMessage.Data.IntParam1 = (int) GameMessageClientRequestGeneric.AutomationRequestType.GetProfileStats;
        if (Singleton<GlobalGameStateClient>.Instance.NetworkManager != null)
        {
            Singleton<GlobalGameStateClient>.Instance.NetworkManager.SendMessageToServer(gameMessage);
        }
    }
    
    /// <summary>
    /// Server profile reply as JSON; after it is parsed into the server profile, LogServerStats
    /// writes the row.
    /// </summary>
    void HandleServerProfileStats(string message)
    {
        Debug.Log("[Soak] Got stats for " + _currentRound.Id + " : " + message);
        if (!_skipStatRecording && !_memorySoak && !_skipServerStatRecording)
        {
            // A reply that parses to null leaves PerformanceStats unset, so LogServerStats writes
            // nothing.
            ProfilerLoggingStats stats = JsonConvert.DeserializeObject<ProfilerLoggingStats>(message);

            if (stats != null)
            {
                _currentServerRoundProfile.PerformanceStats = stats;
            }  
            
            LogServerStats();
        }
    }
    

    /// <summary>
    /// Server loading time reply as a number in text; a value that does not parse leaves
    /// LoadingTime unchanged before the write is attempted.
    /// </summary>
    void HandleServerLoadingTimeStats(string message)
    {
        Debug.Log("[Soak] Got stats for " + _currentRound.Id + " : " + message);

        float loadingTime = 0;
        
        if (float.TryParse(message, out loadingTime))
        {
            _currentServerRoundProfile.LoadingTime = loadingTime;
        }
        
        LogServerStats();
        
    }
    
    /// <summary>
    /// Polls about once a second until the participant count reaches expectedClients, a game
    /// becomes alive, or a connection error occurs. Only reaching the count sets _clientsConnected.
    /// </summary>
    private IEnumerator WaitForClientsToConnect(int expectedClients, float timeout = 60)
    {
        float timeoutDuration = timeout;
        // Release client profiles get twice the timeout, for example 60 becomes 120 polls.
        if (_releaseClientProfile)
        {
            timeoutDuration = (timeout * 2.0f);
        }
        
        bool clientsConnected = false;
        NetworkGameOptions opts = NetworkGameData.currentGameOptions_;
        while (!clientsConnected)
        {
            opts = NetworkGameData.currentGameOptions_;

            if (Singleton<GlobalGameStateClient>.Instance.GameStateView.IsGameAlive)
            {
                Debug.Log("[Soak] Episode started. No longer waiting for clients");
                break;
            }
            
            if (_client.HasHitConnectionError())
            {
                Debug.Log("[Soak] Connection error encounterd, breaking from wait");
                break;
            }
            
            if (Singleton<GlobalGameStateClient>.Instance.NetworkManager != null)
            {
                Debug.Log("[Soak] " + opts._currentParticipantCount + " clients");
                // The count comes from the shared game options, not from the network manager; the
                // manager check only gates when counting starts.
                clientsConnected = opts._currentParticipantCount >= expectedClients;

                if (clientsConnected)
                {
                    Debug.Log("[Soak] Found enough clients");
                    _clientsConnected = true;
                    break;
                }
            }
            
            yield return new WaitForSeconds(1);
            timeoutDuration--;
            if (timeoutDuration <= 0)
            {
                Debug.Log("[Soak] Timeout hit waiting for clients");
                // On timeout the soak ends only if the client is alone or this is a release
                // profile; otherwise it returns with _clientsConnected false, and the next call
                // waits again.
                if (opts._currentParticipantCount == 1 || _releaseClientProfile)
                {
                    //We don't have enough clients so end soak.
                    SoakComplete(_client);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Start of a session: it marks the game as started for MainMenuBehaviour, reopens the
    /// end-round guard, looks up the round definition, sets the wait timer, and creates fresh
    /// client and server profiles for this round.
    /// </summary>
    void OnSessionStarted(OnGameStartingEvent obj)
    {
        _initComplete = true;
        
        if (!_memorySoak)
        {
            UpdateTimeout();
        }
        
        _hasGameStarted = true;
        _hasRequestedEndRound = false;
        
        // If the round ID is not in the loaded round data, _currentRound ends up null, and
        // SetRoundWaitTimer leaves the timer unchanged.
        string roundID = NetworkGameData.currentGameOptions_._roundID;

        ((CMS.FallGuysCMSCommonData)CMS.CMSLoader.Instance.CMSData).Rounds.TryGetValue(roundID, out _currentRound);

        SetRoundWaitTimer();

        // Both profiles record the participant count from the game options at session start.
        int localPlayerCount = NetworkGameData.currentGameOptions_._currentParticipantCount;
        _currentRoundProfile = CreateProfileObject(roundID, localPlayerCount, "Client");

        if (_currentServerRoundProfile != null)
        {
            _currentServerRoundProfile = null;
        }
        _currentServerRoundProfile = CreateProfileObject(roundID, localPlayerCount, "Server");

        if (_profileBots)
        {
            Debug.Log("[Soak] Starting Bot Data Collection");
            DevRequestBotProfile(true);
        }
    }

    /// <summary>
    /// With -useDefaultRoundDuration the round's configured duration is rounded, for example 119.6
    /// to 120, and a zero duration becomes 300. Otherwise survival and final rounds get 4 and every
    /// other archetype keeps the value from Reset.
    /// </summary>
    void SetRoundWaitTimer()
    {
        if (_currentRound != null)
        {
            if (_useDefaultRoundDuration)
            {
                _roundWaitTimer = _currentRound.GameRules.Duration < Mathf.Epsilon ? 300 : Mathf.RoundToInt(_currentRound.GameRules.Duration);
            }
            else // override the duration with realistic time
            {
                switch (_currentRound.Archetype.Id)
                {
                    case "archetype_survival": 
                    case "archetype_final":
                        _roundWaitTimer = 4;
                        break;
                    case "archetype_race":
                        break;
                    case "archetype_hunt":
                        break;
                    case "archetype_logic":
                        break;
                    case "archetype_team":
                       break; 
                }
            }
        }
    }

    /// <summary>
    /// Static and sent without a network manager check, so it relies on the caller being in a
    /// connected match.
    /// </summary>
    public static void RequestLavaDisabled()
    {
        GameMessageClientRequestGeneric gameMessage = GameMessageFactory.AllocateMessage<GameMessageClientRequestGeneric>();
        gameMessage.Type = GameMessageClientRequestGeneric.RequestType.SendAutomationData;
        gameMessage.Data.IntParam1 = (int) GameMessageClientRequestGeneric.AutomationRequestType.DisableLava;
        Singleton<GlobalGameStateClient>.Instance.NetworkManager.SendMessageToServer(gameMessage);
    }
    
    /// <summary>
    /// The server's start message re-stamps the client profile's start time and resets client and
    /// server profiler stats, so the recorded stats begin at the actual match start rather than at
    /// session start.
    /// </summary>
    void HandleGameStarted(GameMessageServerStartGame obj)
    {
        if (!_skipStatRecording && !_memorySoak)
        {   
            _currentRoundProfile?.UpdateStartTime();
            _profilerLogger?.ProfilerStatsReset();
            ResetServerProfileStats();
        }
    }

    /// <summary>
    /// Ticked repeatedly during a match: it counts the wait timer down, asks the server once per
    /// round to disable lava, and at zero keeps calling EndRound.
    /// </summary>
    public override IEnumerator MatchBehaviour()
    {
        if (_roundWaitTimer <= 0)
        {
            yield return EndRound();
        }
        else
        {
            _roundWaitTimer--;

            if (_lavaDisabled == false)
            {
                RequestLavaDisabled();
                _lavaDisabled = true;
            }
        }

        yield return _client.SelectConfirmButton();
    }

    /// <summary>
    /// Logs each player's progress state, then writes client stats; EndRound does the same and
    /// whichever runs first writes them.
    /// </summary>
    void HandleServerEndRound(GameMessageServerEndRound msg)
    {
        for (int i = 0; i < msg.progressStatePerPlayer.Count; i++)
        {
            Debug.Log("[Soak] Episode Progress: " + msg.episodeProgress + " Progress State (Player " + msg.progressStatePerPlayer[i].remotePlayerId + "): " + msg.progressStatePerPlayer[i].progressState);
        }
        
        if (!_skipStatRecording && !_memorySoak)
        {
            LogStats();
        }
    }
    
    /// <summary>
    /// Outside memory soak the runtime profiler's last report is attached to the stats before they
    /// are stored in the current client profile.
    /// </summary>
    private void LogPerformanceStats(ProfilerLoggingStats stats)
    {
        if (!_memorySoak)
        {
            stats.ProfilerReports = FG.Benchmarking.RuntimeProfiler.LastReportForAutomation;            
        }
        

        _currentRoundProfile.LogStats(stats);
    }

    /// <summary>
    /// Moves on to the next episode. Outside memory soak, finishing the last entry (for example the
    /// third of three, index 3 &gt; 2) marks the soak complete, and the next main menu or waiting
    /// call ends it.
    /// </summary>
    void OnSessionComplete(ClientGameSessionCompleteEvent obj)
    {
        _episodeIndex++;
        
        if (_episodeIndex > _roundsToProfile.Length - 1 && !_memorySoak)
        {
            _soakComplete = true;
        }
        
        StopBotProfiling();
        
        // Reset restores the wait timer and clears the per-round flags before the next episode is
        // requested.
        Reset();
        
        UpdateTimeout();
    }
    
    private void StopBotProfiling()
    {
        if (_profileBots)
        {
            Debug.Log("[Soak] stopping Bot Data Collection");
            DevRequestBotProfile(false);
        }
    } 

    /// <summary>
    /// Memory soak row for one iteration, tagged with the iteration index; the profiler stats are
    /// reset after writing so that each iteration is measured separately.
    /// </summary>
    void LogMemorySoakStats()
    {
        if (!_skipStatRecording)
        {
            Debug.Log("[Soak] Recording memory Soak Stats");
            _currentRoundProfile.Source = "Client";
            _currentRoundProfile.roundIndex = _currentMemorySoakIteration;
            LogPerformanceStats(_profilerLogger?.GetProfilerStats());
            if (Singleton<GlobalGameStateClient>.Instance.BootTimeLogger != null)
            {
                _initTime = Singleton<GlobalGameStateClient>.Instance.BootTimeLogger.InitCompleteTime;
                _bootTime = Singleton<GlobalGameStateClient>.Instance.BootTimeLogger.BootCompleteTime;
            }
            ProfileStats.WriteProfileResults(_profileType, _currentRoundProfile, _resultsFileQualifiedPath, _clientBuildType, _initTime, _bootTime, _commitHash);
            _profilerLogger?.ProfilerStatsReset();
            _currentRoundProfile = null;
        }
    }
    
    /// <summary>
    /// Same countdown as MatchBehaviour for a client joined as a spectator, without the lava
    /// request.
    /// </summary>
    public override IEnumerator SpectatorBehaviour()
    {
        if (_roundWaitTimer <= 0)
        {
            yield return EndRound();
        }
        else
        {
            _roundWaitTimer--;
        }
        
        yield return _client.SelectConfirmButton();
    }

    /// <summary>
    /// Restores per-round state so that the next WaitForGameStartBehaviour pass requests an
    /// episode, waits for clients and forces a start again; 60 matches the initial connect timeout.
    /// </summary>
    public override void Reset()
    {
        _roundWaitTimer = _roundWaitDuration;
        _roundConnectTimeout = 60;
        
        _hasRequestedEpisode = false;
        _hasRequestedStart = false;
        _clientsConnected = false;
        _hasRequestedEndRound = false;
        
        _lavaDisabled = false;
        _hasFlushedServers = false;
    }
}
