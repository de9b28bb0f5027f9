/*
 * Keeps Rewired input alive across scenes and tracks which controller-map categories each player
 * has switched on. On Start it spawns the Rewired input manager and event system under this object
 * and hooks the connect, disconnect and active-change callbacks, which fan out
 * ControllerPluggedEvent and ActiveControllerChangedEvent to every player. It then sizes its state
 * grids from the category constants and selects joystick layout 0. SetActiveMap(s), EnableMap(s)
 * and DisableMap first push a copy of the current on/off grid onto a linked history, which
 * RestorePreviousMapState pops. Per-category changes go through SetMapState, which stores the
 * state and forwards it to Rewired; while an overlay node exists, only overlay changes reach
 * Rewired. Permanent categories are switched on by every enable pass and skipped by every disable
 * pass.
 */
using FG.Common;
using FG.Common.CMS;
using MIVAREX.Utility;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using Events;
using Rewired;
using Rewired.Integration.UnityUI;
using RewiredCustom.Controllers;
using RewiredConsts;
using UnityEngine;

/// <summary>
/// Keeps the rewired configuration between scene loads and holds easy access to some important Rewired functions/information
/// Please keep this class extremely stable, we don't want to edit Rewired.Manager config during gameplay.
/// </summary>
public partial class RewiredManager : Singleton<RewiredManager>
{
    /// <summary>
    /// Because of the Conditional attribute, calls to this method are removed at compile time,
    /// arguments included, unless REWIRED_MANAGER_VERBOSE_MODE is defined.
    /// </summary>
    [Conditional("REWIRED_MANAGER_VERBOSE_MODE")]
    void VerboseLog(string log)
    {
        MIVAREX.Utility.GDbg.DebugLog(log);
    }

    #region local consts and vars for ControllerMaps  

    /// <summary>
    /// Broadcast by SetJoystickLayout after the new layout has been applied to every player's maps.
    /// </summary>
    public struct ChangeJoystickLayoutEvent : Events.IEvent
    {
        public readonly int joystickLayout;

        public ChangeJoystickLayoutEvent(int joystickLayout)
        {
            this.joystickLayout = joystickLayout;
        }
    }

    /// <summary>
    /// Raised by SetMapState with (player index, category id, enabled), but only when the change is
    /// actually pushed to Rewired, so stored-only updates made under an overlay do not fire it.
    /// </summary>
    public static event System.Action<int, int, bool> OnCategoryStateChanged;

    /// <summary>
    /// Layout id passed to Rewired with every joystick map toggle, so only joystick maps of this
    /// layout are switched on or off.
    /// </summary>
    public int JoystickLayout { get; private set; } = 0;

    private const bool RewiredManagerDebugLogs = false;

    [SerializeField] GameObject _inputManagerPrefab;
    [SerializeField] GameObject _fakeClientsInputManagerPrefab;
    [SerializeField] GameObject _rewiredEventSystemPrefab;
    public DualsenseCustomController DualSenseCustomController { get; private set; }

    public bool RewiredEnabled { get; private set; }

    /// <summary>
    /// Check if mobile is the direct controller available (floats the thumbsticks around where you touch the screen, and reports as Joystick type).
    /// DO NOT USE THIS TO CHECK IF STICKS SHOULD BE USED.Start()! THIS IS USED AS A CHECK BY Joystick activeController.IsJoystick IN RewiredUtils.
    /// Checking for gamepads via the activeController is the way to do that.
    /// </summary>
    public bool IgnoreButtonInputOnMobile => !GameStateView.Instance.IsGameAlive && ShouldUseTouchControlsWith(null) && !GameStateView.Instance.IsAutomatedClient;

    public int[] CategoryIds { get; private set; }

    public static Guid FallbackControllerGuid = Guid.Empty;
    /// <summary>
    /// Hardware type identifiers in the form Rewired reports through Controller.hardwareTypeGuid;
    /// only the DualSense one is compared in this class.
    /// </summary>
    public static readonly Guid DualShock4GUID = new Guid("cd9718bf-a87a-44bc-8716-60a0def28a9f");
    public static readonly Guid SwitchProControllerGUID = new Guid("7bf3154b-9db8-4d52-950f-cd0eed8a5819");
    public static readonly Guid SwitchJoyConDualGUID = new Guid("521b808c-0248-4526-bc10-f1d16ee76bf1");
    public static readonly Guid XB1ControllerGUID = new Guid("19002688-7406-4f4a-8340-8d25335406c8");
    public static readonly Guid DualSenseCustomControllerGUID = RewiredConsts.CustomController.DualsenseCustomController.typeGuid;

