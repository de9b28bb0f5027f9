/*
 * Base soak-profiling behaviour that works only with the player-one automated client. Init rejects
 * any other client type, attaches a profiler logger and reads the build commit. ParseArguments
 * then fills the settings from command-line parameters, each falling back to the field's current
 * value. Helpers prepare the results folder, set vsync, label the client type and build
 * RoundProfile records. SetupSoakTimeout starts a per-frame countdown whose length depends on
 * _initComplete; when it runs out, SoakComplete logs an exit marker and quits the application. The
 * phase coroutines are virtual and each yields one frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FG.Common;
using BrisaRa;
using FGDebug;
using MIVAREX.Utility;
using UnityEngine;


public class AutomatedClientProfileBehaviour : IAutomatedClientBehaviour
{
    protected PlayerOneAutomatedClient _client;
    protected Rennelor.Automation.Utility.Profiling.ProfilerLogging _profilerLogger;
    protected string _clientType = "Mirror";
    protected string _serverAddress = "Local";
    /// <summary>
    /// Timeout length in whole seconds, used once _initComplete is true; -soakTimeoutSeconds can
    /// replace it.
    /// </summary>
    private int _timeoutDuration = 300;
    /// <summary>
    /// Seconds left on the running countdown. UpdateTimeout resets it, and TrackTimeout subtracts
    /// frame time from it until it reaches zero or below.
    /// </summary>
    private float _timeout = 300f;
    protected float _initTime;
    protected float _bootTime;
    protected string _commitHash;
    protected string _profileType;
    protected string _clientBuildType = "Development";
    protected int _currentMemorySoakIteration = 1;
    /// <summary>
    /// Selects the timeout that UpdateTimeout applies: false uses the 600-second _initTimeout, and
    /// true uses _timeoutDuration.
    /// </summary>
    protected bool _initComplete = false;
    protected bool _soakComplete;

    /// <summary>
    /// Printed as its own line, right after the completion message, when SoakComplete runs.
    /// </summary>
    protected const string _consoleExitCommand     = "soak_complete_mark";
    protected const string _timeoutTriggerParam    = "-soakTimeoutSeconds";
    protected const int    _initTimeout            = 600;

    protected const string _useDataPathParam       = "-useDataPath";
    protected bool _useDataPath = false;
    protected string _resultsPathParam = "-soakResultsPath";
    protected const string _resultFolder           = "Results";
    protected const string _resultFile             = "SoakData.json";
    /// <summary>
    /// Default results folder is the persistent data location plus Results; ParseArguments replaces
    /// it when -soakResultsPath is given.
    /// </summary>
    protected string _resultsFolderPath            = PersistentDataPath.Location + Path.DirectorySeparatorChar + _resultFolder;
    protected string _resultsFileQualifiedPath;

    protected const string _disableVsyncParam      = "-disableVsync";
    protected bool _disableVsync                   = false;
    protected const string _skipStatRecordingParam = "-skipProfileStats";
    protected bool _skipStatRecording              = false;
    protected const string _skipServerStatRecordingParam = "-skipServerProfileStats";
    protected bool _skipServerStatRecording        = false;
    protected const string _skipClientStatRecordingParam = "-skipClientProfileStats";
    protected bool _skipClientStatRecording        = false;
    protected const string _soakWithFakeClientsParam = "-soakWithFakeClients";
    protected bool _soakWithFakeClients            = false;
    protected const string _soakWithBotsParam      = "-soakWithBots";
    protected bool _soakWithBots                   = false;
    protected const string _expectedBotCountParam  = "-expectedBotCount";
    /// <summary>
    /// ParseArguments in this class does not read -expectedBotCount, so the count stays at 30
    /// unless a subclass sets it.
    /// </summary>
    protected int _expectedBotCount                = 30;

    protected const string _memorySoakParam        = "-memorySoak";
    protected bool _memorySoak                     = false;
    protected const string _memorySoakIterationsParam = "-memorySoakIterations";
    protected int _memorySoakIterations            = 1;

    protected const string _releaseClientProfileParam = "-useReleaseClient";
    protected bool _releaseClientProfile           = false;

    /// <summary>
    /// The global performance-test flag is set before the type check, so it stays set even when a
    /// non-player-one client causes the exception.
    /// </summary>
    public virtual void Init(AutomatedClient client)
    {
        AutomatedTestUtils.IsAutomatedPerformanceTest = true;
        if(!(client is PlayerOneAutomatedClient))
        {
            throw new InvalidOperationException("[AutomatedClientProfileBehaviour] This behaviour is not allowed for secondary clients");
        }
        _client = client as PlayerOneAutomatedClient;
        if (!_skipStatRecording)
        {
            _profilerLogger = _client.gameObject.AddComponent<Rennelor.Automation.Utility.Profiling.ProfilerLogging>();
        }
        // Each ?. step ends the chain at a missing config object, build info or commit, leaving
        // _commitHash null instead of throwing.
        _commitHash = UnityEngine.Object.FindObjectOfType<CommonConfigBehaviour>()?.CommonConfig?.buildInfo?.commit?.ToString();
    }

    /// <summary>
    /// Each TryLoadParameter call passes the field's current value as the fallback, so a parameter
    /// absent from the command line leaves that setting unchanged.
    /// </summary>
    protected virtual void ParseArguments()
    {
        _resultsFolderPath = AutomatedClient.TryLoadParameter(_resultsPathParam, _resultsFolderPath);

        _useDataPath = AutomatedClient.TryLoadParameter(_useDataPathParam, _useDataPath);
        _timeoutDuration = AutomatedClient.TryLoadParameter(_timeoutTriggerParam, _timeoutDuration);
        _skipStatRecording = AutomatedClient.TryLoadParameter(_skipStatRecordingParam, _skipStatRecording);
        _skipServerStatRecording = AutomatedClient.TryLoadParameter(_skipServerStatRecordingParam, _skipServerStatRecording);
        _skipClientStatRecording = AutomatedClient.TryLoadParameter(_skipClientStatRecordingParam,_skipClientStatRecording);

        _disableVsync = AutomatedClient.TryLoadParameter(_disableVsyncParam, _disableVsync);
        _memorySoak = AutomatedClient.TryLoadParameter(_memorySoakParam, _memorySoak);
        _memorySoakIterations = AutomatedClient.TryLoadParameter(_memorySoakIterationsParam, _memorySoakIterations);

        _soakWithBots = AutomatedClient.TryLoadParameter(_soakWithBotsParam, _soakWithBots);
        _soakWithFakeClients = AutomatedClient.TryLoadParameter(_soakWithFakeClientsParam, _soakWithFakeClients);

        _releaseClientProfile = AutomatedClient.TryLoadParameter(_releaseClientProfileParam, _releaseClientProfile);

        OverrideSettingsWithEditorSettings();
    }

    private void OverrideSettingsWithEditorSettings()
    {
    }

    /// <summary>
    /// The file path is built from _resultsFolderPath at call time, so this must run after
    /// ParseArguments for -soakResultsPath to count; for example, folder X gives X/SoakData.json
    /// with the platform separator.
    /// </summary>
    protected void CreateResultsDirectory()
    {
        _resultsFileQualifiedPath = _resultsFolderPath + Path.DirectorySeparatorChar + _resultFile;
        SetupDirectory();
    }
    /// <summary>
    /// A missing folder is created. In an existing folder, every file directly inside it is deleted
    /// and subfolders are left alone.
    /// </summary>
    private void SetupDirectory()
    {
        if (!Directory.Exists(_resultsFolderPath))
        {
            Debug.Log("[Soak] Create directory at location [" + _resultsFolderPath + "]");
            Directory.CreateDirectory(_resultsFolderPath);
        }
        else
        {
            var file = Directory.GetFiles(_resultsFolderPath).ToList();
            DeleteExistingFiles( file );
        }
    }

    /// <summary>
    /// The toggle event is broadcast only when a GvrFPS object is found in the scene.
    /// </summary>
    protected void DisableFPSCounter()
    {
        if (UnityEngine.Object.FindObjectOfType<GvrFPS>())
        {
            Events.Broadcaster.Instance.Broadcast(new GlobalDebug.DebugToggleFPSCounter());
        }
    }

    /// <summary>
    /// Joins the persistent data path, or the application data path when useDataPath is true, with
    /// the folder name; for example, base P and folder Results give P/Results.
    /// </summary>
    private static string BuildPath(string folderName, bool useDataPath = false)
    {
        var format = "{0}{1}{2}";
        var persistDataPath = Application.persistentDataPath;
        if (useDataPath)
        {
            persistDataPath = Application.dataPath;
        }
        return string.Format(format,
            persistDataPath,
            Path.DirectorySeparatorChar, folderName);
    }

    /// <summary>
    /// Files are deleted one at a time. A failed delete is logged and the loop moves on to the next
    /// file.
    /// </summary>
    private void DeleteExistingFiles(List<string> filePaths)
    {
        for (int i = 0; i < filePaths.Count; i++)
        {
            string filePath = filePaths[i];
            try
            {
                Debug.LogFormat("Deleting result file at path: {0}", filePath);
                File.Delete(filePath);
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("Unable to delete old result at path: {0}, exception: {1}", filePath, e);
            }
        }
    }

    /// <summary>
    /// Fake clients win over bots when both flags are set. When neither is set, the label becomes
    /// Mirror Clients, replacing the initial Mirror default.
    /// </summary>
    protected void SetFakeClientType()
    {
        if (_soakWithFakeClients)
        {
            _clientType = "Fake Clients";
        }
        else if (_soakWithBots)
        {
            _clientType = "Bots";
        }
        else
        {
            _clientType = "Mirror Clients";
        }
    }

    /// <summary>
    /// Stores the inverse of _disableVsync in the player graphics settings and saves them.
    /// </summary>
    protected void SetVsync()
    {
        Singleton<GlobalGameStateClient>.Instance.PlayerProfile.GraphicsSettings.VSync = !_disableVsync;
        Singleton<GlobalGameStateClient>.Instance.PlayerProfile.GraphicsSettings.SaveSettings();
    }

    /// <summary>
    /// VSyncEnabled is read back from the graphics settings rather than from _disableVsync.
    /// ClientType reflects SetFakeClientType only if that method ran first.
    /// </summary>
    protected RoundProfile CreateProfileObject(string roundName, int playerCount, string profileSource)
    {
        return new RoundProfile(roundName)
        {
            PlayerCount     = playerCount,
            Source          = profileSource,
            VSyncEnabled    = Singleton<GlobalGameStateClient>.Instance.PlayerProfile.GraphicsSettings.VSync,
            ClientType      = _clientType,
            Server          = _serverAddress
        };
    }

    /// <summary>
    /// UpdateTimeout runs first so the countdown starts from a fresh length. The coroutine runs on
    /// the client component.
    /// </summary>
    protected void SetupSoakTimeout()
    {
        UpdateTimeout();
        _client.StartCoroutine(TrackTimeout());
    }

    /// <summary>
    /// TrackTimeout reads the field every frame, so calling this while it runs restarts the
    /// countdown; once _initComplete is set, a call resets it to _timeoutDuration (300 by default).
    /// </summary>
    protected void UpdateTimeout()
    {
        if (!_initComplete)
        {
            _timeout = _initTimeout;
        }
        else
        {
            _timeout = _timeoutDuration;
        }
        
        Debug.Log("[Soak] Timeout set to " + _timeout);
    }
    /// <summary>
    /// Frame delta time is subtracted until the value is zero or less, so a 300-second timeout ends
    /// after about 300 seconds of frames. It then waits five more seconds before SoakComplete
    /// quits.
    /// </summary>
    protected IEnumerator TrackTimeout()
    {
        while (_timeout > 0)
        {
            _timeout -= Time.deltaTime;
            yield return null;
        }
        Debug.Log("[Soak] Soak Timeout Hit");
        yield return new WaitForSeconds(5.0f);
        SoakComplete(_client);
    }

    /// <summary>
    /// Appends name|ChosenKey for each switcher, followed by a comma and space; switchers A and B
    /// give "A|k1, B|k2, " with a trailing separator.
    /// </summary>
    protected string GetActiveVariants()
    {
        Debug.Log("[Soak] Getting active variants");
        string result = ""; 
        SetSwitcher[] variants = UnityEngine.Object.FindObjectsOfType<SetSwitcher>();
        foreach(SetSwitcher variant in variants)
        {
            result += variant.name + "|" + variant.ChosenKey + ", ";
        }
         
        return result;
    }

    /// <summary>
    /// A null client skips the deactivation, and Application.Quit still runs; in the Unity editor,
    /// Quit has no effect.
    /// </summary>
    protected void SoakComplete(PlayerOneAutomatedClient client)
    {
        Debug.Log("[Soak] Soak Complete!" + "\n" + _consoleExitCommand);
        client?.SetActive(false);
        Application.Quit();
    }
    

    /// <summary>
    /// This phase and the other virtual phase coroutines below do no work here beyond yielding one
    /// frame.
    /// </summary>
    public  virtual IEnumerator MainMenuBehaviour()
    {
        yield return null;
    }

    public  virtual IEnumerator MatchBehaviour()
    {
        yield return null;
    }

    public virtual void Reset()
    {

    }

    public  virtual IEnumerator SpectatorBehaviour()
    {
        yield return null;
    }

    public virtual IEnumerator WaitForGameStartBehaviour()
    {
        yield return null;
    }
}
