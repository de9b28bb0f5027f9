/*
 * Base component for an automated test client. Awake picks a behaviour profile from the
 * "-aisetting" command-line value, which defaults to Soak and can be overridden by launch
 * settings. It then builds the matching IAutomatedClientBehaviour, adds menu and character input
 * components bound to the player number, and marks some first-run prompts as seen in player prefs.
 * Start runs the subclass's AutomatedClientLoop, which drives the behaviour through the protected
 * helpers. SetPlayerNumber only takes effect before Awake; afterwards it throws, because Awake
 * assigns 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Events;
using BrisaRa;
using FG.Common;
using FG.Common.CatapultServices;
using MIVAREX.Utility;
using UnityEngine;

/// <summary>
/// Subclasses must supply AutomatedClientLoop and may override Awake and LoadBehaviour to change
/// setup or the profile-to-behaviour mapping.
/// </summary>
public abstract class AutomatedClient : MonoBehaviour
{
    // The different behavioural profiles the client can use during runtime. Set via command line params.
    public enum BehaviourSetting
    {
        /// <summary>
        /// Values are matched by exact name from the command line or launch settings. In
        /// LoadBehaviour, Dive, Jump, Emote and GrabIdle share one behaviour type, as do Qualify
        /// and Eliminate.
        /// </summary>
        None,
        Random,
        Grab,
        GrabIdle,
        GrabTrapeze,
        Jump,
        Dive,
        Emote,
        Qualify,
        ScoreBubbles,
        Eliminate,
        Soak,
        Bundle,
        ViewStore,
        Follow,
        CarryObject,
        BeingGrabbed,
        DiveAtPlayer,
        MenuSoak,
        ReleaseProfile,
    }    
    
    /// <summary>
    /// Reads through StresstestCharacterController, so it throws NullReferenceException whenever
    /// that field is null, for example after ClearClientState.
    /// </summary>
    public FallGuysCharacterController FallGuysCharacterController => StresstestCharacterController.fallGuysCharacterController;
    public Rennelor.Automation.FG.Utility.AutomationCharacterController CharacterController; // Handles character input.
    public Rennelor.Automation.FG.Utility.AutomationMenuController MenuController; // Handles menu buttons clicking.
    /// <summary>
    /// Null until ApplyInGameBehaviour finds the controller whose input PlayerIndex equals the
    /// player number; ClearClientState sets it back to null.
    /// </summary>
    public StressTestCharacterController StresstestCharacterController; // Acts as a bridge between input and character.
    public BehaviourSetting SelectedBehaviour;
    protected FakeClientBuildSettings LaunchSettings;
    private const string _behaviourSettingCommandLineParam = "-aisetting";
    private IAutomatedClientBehaviour _behaviour;
    /// <summary>
    /// Stays null until SetPlayerNumber runs or Awake defaults it to 0; the nullable is what lets
    /// SetPlayerNumber detect a second assignment.
    /// </summary>
    private int? _playerNumber = null;
    protected bool IsAlive => _isAlive;
    private bool _isAlive = true;
    private bool _environmentSelected = false;
    /// <summary>
    /// Latches after the first SetFrameRateCap call so the debug frame-rate object is created only
    /// once.
    /// </summary>
    private bool _hasFrameRateBeenSet = false;

    protected IAutomatedClientBehaviour Behaviour => _behaviour;
    protected int? PlayerNumber => _playerNumber;

    protected virtual void Awake()
    {
        // Load may return null; the log prints True or False so a missing settings file shows up
        // in the output.
        LaunchSettings = FakeClientBuildSettings.Load();
        Debug.Log("[AutomatedClient] Launch settings loaded: " + (LaunchSettings != null));

        SelectedBehaviour = LoadBehaviourSetting();
        
        // Override the fake client auto-launch settings if specified by the game launcher.
        if (LaunchSettings != null)
        {
            // The override applies only when StartOnLaunch is set and LaunchBehaviour parses.
            // Enum.TryParse also accepts numbers, so "3" selects Grab; a failed parse keeps the
            // command-line choice.
            if (LaunchSettings.StartOnLaunch)
            {
                // Look for the custom behaviour profile supplied.
                if (!LaunchSettings.LaunchBehaviour.IsNullOrEmpty())
                {
                    Debug.Log("[AutomatedClient] Found launch behaviour: " + LaunchSettings.LaunchBehaviour);
                    BehaviourSetting customBehaviour;
                    if (Enum.TryParse(LaunchSettings.LaunchBehaviour, out customBehaviour))
                    {
                        Debug.Log("[AutomatedClient] Loaded override launch behaviour: " + customBehaviour);
                        SelectedBehaviour = customBehaviour;
                    }
                }
            }
        }
        // The behaviour object is created here, but its Init is deferred until the controllers
        // below exist.
        _behaviour = LoadBehaviour(SelectedBehaviour);
        
        DontDestroyOnLoad(gameObject);
        Debug.Log("Automated Client Generated");
        MenuController = transform.gameObject.AddComponent<Rennelor.Automation.FG.Utility.AutomationMenuController>();
        CharacterController = transform.gameObject.AddComponent<Rennelor.Automation.FG.Utility.AutomationCharacterController>();
        // Defaults to player 0 when nothing was assigned earlier; from here on any SetPlayerNumber
        // call throws.
        _playerNumber ??= 0;
        MenuController.Init(_playerNumber.Value);
        CharacterController.Init(_playerNumber.Value);
        // Init runs last, so the behaviour receives a client whose MenuController and
        // CharacterController already exist and carry the player index.
        _behaviour.Init(this);
        
        // The invariant culture's full pattern is "dddd, dd MMMM yyyy HH:mm:ss", applied to the
        // UTC time.
        string isoDateFormat = CultureInfo.InvariantCulture.DateTimeFormat.FullDateTimePattern;
        IFormatProvider isoCulture = CultureInfo.InvariantCulture;

        // Marks the crossplay warning and the welcome slides as already seen, saving prefs after
        // each write.
        PlayerPrefsUtils.SetBool("CrossplayWarningSeen", true);
        PlayerPrefsWrapper.Save();

        PlayerPrefsWrapper.SetString("LastTimeSeenWelcomeSlidesInvariant", DateTime.UtcNow.ToString(isoDateFormat, isoCulture));
        PlayerPrefsWrapper.Save();

        // The manager may not exist yet during Awake; in that case the name popup is not marked as
        // shown.
        if (PlayerGeneratedNameManager.Instance != null)
        {
            PlayerGeneratedNameManager.Instance.SetNewNamePopupShowed();
        }
    }

    bool IsLoggedIn()
    {
        // The property pattern is false both when the instance is null and when it exists in any
        // state other than Connected.
        if (Catapult.Network.Gateway.CatapultGatewayConnection.Instance is { CurrentState: Catapult.Network.Gateway.CatapultGatewayConnection.State.Connected })
            return true;

        return false;
    }

    private void Start()
    {
        StartCoroutine(AutomatedClientLoop());
    }

    // Load the behaviour setting through the command line parameters.
    private BehaviourSetting LoadBehaviourSetting()
    {
        // Used when "-aisetting" is absent or has no following argument.
        BehaviourSetting s_CurrentBehaviour = BehaviourSetting.Soak;

        string[] s_CmdArgs = Environment.GetCommandLineArgs();
        for (int i = 0; i < s_CmdArgs.Length; ++i)
        {
            if (s_CmdArgs[i] == _behaviourSettingCommandLineParam && i + 1 < s_CmdArgs.Length)
            {
                string setting = s_CmdArgs[i + 1];
                // Every occurrence is read, so the last one wins. On a failed parse TryParse
                // writes 0 (None), so "-aisetting foo" yields None, not Soak.
                Enum.TryParse(setting, out s_CurrentBehaviour);
            }
        }

        return s_CurrentBehaviour;
    }

    // Generates and initialises the behaviour for the AI.
    protected virtual IAutomatedClientBehaviour LoadBehaviour(BehaviourSetting setting)
    {
        IAutomatedClientBehaviour behaviour = null;
        switch (setting)
        {
            case BehaviourSetting.Soak:
                behaviour = new AutomatedClientProfileLevelsBehaviour();
                break;
            case BehaviourSetting.None:
                behaviour = new AutomatedClientNoBehaviour();
                break;
            case BehaviourSetting.Random:
                behaviour = new AutomatedClientRandomBehaviour();
                break;
            case BehaviourSetting.Grab:
                behaviour = new AutomatedClientGrabbingBehaviour();
                break;
            case BehaviourSetting.Dive:
            case BehaviourSetting.Jump:
            case BehaviourSetting.Emote:
            case BehaviourSetting.GrabIdle:
                behaviour = new AutomatedClientRepeatedActionBehaviour();
                break;
            case BehaviourSetting.Qualify:
            case BehaviourSetting.Eliminate:
                behaviour = new AutomatedClientTeleportBehaviour();
                break;
            case BehaviourSetting.Bundle:
                behaviour = new AutomatedClientBundleBehaviour();
                break;
            case BehaviourSetting.ViewStore:
                behaviour = new AutomatedClientStoreBehaviour();
                break;
            case BehaviourSetting.Follow:
                behaviour = new AutomatedClientFollowBehaviour();
                break;
            case BehaviourSetting.ScoreBubbles:
                behaviour = new AutomatedClientScoreBubblesBehaviour();
                break;
            case BehaviourSetting.GrabTrapeze:
                behaviour = new AutomatedClientGrabTrapezeBehaviour();
                break;
            case BehaviourSetting.CarryObject:
                behaviour = new AutomatedClientCarryBehaviour();
                break; 
            case BehaviourSetting.MenuSoak:
                behaviour = new AutomatedClientProfileMenuBehaviour();
                break;
            case BehaviourSetting.BeingGrabbed:
                behaviour = new AutomatedClientBeingGrabbedBehaviour();
                break;
            case BehaviourSetting.DiveAtPlayer:
                behaviour = new AutomatedClientDiveAtPlayerBehaviour();
                break;
            // ReleaseProfile has no case and reaches this branch, as does any value outside the
            // enum, so both get the Random behaviour.
            default:
                behaviour = new AutomatedClientRandomBehaviour();
                break;
        }

        return behaviour;
    }

    public abstract IEnumerator AutomatedClientLoop();

    protected IEnumerator ApplyInGameBehaviour()
    {
        // Spectators run SpectatorBehaviour instead; a spectator who later becomes a player takes
        // the else branch on a later call.
        if (GlobalGameStateClient.Instance.GameStateView.IsSpectator)
        {
            yield return _behaviour.SpectatorBehaviour();
        }
        else
        {
            // Reset the StressTestCharacterController if the client transitions from spectator to player.
            // This can happen when the 'rejoin on disconnect' behaviour is tested.
            if (StresstestCharacterController == null)
            {
                // A call that has to look up the controller only enables override movement and
                // runs no match step. After ClearClientState, the first pass finds the controller
                // and the next pass runs MatchBehaviour.
                StresstestCharacterController = FindStressTestCharacterController();
                if (StresstestCharacterController != null)
                {
                    StresstestCharacterController.OverrideMovement = true;
                }
            }
            else
            {
                StresstestCharacterController.OverrideMovement = true;
                yield return _behaviour.MatchBehaviour();
            }
        }
    }
    
    protected bool IsConnectedToServer()
    {
        bool isConnected = false;
        // Returns false when either the game-state instance or its network manager is missing,
        // instead of throwing.
        if (GlobalGameStateClient.Instance != null && GlobalGameStateClient.Instance.NetworkManager != null)
        {
            isConnected = GlobalGameStateClient.Instance.NetworkManager.IsConnected;
        }

        return isConnected;
    }

    public IEnumerator SelectConfirmButton()
    {
        MenuController.SelectConfirm();
        // The caller resumes one second after the press.
        yield return new WaitForSeconds(1f);
    }
    
    public IEnumerator SelectCancelButton()
    {
        MenuController.SelectCancel();
        yield return new WaitForSeconds(1f);
    }

    // Allow clients to cleanup their state if the player character is reloading.
    protected void ClearClientState()
    {
        // Nulling the controller forces ApplyInGameBehaviour to search for it again before any
        // MatchBehaviour runs.
        StresstestCharacterController = null;
        _behaviour.Reset();
    }
    
    public static bool IsComponentPresent<T>() where T : MonoBehaviour
    {
        // Discards the found object and returns only the active-and-enabled check.
        return IsComponentPresent<T>(out var t);
    }

    public static bool IsComponentPresent<T>(out T foundObject) where T : MonoBehaviour
    {
        T t = FindObjectOfType<T>();
        var result = false;
        // foundObject is still set when the check fails, so a disabled component is returned
        // together with false.
        if (t != null && t.isActiveAndEnabled)
        {
            result = true;
        }

        foundObject = t;
        return result;
    }

    public static int TryLoadParameter(string param, int defaultValue)
    {
        int commandValue = defaultValue;

        // Every occurrence is read, so the last flag wins. A non-numeric value makes int.TryParse
        // write 0, so "-n abc" gives 0, not defaultValue; a flag given as the final argument keeps
        // defaultValue.
        string[] s_CmdArgs = Environment.GetCommandLineArgs();
        for (int i = 0; i < s_CmdArgs.Length; ++i)
        {
            if (s_CmdArgs[i] == param)
            {
                int index = i + 1;
                if (index < s_CmdArgs.Length)
                {
                    string setting = s_CmdArgs[index];
                    int.TryParse(setting, out commandValue);
                }
            }
        }
        return commandValue;
    }
    
    public static string TryLoadParameter(string param, string defaultValue)
    {
        string commandValue = defaultValue;

        string[] s_CmdArgs = Environment.GetCommandLineArgs();
        for (int i = 0; i < s_CmdArgs.Length; ++i)
        {
            if (s_CmdArgs[i] == param)
            {
                int index = i + 1;
                if (index < s_CmdArgs.Length)
                {
                    // Takes the following argument verbatim, even if it is another flag. With
                    // "-name -x", for example, the result is "-x".
                    commandValue = s_CmdArgs[index];
                }
            }
        }
        return commandValue;
    }

    public static bool TryLoadParameter(string param, bool defaultValue)
    {
        bool param_value = defaultValue;

        string[] s_CmdArgs = Environment.GetCommandLineArgs();
        // Only the flag's presence counts; the following argument is never read. With a default of
        // true the result is always true.
        for (int i = 0; i < s_CmdArgs.Length; ++i)
        {
            if (s_CmdArgs[i] == param)
            {
                // if the param exists, we want it to use whatever is passed in
                param_value = true;
            }
        }
        return param_value;
    }

    public void TakeScreenshot(string filename, string path)
    {
        // CreateDirectory also creates missing parent folders.
        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);
        }
        
        // Joins with a backslash, so path "C:\shots" and filename "run1" give "C:\shots\run1.png".
        ScreenCapture.CaptureScreenshot(path + "\\" + filename + ".png");
    }

    public void SetPlayerNumber(int playerNumber)
    {
        if (_playerNumber != null)
        {
            // Also fires when Awake has already defaulted the number to 0.
            throw new InvalidOperationException($"A player number has already been assigned to the automated client ({_playerNumber})");
        }
        _playerNumber = playerNumber;
    }

    private StressTestCharacterController FindStressTestCharacterController()
    {
        var controllerInputArray = FindObjectsOfType<FallGuysCharacterControllerInput>();
        for (int i = 0; i < controllerInputArray.Length; i++)
        {
            // Compares int to int?, so a null player number matches nothing. The first match wins,
            // and GetComponent returns null if that object has no StressTestCharacterController.
            if (controllerInputArray[i].PlayerIndex == _playerNumber)
            {
                return controllerInputArray[i].GetComponent<StressTestCharacterController>();
            }
        }

        return null;
    }

    public void SetActive(bool isActive)
    {
        // Only stores the flag; subclasses read it through IsAlive.
        _isAlive = isActive;
    }
    
    /// <summary>
    /// Tells the client to move the player character to the given position.
    /// <remarks>Should only be used when the AI client is playing a cinematic or in the lobby.</remarks>
    /// </summary>
    public static void RequestTeleportPlayer(FG.Common.MIVAREXNetObject playerObject, Vector3 newPosition)
    {
        // This serialised string is interpreted as a Vector3 on the server-side.
        string posJson = JsonUtility.ToJson(newPosition);

        // Sends a Custom generic request: StrParam1 carries the net ID as text, StrParam2 the JSON
        // position such as {"x":1.0,"y":0.0,"z":2.0}, and IntParam1 is set to 2.
        FG.Common.Messages.GameMessageClientRequestGeneric requestMessage = FG.Common.GameMessageFactory.AllocateMessage<FG.Common.Messages.GameMessageClientRequestGeneric>();
        requestMessage.Type = FG.Common.Messages.GameMessageClientRequestGeneric.RequestType.Custom;
        requestMessage.Data.IntParam1 = 2;
        requestMessage.Data.StrParam1 = playerObject.NetID.ToString();
        requestMessage.Data.StrParam2 = posJson;

        // Needs the game-state instance and its network manager to be present.
        GlobalGameStateClient.Instance.NetworkManager.SendMessageToServer(requestMessage, FG_NetworkManager.DeliveryType.Reliable);
    }
    
    /// <summary>
    /// Forces the frame rate to 60.
    /// </summary>
    public void SetFrameRateCap()
    {
        // Later calls do nothing, even if the target frame rate was changed elsewhere in between.
        if (!_hasFrameRateBeenSet)
        {
            FGDebug.GlobalDebug gbDebug = new FGDebug.GlobalDebug();
            gbDebug.SetTargetFramerate(60);
            _hasFrameRateBeenSet = true;
        }
    }
}