    public static int MenuControlMap = 1;

    /// <summary>
    /// Read by BroadcastChangedControllers: while true, every active-controller change or
    /// disconnect reapplies player 0's stored maps to Rewired.
    /// </summary>
    public static bool ReEnableMapsOnActiveControllerChange = true;

    /// <summary>
    /// Shared by all callers of GetOrCacheController; holds the last non-null controller passed in.
    /// </summary>
    static Rewired.Controller LastController = null;
    /// <summary>
    /// One entry in a doubly linked history of map states; both grids are indexed [player index,
    /// category id].
    /// </summary>
    public class RewiredMapStateNode
    {
        public RewiredMapStateNode NextNode { get; set; }
        public RewiredMapStateNode PreviousNode { get; set; }

        /// <summary>
        /// Snapshot taken when the node was created, used by RestorePreviousMapState as the state
        /// to return to.
        /// </summary>
        public bool[,] PlayersPreviousRewiredMapStates;
        /// <summary>
        /// Live state, edited through SetMapState while this node is current or is the overlay.
        /// </summary>
        public bool[,] PlayersRewiredMapStates;

        /// <summary>
        /// initData is copied value by value, so the node never shares an array with its source; it
        /// must be at least maxPlayers by mapCategoryTotal. Without it both grids start all false.
        /// </summary>
        public RewiredMapStateNode(int maxPlayers, int mapCategoryTotal, bool[,] initData = null)
        {
            NextNode = null;
            PreviousNode = null;

            PlayersPreviousRewiredMapStates = new bool[maxPlayers, mapCategoryTotal];
            PlayersRewiredMapStates = new bool[maxPlayers, mapCategoryTotal];

            for (int pI = 0; pI < maxPlayers; pI++)
            {
                for (int cI = 0; cI < mapCategoryTotal; cI++)
                {
                    if (initData != null)
                    {
                        PlayersPreviousRewiredMapStates[pI, cI] = initData[pI, cI];
                        PlayersRewiredMapStates[pI, cI] = initData[pI, cI];
                    }
                    else
                    {
                        PlayersPreviousRewiredMapStates[pI, cI] = false;
                        PlayersRewiredMapStates[pI, cI] = false;
                    }
                }
            }
        }

        /// <summary>
        /// Counts the depth of the history by walking PreviousNode links back to the root.
        /// </summary>
        public void PrintNumberOfPreviousStates()
        {
            int i = 0;
            RewiredMapStateNode runningNode = PreviousNode;
            while (runningNode != null)
            {
                ++i;
                runningNode = runningNode.PreviousNode;
            }
            UnityEngine.Debug.Log($"[RewiredManager] Number of previous states {i}");
        }
    }

    /// <summary>
    /// Head of the history; its PlayersRewiredMapStates are what IsMapEnabled and
    /// ReenableCurrentMaps read.
    /// </summary>
    RewiredMapStateNode _currentRewiredMapStateNode;
    /// <summary>
    /// When non-null, non-overlay SetMapState calls only update stored state and leave Rewired
    /// untouched.
    /// </summary>
    RewiredMapStateNode _overlayRewiredMapStateNode;
    /// <summary>
    /// Categories marked here are forced on by EnableMapsInternal and skipped by
    /// DisableMapsInternal.
    /// </summary>
    bool[,] _permanentRewiredMaps;
    /// <summary>
    /// Highest category id plus one, so category ids can index the grids directly.
    /// </summary>
    int _mapCategoryTotal = 0;

    #endregion

    private void Start()
    {
        // Input is disabled only on a game server that runs in batch mode; every other combination
        // keeps it on.
        RewiredEnabled = !GameStateView.Instance.IsGameServer || !Application.isBatchMode;
        if (!RewiredEnabled)
        {
            return;
        }

        // The order matters: BuildControllerMapCache reads ReInput.players, which exists only once
        // the input manager prefab is spawned, and the layout step needs the grids it builds.
        CreateRewiredObjects();
        RegisterToBroadcasts();
        BuildControllerMapCache();

        InitJoystickLayout();
        LogJoystickStatus("start");
    }

