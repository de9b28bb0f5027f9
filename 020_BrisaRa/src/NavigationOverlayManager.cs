/*
 * Shows the navigation prompts for the current screen and lives as one registered service that
 * survives scene loads. Screens broadcast a NavPromptChanged map from prompt keys to actions. Each
 * key is looked up in the dictionary built from _navigationOverlayData at Init, filtered by the
 * controller-only flag and by per-type caps, and placed into buttons that were created ahead of
 * time. The visibility flags are raised as property changes for bound views. The last map is
 * applied again when the active device changes category, and Update drives the focus handling of
 * the visible buttons.
 */
using UnityEngine;
using Rewired;
using System;
using System.Collections.Generic;
using UnityEngine.Assertions;
using MIVAREX.Utility;
using BrisaRa.UI.Core;
using Rennelor.Tools.MVVM;
using Events;
using FG.Common;

/// <summary>
/// Carries the prompts that a screen wants shown. A null map hides every prompt.
/// </summary>
public class NavPromptChanged : IEvent
{
    public Dictionary<NavPrompt, Action> NavPrompts;

    public NavPromptChanged() {}

    public NavPromptChanged(Dictionary<NavPrompt, Action> navPrompts)
    {
        NavPrompts = navPrompts;
    }
}

public class NavigationOverlayManager : ViewModel
{
    /// <summary>
    /// Raised once after the prompt dictionary is built, and holds the manager's own dictionary
    /// instance.
    /// </summary>
    public struct OnSendCurrentNavigationOverlayPromptsEvent : IEvent
    {
        public Dictionary<NavPrompt, NavigationPromptData> CurrentNavigationPrompts;

        public OnSendCurrentNavigationOverlayPromptsEvent(Dictionary<NavPrompt, NavigationPromptData> currentNavigationPrompts)
        {
            this.CurrentNavigationPrompts = currentNavigationPrompts;
        }
    }

    #region Member Variables

    [SerializeField]
    IsUsingControllerViewModel _isUsingControllerViewModel;

    [SerializeField]
    NavigationPromptButton _touchNavPrompt;

    [SerializeField]
    NavigationPromptButton _supportReturnsNavPrompt;

    [SerializeField]
    GameObject _playEmotePrompt;

    [SerializeField]
    NavigationOverlayData _navigationOverlayData;

    [SerializeField]
    NavigationPromptButton _navPromptPrefab;
    
    [SerializeField]
    Transform _navPromptsParent;

    [SerializeField]
    PlayEmoteHelperButton _playEmoteHelper;

    private List<NavigationPromptButton> _navPrompts;
    /// <summary>
    /// The BottomRight cap of 8 also sets how many pooled buttons Init creates.
    /// </summary>
    private static readonly Dictionary<NavPromptType, int> _maxNavPromptCounts = new Dictionary<NavPromptType, int>
    {
        { NavPromptType.BottomRight, 8 },
        { NavPromptType.Emote, 1 },
        { NavPromptType.TopLeft, 1 }
    };

    public bool ShowBottomRightPrompts { get; private set; }
    public bool ShowEmotePrompts { get; private set; }
    public bool ShowTopLeftPrompts { get; private set; }
    /// <summary>
    /// The last map received, kept so that it can be applied again after a controller change.
    /// </summary>
    private NavPromptChanged _currentScreenNavPrompts;

    private EventSystem.Handle? _activeControllerChangedEventHandler;
    private EventSystem.Handle? _navPromptChangedEventHandler;

    private Dictionary<NavPrompt, NavigationPromptData> _navPromptsDictionary;

    private Controller _prevController;

    private bool _hasSupportReturnsNavPrompt;

    private const int EscButtonIndex = 15;
    private bool _escButtonPressed = false;
    private Action _nativeBackAction;
    #endregion

    #region Rewired Variables

    CustomController _customController;

    Player _rewiredPlayer;

    #endregion

