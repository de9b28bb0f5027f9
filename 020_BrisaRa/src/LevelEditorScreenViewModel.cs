/*
 * Drives the level-editor creation screen, where one view model shows either a mode list or a
 * theme list depending on the screen type passed to SetData. OnEnable builds the element lists
 * once from FraggleCommonManager carousel data, localising keys that contain "wle_" and appending
 * extra entries from a scriptable asset. A broadcast select event for a mode reopens this screen
 * as the theme step. Backing out of the theme step reopens it as the mode step, and backing out of
 * the mode step returns to the main menu. A request that does not create a level skips the lists
 * and enters the editor in Load mode when the screen opens. Party creation or joining raises a
 * popup whose OK also returns to the main menu.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using FG.Common.Fraggle;
using BrisaRa;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using Events;
using TMPro;
using System.Collections.Generic;

public class LevelEditorScreenViewModel : ScreenViewModel
{
    #region Private Fields
    /// <summary>
    /// Resolves the round and theme title keys and any carousel keys that contain "wle_".
    /// </summary>
    [DefaultToFirstInstance(typeof(LocalisedStrings))]
    [SerializeField] LocalisedStrings _localisedStrings;

    /// <summary>
    /// SetData sets this when the data asks only to load a level. OnOpened clears it before acting,
    /// so the jump to the level browser happens once per request.
    /// </summary>
    bool _gotoLoadScreen = false;
    /// <summary>
    /// Decides what OnGainFocus redisplays and where ReturnToPreviousScreen goes. SetData assigns
    /// it only for Mode or Theme.
    /// </summary>
    LevelEditorScreenData.ScreenType _screenType;

    /// <summary>
    /// The select and description handlers are registered as lambdas, so these handles are the only
    /// way to deregister them. ReloadGameEvent uses a method group and needs no handle.
    /// </summary>
    private Events.EventSystem.Handle? _selectEventHandle = null;
    private Events.EventSystem.Handle? _updateDescriptionTextEventHandle = null;

    private MainMenuManager _mainMenuManager;

    /// <summary>
    /// Each asset supplies entries appended after the real modes or themes. If it is unassigned,
    /// that list is never built.
    /// </summary>
    [SerializeField] private LevelEditorThemeRoundSelectDummyData _modeSelectDummyData = null;
    [SerializeField] private LevelEditorThemeRoundSelectDummyData _themeSelectDummyData = null;
    [SerializeField] private TextMeshProUGUI _titleText;

    /// <summary>
    /// Holds whichever list the view is bound to. It is swapped by reference to the mode or theme
    /// list, not filled.
    /// </summary>
    private List<LevelEditorCreateElementData> _elementsData = new List<LevelEditorCreateElementData>();
    private List<LevelEditorCreateElementData> _modeElementsData = new List<LevelEditorCreateElementData>();
    private List<LevelEditorCreateElementData> _themeElementsData = new List<LevelEditorCreateElementData>();
    private List<LevelEditorCreateElementData> _complexityElementsData = new List<LevelEditorCreateElementData>();

    private string _topRowText;
    private string _botRowText;

    [SerializeField] private string _roundTitle = "";
    [SerializeField] private string _themeTitle = "";


    /// <summary>
    /// Holds the integer value of the last selected element type. It indexes _selectedOptions,
    /// whose four slots allow only types whose value is 0 to 3.
    /// </summary>
    private int _optionsIndex = 0;
    private string[] _selectedOptions = new string[4];

    /// <summary>
    /// These are localisation keys, handed to the popup as they are.
    /// </summary>
    private readonly string _partyPopupTitleText = "wle_party_mode_invited_to_party";
    private readonly string _partyPopupMessageText = "wle_party_mode_join_party";
    private readonly string _partyPopupQuitText = "wle_quit";
    #endregion

    #region Public Properties
    public List<LevelEditorCreateElementData> ElementsData
    {
        get
        {
            return _elementsData;
        }

        // Raises a change notification on every assignment, even when the same list is assigned
        // again.
        set
        {
            _elementsData = value;
            RaisePropertyChanged(nameof(ElementsData));
        }
    }

    protected override void OnOpened()
    {
        base.OnOpened();

        // This carries out a load-only request that SetData deferred. The launch context is set to
        // the level browser before the editor is entered in Load mode.
        if (_gotoLoadScreen)
        {
            _gotoLoadScreen = false;
            Singleton<LevelEditorOptionsSingleton>.Instance.LaunchContext = LevelEditorOptionsSingleton.LevelEditorLaunchContext.StartingLevelBrowser;
            GoToLevelEditor(LevelEditorOptionsSingleton.StartModeType.Load);
        }
    }

    /// <summary>
    /// UpdateDescriptionTex fills both description rows, and each setter notifies the view.
    /// </summary>
    public string SelectedTopRowText
    {
        get { return _topRowText; }
        set
        {
            _topRowText = value;
            RaisePropertyChanged(nameof(SelectedTopRowText));
        }
    }

    public string SelectedBotRowText
    {
        get { return _botRowText; }
        set
        {
            _botRowText = value;
            RaisePropertyChanged(nameof(SelectedBotRowText));
        }
    }
    #endregion

    #region Message Handlers
    /// <summary>
    /// The main menu manager is fetched before OnEnable registers the broadcasters, because
    /// ReturnToMainMenu uses it when a ReloadGameEvent arrives.
    /// </summary>
    protected override void Awake()
    {
        _mainMenuManager = FG.Common.ServiceLocator.Service<MainMenuManager>.Get();
        base.Awake();
    }

    /// <summary>
    /// Called from OnEnable and undone by UnregisterListeners in OnDisable, so each enable/disable
    /// cycle registers and deregisters once.
    /// </summary>
    void RegisterBroadcasters()
    {
        _selectEventHandle = Broadcaster.Instance.Register<LevelEditorSelectEvent>(evt => SelectedEvent(evt));
        _updateDescriptionTextEventHandle = Broadcaster.Instance.Register<LevelEditorMenuUpdateDescriptionTextEvent>(evt => UpdateDescriptionTex(evt));
        Broadcaster.Instance.Register<ReloadGameEvent>(OnReloadGame);
    }

    void UnregisterListeners()
    {
        Broadcaster.Instance.Deregister(_selectEventHandle);
        Broadcaster.Instance.Deregister(_updateDescriptionTextEventHandle);
        Broadcaster.Instance.Deregister<ReloadGameEvent>(OnReloadGame);
    }

    /// <summary>
    /// Subscriptions and broadcast registrations here are mirrored in OnDisable. CreateDummyData
    /// only builds lists that are still empty.
    /// </summary>
    void OnEnable()
    {
        RegisterBroadcasters();
        CreateDummyData();

        PartyStateManager.Instance.OnPartyCreated += HandlePartyCreated;
        PartyStateManager.Instance.OnPartyJoined += HandlePartyJoined;
    }

    /// <summary>
    /// Broadcast listeners are removed here and registered again by OnEnable.
    /// </summary>
    void OnDisable()
    {
        UnregisterListeners();

        // The party events subscribed in OnEnable are removed only while the party manager
        // instance still exists.
        if (PartyStateManager.Instance != null)
        {
            PartyStateManager.Instance.OnPartyCreated -= HandlePartyCreated;
            PartyStateManager.Instance.OnPartyJoined -= HandlePartyJoined;
        }
    }

    public override void SetData(object data)
    {
        base.SetData(data);

        if (!(data is LevelEditorScreenData))
        {
            GDbg.DebugLogWarning("Data was not LevelEditorScreenData");
        }

        LevelEditorScreenData screenData = (LevelEditorScreenData)data;
        // A load-only request sets the flag and returns before the screen type is read, so no list
        // is shown and no properties are raised.
        if (!screenData.createLevel) //just load level
        {
            _gotoLoadScreen = true;
            return;
        }

        // Mode and Theme choose the list to show. Any other screen type goes back at once through
        // ReturnToPreviousScreen.
        switch (screenData.screenType)
        {
            case LevelEditorScreenData.ScreenType.Mode:
                _screenType = LevelEditorScreenData.ScreenType.Mode;
                ShowModeOptions();
                break;
            case LevelEditorScreenData.ScreenType.Theme:
                _screenType = LevelEditorScreenData.ScreenType.Theme;
                ShowThemeOptions();
                break;

            default:
                ReturnToPreviousScreen();
                break;
        }

        // Refreshes every binding after the list, title and step have changed.
        RaiseAllPropertiesChanged();
    }

    /// <summary>
    /// Goes directly to the level editorm skipping showing any menu screens, skips the mode and theme select screens while using the previously selected menu mode/theme
    /// </summary>
    public static void GoToLevelEditor(LevelEditorOptionsSingleton.StartModeType startMode, string selection = null, LevelEditorElementType elementType = LevelEditorElementType.Unknown)
    {
        // The method is static and needs no instance. It raises the prompt change, stores
        // StartMode on the options singleton, and then raises the enter event with the optional
        // selection and element type.
        Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
        Singleton<LevelEditorOptionsSingleton>.Instance.StartMode = startMode;
        Broadcaster.Instance.RaiseEvent(new LevelEditorEnterEvent(selection, elementType));

        Singleton<UIManager>.Instance.HideScreen<LevelEditorScreenViewModel>();

        // The main menu builder is removed only when the MainMenuManager service returns an
        // instance.
        MainMenuManager mainMenuManager = FG.Common.ServiceLocator.Service<MainMenuManager>.Get();
        if (mainMenuManager != null)
        {
            mainMenuManager.RemoveMainMenuBuilder();
        }
    }

    #region Screen Events: Selection and Return's
    /// <summary>
    /// The chosen option is stored in the slot for its element type, for example
    /// _selectedOptions[(int)Mode] for a mode pick. Only a Mode selection advances, by calling
    /// ShowThemeOptions, which on the mode step reopens this screen as Theme. All other types are
    /// stored only.
    /// </summary>
    public void SelectedEvent(LevelEditorSelectEvent evt)
    {
        if (evt != null)
        {
            _optionsIndex = (int)evt.ElementType;
            _selectedOptions[_optionsIndex] = evt.SelectedOption;
        }

        switch (evt.ElementType)
        {
            case LevelEditorElementType.Mode:
                ShowThemeOptions();
                break;
            default:
                break;
        }
        
    }

    /// <summary>
    /// Null events are ignored. Assigning through the properties notifies the view of both rows.
    /// </summary>
    public void UpdateDescriptionTex(LevelEditorMenuUpdateDescriptionTextEvent evt)
    {
        if(evt != null)
        {
            SelectedTopRowText = evt.DescriptionTopRowText;
            SelectedBotRowText = evt.DescriptionBotRowText;
        }
    }

    /// <summary>
    /// Ignored presses do nothing at all. An accepted press shows the mode list through
    /// ExecuteActionAfterToggleTween rather than directly.
    /// </summary>
    public void ShowModeSelectScreen(BaseEventData eventData)
    {
        if (!OnNavigationButtonPressed(eventData))
        {
            return;
        }
        ExecuteActionAfterToggleTween.DoAction(ShowModeOptions, eventData);
    }

    /// <summary>
    /// Rejects pointer presses from any button but the left one, and any press while a switchable
    /// view is animating. Non-pointer events pass the first check. Only an accepted press sets the
    /// menu music parameter to 2 and plays the enter sound.
    /// </summary>
    bool OnNavigationButtonPressed(BaseEventData eventData)
    {
        if (eventData is PointerEventData pointerEventData && !pointerEventData.IsLeftMouseButton())
        {
            return false;
        }
        if (MainMenuManager.IsSwitchableViewBeingAnimated)
        {
            return false;
        }
        AudioManager.SetGlobalParam(AudioManager.EventMasterData.MainMenuMusicParam, 2f);
        AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserEnter, Vector3.zero);
        return true;
    }

    private void ShowModeOptions()
    {
        // Back and TouchBack lead to ReturnToPreviousScreen, which on this step leaves for the
        // main menu. Select and Confirm are listed with no action. The title comes from the
        // _roundTitle key.
        ElementsData = _modeElementsData;
        Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new()
        {
            { NavPrompt.Select, null },
            { NavPrompt.Confirm, null },
            { NavPrompt.Back, ReturnToPreviousScreen },
            { NavPrompt.TouchBack, ReturnToPreviousScreen },
        }));
        _optionsIndex = 0;
        _titleText.text = _localisedStrings.GetString(_roundTitle);
    }

    private void ShowThemeOptions()
    {
        // Only the theme-step instance shows the theme list in place. On the mode step, the screen
        // is hidden at once and shown again with Theme data, so the new data picks this branch.
        if (_screenType == LevelEditorScreenData.ScreenType.Theme)
        {
            ElementsData = _themeElementsData;
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new()
            {
                { NavPrompt.Back, ReturnToPreviousScreen },
                { NavPrompt.TouchBack, ReturnToPreviousScreen },
                { NavPrompt.Confirm, null },
                { NavPrompt.Select, null },
            }));
            _titleText.text = _localisedStrings.GetString(_themeTitle);
        }
        else
        {
            UIManager.Instance.HideScreenImmediate<LevelEditorScreenViewModel>(this);
            UIManager.Instance.ShowScreen<LevelEditorScreenViewModel>(new ScreenMetaData
            {
                Transition = ScreenTransitionType.FadeInAndOut,
                Data = new LevelEditorScreenData
                {
                    createLevel = true,
                    screenType = LevelEditorScreenData.ScreenType.Theme
                }
            });
        }
    }

    public void ReturnToPreviousScreen()
    {
        // Stops a back press from acting on a screen that is already being removed.
        if(IsBeingRemoved)
        {
            return;
        }

        AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericCancel, Vector3.zero);

        // Theme goes back to the mode step by reopening this screen with Mode data, and Mode
        // leaves for the main menu. Any other type only plays the cancel sound.
        switch (_screenType)
        {
            case LevelEditorScreenData.ScreenType.Mode:
                ReturnToMainMenu();
                break;
            case LevelEditorScreenData.ScreenType.Theme:
                UIManager.Instance.HideScreenImmediate<LevelEditorScreenViewModel>(this);
                UIManager.Instance.ShowScreen<LevelEditorScreenViewModel>(new ScreenMetaData
                {
                    Transition = ScreenTransitionType.FadeInAndOut,
                    Data = new LevelEditorScreenData
                    {
                        createLevel = true,
                        screenType = LevelEditorScreenData.ScreenType.Mode
                    }
                });
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shared by back on the mode step, the party popup's OK and ReloadGameEvent. It hides this
    /// screen, sets the music parameter back to 1 after navigation set it to 2, and wires only
    /// TouchBack, to the manager fetched in Awake.
    /// </summary>
    void ReturnToMainMenu()
    {
        HideScreen();
        AudioManager.SetGlobalParam(AudioManager.EventMasterData.MainMenuMusicParam, 1f);
        Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new()
        {
            { NavPrompt.Confirm, null },
            { NavPrompt.Select, null },
            { NavPrompt.TouchBack, _mainMenuManager.SwitchToMainMenuScreen },
        }));

        // The level editor menu on the main menu builder is sent back only if that menu exists.
        LevelEditorMenuViewModel levelEditorMenu = Singleton<UIManager>.Instance.GetScreen<MainMenuBuilder>().LevelEditorScreen;
        if (levelEditorMenu)
        {
            levelEditorMenu.BackToLevelEditorMenu(true);
        }
    }
    #endregion

    #region Utility

    private void CreateDummyData()
    {
        FraggleCommonManager.CarouselItemData[] presenceData;

        // Lists are built only while they are empty, so later enables keep the first build. A list
        // left empty by a missing asset is retried on the next enable.
        if (_modeElementsData.Count <= 0)
        {
            if (_modeSelectDummyData != null)
            {
                presenceData = FraggleCommonManager.Instance.GameModes;
                _modeElementsData = LevelEditorCreateElementDatas(presenceData, _modeSelectDummyData, LevelEditorElementType.Mode);
            }
        }

        if (_themeElementsData.Count <= 0)
        {
            if (_themeSelectDummyData != null)
            {
                presenceData = FraggleCommonManager.Instance.Themes;
                _themeElementsData = LevelEditorCreateElementDatas(presenceData, _themeSelectDummyData, LevelEditorElementType.Theme);
            }
        }
    }

    /// <summary>
    /// Sets Title and Description on each carousel item. A key that contains "wle_" is looked up in
    /// the localised strings; any other key is used as the text itself, so a titleKey of "Race"
    /// shows "Race". The result keeps the order of presenceData, followed by every entry of
    /// comingSoondata.
    /// </summary>
    private List<LevelEditorCreateElementData> LevelEditorCreateElementDatas(FraggleCommonManager.CarouselItemData[] presenceData, LevelEditorThemeRoundSelectDummyData comingSoondata, LevelEditorElementType type)
    {
        List<LevelEditorCreateElementData> data = new List<LevelEditorCreateElementData>();
        foreach (FraggleCommonManager.CarouselItemData itemData in presenceData)
        {
             //Localise Title
             if (itemData.titleKey.Contains("wle_"))
             {
                 itemData.Title = _localisedStrings.GetString(itemData.titleKey);
             }
             else
             {
                 itemData.Title = itemData.titleKey;
             }
             //Localise Description
             if (itemData.descriptionKey.Contains("wle_"))
             {
                 itemData.Description = _localisedStrings.GetString(itemData.descriptionKey);
             }
             else
             {
                 itemData.Description = itemData.descriptionKey;
             }

            data.Add(new LevelEditorCreateElementData(itemData, type));
        }
        //Add coming soon
        data.AddRange(comingSoondata.DummyData);
        return data;
    }
    #endregion

    #region Dialog Option Menu
    private void HandlePartyCreated(FG.Common.PartyService.CreatePartySource source)
    {
        // A party created from the DirectParty source shows no popup; every other source does.
        if (source == FG.Common.PartyService.CreatePartySource.DirectParty)
            return;

        ShowPartyPopup();
    }

    private void HandlePartyJoined()
    {
        // A join raises the popup only when the party holds other members besides this player.
        if (PartyStateManager.Instance != null && PartyStateManager.Instance.IsInPartyWithOthers())
        {
            ShowPartyPopup();
        }
    }


    private void ShowPartyPopup()
    {
        ShowPartyPopup(_partyPopupQuitText, ReturnToMainMenu);
    }

    /// <summary>
    /// OK runs okAction, which the parameterless overload sets to ReturnToMainMenu. Cancel hides
    /// the party menu and leaves the party with reason UserLeft, without leaving this screen.
    /// </summary>
    private void ShowPartyPopup(string okButtonText, System.Action okAction)
    {
        Singleton<PopupManager>.Instance.Show(PopupInteractionType.Query, new ModalMessageImageData
        {
            Priority = PopupMessagePriority.ReturnToMainMenu,
            ImageType = ModalMessageImagePopupViewModel.ImageType.LevelEditorFallGuy,
            Title = _partyPopupTitleText,
            Message = _partyPopupMessageText,
            ModalType = UIModalMessage.ModalType.MT_OK_CANCEL,
            OkButtonType = UIModalMessage.OKButtonType.Default,
            OkTextOverrideId = okButtonText,
            OnCloseButtonPressed = (wasOk) =>
            {
                if (wasOk)
                {
                    okAction();
                }
                else
                {
                    PartyStateManager.Instance.HidePartyMenu();
                    PartyStateManager.Instance.LeaveParty(FG.Common.PartyService.LeaveReason.UserLeft);
                }
            }
        });
    }

    public override void OnGainFocus()
    {
        base.OnGainFocus();

        // Each regain of focus rebinds the list, re-raises the prompts and resets the title for
        // the current step. An unset step type falls back to ReturnToPreviousScreen.
        switch (_screenType)
        {
            case LevelEditorScreenData.ScreenType.Mode:
                ShowModeOptions();
                break;
            case LevelEditorScreenData.ScreenType.Theme:
                ShowThemeOptions();
                break;

            default:
                ReturnToPreviousScreen();
                break;
        }
    }
    #endregion

    private void OnReloadGame(ReloadGameEvent obj)
    {
        // A game reload sends this screen back to the main menu whichever step it is on.
        ReturnToMainMenu();
    }
    #endregion
}