    public void InitJoystickLayout()
    {
        SetJoystickLayout(0);
    }

    private void LogJoystickStatus(string identifier)
    {
        // Returns without logging when Rewired is not ready or no joystick is connected.
        if (ReInput.controllers == null || ReInput.controllers.joystickCount == 0) return;

        var joyStatusSb = new StringBuilder();
        joyStatusSb.AppendLine($"[RewiredManager] LogJoystickStatus - " + identifier);

        foreach (Joystick joystick in ReInput.controllers.Joysticks)
        {
            if (joystick == null) continue;

            bool isAssigned = ReInput.controllers.IsJoystickAssigned(joystick);
            joyStatusSb.AppendLine($"  Name: {joystick.name} | Assigned: {isAssigned} | HardwareGuid: {joystick.hardwareTypeGuid}");
        }

        UnityEngine.Debug.Log(joyStatusSb);
    }

    void CreateRewiredObjects()
    {
        GameObject rewiredManagerPrefab = null;

        // A stress-test launch gets its own input manager prefab; both prefabs are parented to
        // this object so they persist with it.
        if (IsFakeClient())
        {
            rewiredManagerPrefab = Instantiate(_fakeClientsInputManagerPrefab, transform);
        }
        else
        {
            rewiredManagerPrefab = Instantiate(_inputManagerPrefab, transform);
        }

        Instantiate(_rewiredEventSystemPrefab, transform);
    }

    bool IsFakeClient()
    {
        bool isFakeClient = false;
        // True only when the command line carries -stresstest.
        isFakeClient = CommandLineUtils.HasCommandLineArg("-stresstest");
        return isFakeClient;
    }

    void RegisterToBroadcasts()
    {
        // A disconnect goes through the active-change path, so listeners re-evaluate their
        // controller and the stored maps are reapplied.
        ReInput.ControllerConnectedEvent += args => { BroadcastPluggedControllers(args.controller); };
        ReInput.ControllerDisconnectedEvent += args => { BroadcastChangedControllers(args.controller); };
        ReInput.controllers.AddLastActiveControllerChangedDelegate(BroadcastChangedControllers);

        ReInput.ControllerConnectedEvent += args => LogJoystickStatus("controller-connected");
        ReInput.ControllerDisconnectedEvent += args => LogJoystickStatus("controller-disconnected");
    }

    /// <summary>
    /// Sends one ControllerPluggedEvent per Rewired player, each carrying the same controller;
    /// nothing is sent when input is disabled or the controller is null.
    /// </summary>
    public void BroadcastPluggedControllers(Controller pluggedController)
    {
        if (!RewiredEnabled)
        {
            return;
        }

        if (pluggedController == null)
        {
            return;
        }

        for (int i = 0; i < ReInput.players.Players.Count; ++i)
        {
            Rewired.Player player = ReInput.players.Players[i];
            Broadcaster.Instance.Broadcast(new ControllerPluggedEvent(player.id, pluggedController));
        }
    }

    public void BroadcastChangedControllers(Controller activeController)
    {
        // This runs before the enabled and null checks, so maps are reapplied even when no event
        // goes out.
        if (ReEnableMapsOnActiveControllerChange)
        {
            ReenableCurrentMaps();
        }

        if (!RewiredEnabled)
        {
            return;
        }

        if (activeController == null)
        {
            return;
        }

        for (int i = 0; i < ReInput.players.Players.Count; ++i)
        {
            Rewired.Player player = ReInput.players.Players[i];
            Broadcaster.Instance.Broadcast(new ActiveControllerChangedEvent(player.id, activeController));
        }
    }

    /// <summary>
    /// All joystick maps are disabled under the old layout before JoystickLayout changes; reversing
    /// the order would leave the old layout's maps active. ReenableCurrentMaps then switches the
    /// stored categories back on under the new layout.
    /// </summary>
    public void SetJoystickLayout(int joystickLayout)
    {
        foreach (Rewired.Player playerEntry in ReInput.players.Players)
        {
            playerEntry.controllers.maps.SetAllMapsEnabled(false, ControllerType.Joystick, JoystickLayout);
        }

        JoystickLayout = joystickLayout;

        foreach (Rewired.Player playerEntry in ReInput.players.Players)
        {
            ReenableCurrentMaps(playerEntry.id);
        }

        UnityEngine.Debug.Log($"[RewiredManager] SetJoystickLayout: {joystickLayout}");
        Broadcaster.Instance.Broadcast(new ChangeJoystickLayoutEvent(joystickLayout));
    }