    /// <summary>
    /// A second instance destroys itself, so only the first one registers. The buttons and the
    /// dictionary are built before the event handlers are registered, and Update depends on the
    /// button list existing.
    /// </summary>
    public void Init()
    {
        if (ServiceLocator.Service<NavigationOverlayManager>.Exists)
        {
            Destroy(this.gameObject);
            return;
        }

        ServiceLocator.Service<NavigationOverlayManager>.Register(this);

        int navPromptCount = _maxNavPromptCounts[NavPromptType.BottomRight];
        _navPrompts = new List<NavigationPromptButton>(navPromptCount);
        for (int i = 0; i < navPromptCount; i++)
        {
            _navPrompts.Add(Instantiate(_navPromptPrefab, _navPromptsParent));
        }

        PopulateNavPromptsDictionary();

        ShowBottomRightPrompts = false;
        ShowEmotePrompts = false;
        ShowTopLeftPrompts = false;

        this.RaisePropertyChanged(nameof(ShowBottomRightPrompts));
        this.RaisePropertyChanged(nameof(ShowEmotePrompts));
        this.RaisePropertyChanged(nameof(ShowTopLeftPrompts));

        this._rewiredPlayer = ReInput.players.GetPlayer(0);

        this._hasSupportReturnsNavPrompt = _supportReturnsNavPrompt != null;

        this._navPromptChangedEventHandler = Broadcaster.Instance.Register<NavPromptChanged>(this.UpdateNavPrompts);
        _activeControllerChangedEventHandler = Broadcaster.Instance.Register<ActiveControllerChangedEvent>(OnActiveControllerChanged);

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Null entries are skipped. A duplicate NavPrompt key makes Dictionary.Add throw, and that
    /// error is rethrown with the index and the asset name.
    /// </summary>
    private void PopulateNavPromptsDictionary()
    {
        int navPromptsCount = _navigationOverlayData.NavPromptsData.Length;
        this._navPromptsDictionary = new Dictionary<NavPrompt, NavigationPromptData>(navPromptsCount);

        for (int i = 0; i < navPromptsCount; i++)
        {
            NavigationPromptData data = _navigationOverlayData.NavPromptsData[i];
            if (data == null)
            {
                continue;
            }

            try
            {
                this._navPromptsDictionary.Add(data.NavPrompt, data);
            }
            catch (Exception ex)
            {
                throw new Exception($"[{nameof(NavigationOverlayManager)}] Issue initializing nav prompts dictionary. Index: {i} NavPromptData: {data.name} - Exception: {ex}");
            }
        }

        Broadcaster.Instance.RaiseEvent(new OnSendCurrentNavigationOverlayPromptsEvent(this._navPromptsDictionary));
    }

    protected override void OnDestroy()
    {
        if (_activeControllerChangedEventHandler.HasValue)
        {
            Broadcaster.Instance.Deregister(_activeControllerChangedEventHandler);
            _activeControllerChangedEventHandler = null;
        }

        if (_navPromptChangedEventHandler.HasValue)
        {
            Broadcaster.Instance.Deregister(_navPromptChangedEventHandler);
            _navPromptChangedEventHandler = null;
        }

        ServiceLocator.Service<NavigationOverlayManager>.Unregister(this);

        base.OnDestroy();
    }

    /// <summary>
    /// Resets the button and enables the platform disabler before Init applies the new data, so
    /// nothing left over from an earlier prompt remains.
    /// </summary>
    private void UpdateNavPrompt(NavigationPromptButton navPrompt, NavigationPromptData navPromptData,
        Action action)
    {
        navPrompt.ResetData();
        navPrompt.gameObject.SetActive(true);
        navPrompt.Init(navPromptData, action);
    }

    #region Broadcaster Functions

    /// <summary>
    /// Every prompt is hidden first, and focus is released on the ones that were showing. The map
    /// is then applied from a clean state. Example: ten BottomRight keys fill all eight buttons,
    /// and the last two are logged and skipped.
    /// </summary>
    private void UpdateNavPrompts(NavPromptChanged navPromptChangedEvent)
    {
        this._currentScreenNavPrompts = navPromptChangedEvent;

        Dictionary<NavPrompt, Action> navPrompts = navPromptChangedEvent.NavPrompts;

        ShowBottomRightPrompts = false;
        ShowEmotePrompts = false;
        ShowTopLeftPrompts = false;

        if (this._hasSupportReturnsNavPrompt)
        {
            this._supportReturnsNavPrompt.gameObject.SetActive(false);
        }

        for (int i = 0; i < this._navPrompts.Count; i++)
        {
            NavigationPromptButton navPrompt = this._navPrompts[i];
            if (navPrompt.gameObject.activeSelf)
            {
                navPrompt.Button.OnLoseFocus();
            }

            navPrompt.gameObject.SetActive(false);
        }

        if (navPrompts != null)
        {
            Dictionary<NavPromptType, int> navPromptTypeCount = new Dictionary<NavPromptType, int>
            {
                {NavPromptType.BottomRight, 0},
                {NavPromptType.Emote, 0},
                {NavPromptType.TopLeft, 0}
            };

            foreach (KeyValuePair<NavPrompt, Action> value in navPrompts)
            {
                if (!this._navPromptsDictionary.ContainsKey(value.Key))
                {
                    GDbg.DebugLogWarning($"[NavigationOverlayManager] Key '{value.Key}' not found");
                    continue;
                }

                NavigationPromptData data = _navPromptsDictionary[value.Key];

                // Prompts flagged as controller-only are left out while no controller is in use.
                if (data.OnlyShowIfUsingController && !_isUsingControllerViewModel.IsUsingController)
                {
                    continue;
                }

                if (data.NavPromptType != NavPromptType.None &&
                    navPromptTypeCount[data.NavPromptType] == _maxNavPromptCounts[data.NavPromptType])
                {
                    GDbg.DebugLogWarning($"[NavigationOverlayManager] Attempting to show too many nav prompts");
                    continue;
                }

                switch (data.NavPromptType)
                {
                    case NavPromptType.BottomRight:
                        ShowBottomRightPrompts = true;
                        // SupportReturns uses its own button when one is assigned, but it still
                        // counts toward the BottomRight cap.
                        if (value.Key == NavPrompt.SupportReturns && this._hasSupportReturnsNavPrompt)
                        {
                            this.UpdateNavPrompt(this._supportReturnsNavPrompt, data, value.Value);
                            ShowBottomRightPrompts = true;
                        }
                        else
                        {
                            this.UpdateNavPrompt(this._navPrompts[navPromptTypeCount[NavPromptType.BottomRight]], data, value.Value);
                        }
                        navPromptTypeCount[NavPromptType.BottomRight]++;
                        break;
                    case NavPromptType.Emote:
                        ShowEmotePrompts = true;
                        this._playEmoteHelper.Refresh();
                        navPromptTypeCount[NavPromptType.Emote]++;
                        break;
                    // TopLeft and None entries are neither shown nor counted here.
                    case NavPromptType.TopLeft:
                        break;
                    case NavPromptType.None:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        this.RaisePropertyChanged(nameof(ShowBottomRightPrompts));
        this.RaisePropertyChanged(nameof(ShowEmotePrompts));
        this.RaisePropertyChanged(nameof(ShowTopLeftPrompts));
    }

    /// <summary>
    /// A switch between keyboard and mouse only records the new device. Any other switch, or the
    /// first event received, applies the stored prompts again so the controller-only prompts
    /// update.
    /// </summary>
    private void OnActiveControllerChanged(ActiveControllerChangedEvent evt)
    {
        if (this._prevController != null && IsKeyboardOrMouse(this._prevController) &&
            IsKeyboardOrMouse(evt.ActiveController))
        {
            this._prevController = evt.ActiveController;
            return;
        }

        this._prevController = evt.ActiveController;

        if (this._currentScreenNavPrompts != null)
            UpdateNavPrompts(this._currentScreenNavPrompts);
    }

    private bool IsKeyboardOrMouse(Controller controller)
    {
        return controller.type == ControllerType.Keyboard || controller.type == ControllerType.Mouse;
    }

    #endregion

    #region Input Functions

    /// <summary>
    /// Focus updates go only to the buttons that are showing.
    /// </summary>
    private void Update()
    {
        if (_hasSupportReturnsNavPrompt && this._supportReturnsNavPrompt.gameObject.activeSelf)
        {
            this._supportReturnsNavPrompt.Button.InFocusUpdate();
        }

        for (int i = 0; i < this._navPrompts.Count; i++)
        {
            if (this._navPrompts[i].gameObject.activeSelf)
            {
                this._navPrompts[i].Button.InFocusUpdate();
            }
        }
    }

    #endregion
}