    void BuildControllerMapCache()
    {
        // Collects every public field of RewiredConsts.Category as a static integer id. For
        // example, ids 0, 1 and 5 give _mapCategoryTotal 6, so slots 2 to 4 exist but stay unused.
        Type categoryType = typeof(RewiredConsts.Category);
        FieldInfo[] fieldInfos = categoryType.GetFields();
        for (var i = 0; i < fieldInfos.Length; i++)
        {
            int catId = (int)fieldInfos[i].GetValue(null);
            if (catId > _mapCategoryTotal)
            {
                _mapCategoryTotal = catId;
            }
        }

        _mapCategoryTotal++;
        // Keeps all category ids in field order, duplicates included.
        CategoryIds = Array.ConvertAll(fieldInfos, input => (int)input.GetValue(null));

        // Grids are sized once here from the player count; a player index at or past this count
        // will index out of range.
        int numPlayers = ReInput.players.playerCount;
        _currentRewiredMapStateNode = new RewiredMapStateNode(numPlayers, _mapCategoryTotal);
        _permanentRewiredMaps = new bool[numPlayers, _mapCategoryTotal];
    }

    /// <summary>
    /// Exclusive form: matching categories and permanent ones end up on, and every other category
    /// is switched off, after the current state is pushed onto the history.
    /// </summary>
    public void SetActiveMaps(HashSet<int> maps, int playerIndex = 0, bool overrideCurrentMap = false)
    {
        EnableMapsInternalSaveState(true, playerIndex, maps.Contains, overrideCurrentMap);
    }

    /// <summary>
    /// Additive form: matching categories are switched on and the rest are left as they are.
    /// </summary>
    public void EnableMaps(HashSet<int> maps, int playerIndex = 0, bool overrideCurrentMap = false)
    {
        EnableMapsInternalSaveState(false, playerIndex, maps.Contains, overrideCurrentMap);
    }

    /// <summary>
    /// Single-category form of SetActiveMaps: only this category (and the permanent ones) stays on.
    /// </summary>
    public void SetActiveMap(int map, int playerIndex = 0, bool overrideCurrentMap = false, bool isOverlay = false)
    {
        // With isOverlay the changes go to a new overlay node and reach Rewired, while the current
        // node keeps the underlying state for RestorePreviousMapState to bring back.
        EnableMapsInternalSaveState(true, playerIndex, catIdx => catIdx == map, overrideCurrentMap, isOverlay);
    }

    public void EnableMap(int map, int playerIndex = 0, bool overrideCurrentMap = false)
    {
        EnableMapsInternalSaveState(false, playerIndex, catIdx => catIdx == map, overrideCurrentMap);
    }

    /// <summary>
    /// Undoes EnablePermanentMap: the category loses its shield and is switched off.
    /// </summary>
    public void DisablePermanentMap(int mapIndex, int playerIndex = 0)
    {
        // The flag is cleared and the category switched off directly, with no history entry
        // pushed.
        _permanentRewiredMaps[playerIndex, mapIndex] = false;
        SetMapState(playerIndex, mapIndex, false);
    }

    void EnableMapsInternalSaveState(bool disableOtherMaps, int playerIndex, Func<int, bool> enableCriteria, bool overrideCurrentMap = false, bool isOverlay = false)
    {
        // The snapshot must be taken before anything changes, because RestorePreviousMapState
        // returns to exactly this copy.
        StoreCurrentRewiredMapState(playerIndex, overrideCurrentMap, isOverlay);
        EnableMapsInternal(disableOtherMaps, playerIndex, enableCriteria, isOverlay);
    }

    void EnableMapsInternal(bool disableOtherMaps, int playerIndex, Func<int, bool> enableCriteria, bool isOverlay = false)
    {
        for (int catIdx = 0; catIdx < _mapCategoryTotal; ++catIdx)
        {
            // Permanent categories are set on in every pass, even when they do not match.
            if (enableCriteria(catIdx) || IsPermanentMap(catIdx, playerIndex))
            {
                SetMapState(playerIndex, catIdx, true, isOverlay);
            }
            else if (disableOtherMaps)
            {
                SetMapState(playerIndex, catIdx, false, isOverlay);
            }
        }
    }

    public void ReenableCurrentMaps(int playerIndex = 0)
    {
        // Clears every map of the custom-controller type if player 0 is on the DualSense custom
        // controller, and every joystick map otherwise, then rewrites each category from the
        // current node's stored state with disableOtherMaps set.
        ReInput.players.GetPlayer(playerIndex).controllers.maps.SetAllMapsEnabled(false, IsUsingDualSenseCustomController(0) ? ControllerType.CustomController : ControllerType.Joystick);
        EnableMapsInternal(true, playerIndex, i => _currentRewiredMapStateNode.PlayersRewiredMapStates[playerIndex, i]);
    }

    public void EnablePermanentMap(int mapIndex, int playerIndex = 0)
    {
        // Switches the category on in the current node without pushing history, then protects it
        // from later disables.
        SetMapState(playerIndex, mapIndex, true, false);
        _permanentRewiredMaps[playerIndex, mapIndex] = true;
    }

    bool IsPermanentMap(int map, int playerIndex)
    {
        return _permanentRewiredMaps[playerIndex, map];
    }

    public bool IsMapEnabled(int map, int playerIndex = 0, bool log = true)
    {
        // Reads the current node only; overlay state is not consulted.
        return _currentRewiredMapStateNode.PlayersRewiredMapStates[playerIndex, map];
    }

    public void DisableMap(HashSet<int> maps, int playerIndex = 0)
    {
        DisableMapsInternalSaveState(playerIndex, maps.Contains);
    }

    public void DisableMap(int map, int playerIndex = 0)
    {
        DisableMapsInternalSaveState(playerIndex, catIdx => catIdx == map);
    }

    /// <summary>
    /// Disables only matching, non-permanent categories; nothing is enabled.
    /// </summary>
    void DisableMapsInternalSaveState(int playerIndex, Func<int, bool> disableCriteria, bool storePreviousState = true)
    {
        if (storePreviousState)
        {
            StoreCurrentRewiredMapState(playerIndex);
        }
        DisableMapsInternal(playerIndex, disableCriteria);
    }

    void DisableMapsInternal(int playerIndex, Func<int, bool> disableCriteria)
    {
        for (int catIdx = 0; catIdx < _mapCategoryTotal; ++catIdx)
        {
            if (disableCriteria(catIdx) && !IsPermanentMap(catIdx, playerIndex))
            {
                SetMapState(playerIndex, catIdx, false);
            }
        }
    }

    void SetMapState(int playerIndex, int mapIndex, bool isEnabled, bool isOverlay = false)
    {
        // isOverlay needs an existing overlay node, which StoreCurrentRewiredMapState creates when
        // called with isOverlay and without override.
        if (isOverlay)
        {
            _overlayRewiredMapStateNode.PlayersRewiredMapStates[playerIndex, mapIndex] = isEnabled;
        }
        else
        {
            _currentRewiredMapStateNode.PlayersRewiredMapStates[playerIndex, mapIndex] = isEnabled;
        }

        if (isOverlay || _overlayRewiredMapStateNode == null)
        {
            Rewired.Player player = ReInput.players.GetPlayer(playerIndex);
            // Mouse, keyboard and custom-controller maps are toggled by category alone, and
            // joystick maps by category and the current layout.
            player.controllers.maps.SetMapsEnabled(isEnabled, ControllerType.Mouse, mapIndex);
            player.controllers.maps.SetMapsEnabled(isEnabled, ControllerType.Keyboard, mapIndex);
            player.controllers.maps.SetMapsEnabled(isEnabled, ControllerType.CustomController, mapIndex);
            player.controllers.maps.SetMapsEnabled(isEnabled, ControllerType.Joystick, mapIndex, JoystickLayout);
            OnCategoryStateChanged?.Invoke(playerIndex, mapIndex, isEnabled);
        }
    }

    void StoreCurrentRewiredMapState(int playerIndex, bool overrideCurrentMap = false, bool isOverlay = false)
    {
        int numPlayers = ReInput.players.playerCount;

        //new node is created, with the current node state as initial values
        RewiredMapStateNode newNode = new RewiredMapStateNode(numPlayers, _mapCategoryTotal, _currentRewiredMapStateNode.PlayersRewiredMapStates);

        // Override refreshes the current node in place: both grids become the present state and no
        // history entry is added, so a later restore returns here rather than to the older
        // snapshot.
        if (overrideCurrentMap)
        {
            _currentRewiredMapStateNode.PlayersRewiredMapStates = newNode.PlayersRewiredMapStates;
            _currentRewiredMapStateNode.PlayersPreviousRewiredMapStates = newNode.PlayersPreviousRewiredMapStates;
        }
        else
        {
            //set prev and next nodes
            newNode.PreviousNode = _currentRewiredMapStateNode;
            _currentRewiredMapStateNode.NextNode = newNode;

            //make new node current
            if (isOverlay)
            {
                _overlayRewiredMapStateNode = newNode;
                // The current node stays the head, so base-layer changes after this keep going to
                // it and not to the overlay.
                _overlayRewiredMapStateNode.PreviousNode = _currentRewiredMapStateNode;
            }
            else
            {
                if (_overlayRewiredMapStateNode != null)
                {
                    // A base change made under an overlay relinks the overlay behind the new head.
                    _overlayRewiredMapStateNode.PreviousNode = newNode;
                }
                _currentRewiredMapStateNode = newNode;
            }
        }
    }

    public void RestorePreviousMapState(int playerIndex = 0, bool isOverlay = false)
    {
        HashSet<int> mapsToEnable = new HashSet<int>();

        // For an overlay the current node's live grid is gathered, since it holds what was active
        // under the overlay. Otherwise the snapshot taken when the node was pushed is gathered.
        for (int catIdx = 0; catIdx < _mapCategoryTotal; ++catIdx)
        {
            if (isOverlay)
            {
                if (_currentRewiredMapStateNode.PlayersRewiredMapStates[playerIndex, catIdx])
                {
                    mapsToEnable.Add(catIdx);
                }
            }
            else
            {
                if (_currentRewiredMapStateNode.PlayersPreviousRewiredMapStates[playerIndex, catIdx])
                {
                    mapsToEnable.Add(catIdx);
                }
            }
        }

        if (isOverlay && _overlayRewiredMapStateNode != null)
        {
            _overlayRewiredMapStateNode.PreviousNode = null;
            _overlayRewiredMapStateNode = null;
        }
        else if (_currentRewiredMapStateNode.PreviousNode != null)
        {
            _currentRewiredMapStateNode = _currentRewiredMapStateNode.PreviousNode;
            _currentRewiredMapStateNode.NextNode = null;
        }

        // Only switches the gathered categories on, in the node that is now current; Rewired sees
        // the change because the overlay, if cleared, is now null.
        EnableMapsInternal(false, playerIndex, mapsToEnable.Contains);
    }

    /// <summary>
    /// Returns the argument when non-null and caches it. Otherwise it returns the last cached
    /// controller, which is null until one has been seen.
    /// </summary>
    public static Controller GetOrCacheController(Controller current)
    {
        // Cache the last non-null controller used to ensure that we don't ever accidentally swap to no want a controller
        // and end up in a place that has no navigation.
        if (current != null)
        {
            LastController = current;
        }
        else if (LastController != null)
        {
            current = LastController;
        }
        return current;
    }

    public static Controller GetValidActiveController(Rewired.Player player, Controller refController = null)
    {
        Controller activeController = refController;
        if (activeController == null)
        {
            // With no reference controller given, Rewired's active controller or an assigned one
            // is used.
            activeController = RewiredUtility.GetActiveControllerOrAssigned(player);
        }

        // Treat mouse / keyboard combo as mouse & keyboard combined
        if (activeController == ReInput.controllers.Mouse)
        {
            // The mouse is replaced with the keyboard controller, so callers compare one
            // controller for both.
            activeController = ReInput.controllers.Keyboard;
        }

        return activeController;
    }

    public static bool IsUsingController(int playerIndex = 0)
    {
        Rewired.Player player = ReInput.players.GetPlayer(playerIndex);

        Controller activeController = GetValidActiveController(player);
        // The DualSense custom controller counts as a gamepad even though its type is not
        // Joystick.
        return activeController != null && (activeController.type == ControllerType.Joystick || IsDualSenseCustomController(activeController));
    }

    public static bool IsUsingDualSenseCustomController(int playerIndex = 0)
    {
        Rewired.Player player = ReInput.players.GetPlayer(playerIndex);

        Controller activeController = GetValidActiveController(player);
        return IsDualSenseCustomController(activeController);
    }

    public static bool IsDualSenseCustomController(Controller controller)
    {
        // For a null controller the lifted comparison yields false.
        return controller?.hardwareTypeGuid == DualSenseCustomControllerGUID;
    }

    public static Rewired.CustomController GetFirstCustomControllerWithTemplate(Rewired.Player player, Guid guid)
    {
        // Returns the first custom controller whose hardware type matches, or null when none does.
        foreach (Rewired.CustomController controller in player.controllers.CustomControllers)
        {
            if (controller.hardwareTypeGuid == guid)
            {
                return controller;
            }
        }
        return null;
    }

    public static bool IsJoystick(Controller activeController)
    {
        bool isJoy = false;
        if (activeController != null)
        {
            isJoy = activeController.type == ControllerType.Joystick;
        }
        return isJoy;
    }

    public static bool ShouldUseTouchControlsWith(Controller controller)
    {
        // Both touch checks return false, so IgnoreButtonInputOnMobile is false as well.
        return false;
    }

    public static bool ShouldUseTouchControls()
    {
        return false;
    }

    #region debug functions

    /// <summary>
    /// Logs every element of the player's active controller, restricted to the listed element names
    /// when the filter is non-empty.
    /// </summary>
    public void PrintElementStates(int playerIndex = 0, List<string> elementListFilter = null)
    {
        GDbg.DebugLog($"\n[RewiredManager.PrintElementStates] \\/------------------------\\/ Frame {Time.frameCount}");
        Rewired.Player player = ReInput.players.GetPlayer(playerIndex);
        Controller activeController = RewiredUtility.GetActiveControllerOrAssigned(player);
        foreach (ControllerElementIdentifier identifier in activeController.ElementIdentifiers)
        {
            Controller.Element element = activeController.GetElementById(identifier.id);
            if(elementListFilter.IsNullOrEmpty() || elementListFilter.Contains(identifier.name))
                GDbg.DebugLog(GetElementIdentifierInfo(identifier, element));
        }
        GDbg.DebugLog($"\n[RewiredManager.PrintElementStates] /\\------------------------/\\ Frame {Time.frameCount}\n");
    }

    string GetElementIdentifierInfo(ControllerElementIdentifier identifier, Controller.Element element)
    {
        StringBuilder infoBuilder = new StringBuilder();

        infoBuilder.Append($"Name (+/-/type): {identifier.name} ({identifier.positiveName}/{identifier.negativeName}/{identifier.elementType})\n-----\n");

        // An element is described by its axis section, its button section, or neither, depending
        // on its runtime type.
        Controller.Axis axisInfo = element as Controller.Axis;
        if (axisInfo != null)
        {
            infoBuilder.Append($"value (prev/delta):    {axisInfo.value} ({axisInfo.valuePrev}/{axisInfo.valueDelta})\n");
            infoBuilder.Append($"time (active/inactive): {axisInfo.timeActive} / {axisInfo.timeInactive}\n");
            infoBuilder.Append($"lastTime (active/inactive/valueChanged): {axisInfo.lastTimeActive} / {axisInfo.lastTimeInactive} / {axisInfo.lastTimeValueChanged}\n");
        }

        Controller.Button buttonInfo = element as Controller.Button;
        if (buttonInfo != null)
        {
            infoBuilder.Append($"value (prev):    {buttonInfo.value} ({buttonInfo.valuePrev})\n");
            infoBuilder.Append($"pressure (prev): {buttonInfo.pressure} ({buttonInfo.pressurePrev})\n");
            infoBuilder.Append($"time (pressed/unpressed): {buttonInfo.timePressed} / {buttonInfo.timeUnpressed}\n");
            infoBuilder.Append($"lastTime (pressed/unpressed/stateChanged): {buttonInfo.lastTimePressed} / {buttonInfo.lastTimeUnpressed} / {buttonInfo.lastTimeStateChanged}\n");
            infoBuilder.Append($"just (pressed/doublePressed/released/changedState): {buttonInfo.justPressed} / {buttonInfo.justDoublePressed} / {buttonInfo.justReleased} / {buttonInfo.justChangedState}\n");
        }
        return infoBuilder.ToString();
    }

    #endregion
}
