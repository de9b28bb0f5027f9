// The main menu scene's objects, as the engine would load them when the main menu state loads the scene: the scene's
// UI config loader (the screens the menu shows: the menu builder, top bar, boot splash, title, terms, scrim, loading
// screens, the party panels and the loading spinner, and those its jobs open: the message popups, the matchmaking and
// private lobby screens, the store's purchase confirmation, currency and update popups, the reward popups, the level
// editor's new-level screen) and the main menu manager with its serialized fields. The art is not shipped, so each
// object a scene or prefab holds is a blank object carrying the component its field names, and a screen prefab is a
// blank object with its view model. As saved content has them, a field marked DefaultToFirstInstance (and each player
// profile field) holds the first instance of its type, and a prefab's reference to the view holding it is that view.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrisaRa;
using BrisaRa.Customiser;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using FG.Common;
using FG.Common.UI;
using UnityEngine;

namespace Start
{
    public static class MainMenuScene
    {
        /// <summary>How deep a blank prefab's own serialized objects are given blank objects in turn.</summary>
        private const int Depth = 6;

        public static void Create()
        {
            // The builder's lobby/show selector part holds a focus slot for each of its three screens, and its focus handler
            // follows the part's own switchable view: the screen switched to (the lobby, at play) gains focus.
            var builder = (MainMenuBuilder)Screen<MainMenuBuilder>();
            object lobbyShowSelector = BootScene.Get(builder, "_mainMenuUIParent");
            object focusHandler = BootScene.Get(lobbyShowSelector, "_focusHandler");
            BootScene.Set(focusHandler, "_focusableViewModels", new FG.Common.UI.FocusableViewModel[3]);
            BootScene.Set(focusHandler, "_switchableView", BootScene.Get(lobbyShowSelector, "_switchableView"));
            // So does the builder's own: the screen the player switches to (the level editor, say) gains focus.
            BootScene.Set(BootScene.Get(builder, "_focusHandler"), "_switchableView", builder.SwitchableView);
            // The other screens' parents are hidden until the player switches to them.
            foreach (string parent in new[] { "_liveEventsUIParent", "_customiseUIParent", "_levelEditorUIParent", "_seasonScreenParent", "_storeScreenParent", "_settingsUIParent" })
                ((Transform)BootScene.Get(builder, parent)).gameObject.SetActive(false);
            // The store's parent lies in the shop's, which the shop tab shows (the store wakes then, after the sign-in), and
            // has the raycaster the store turns on and off.
            var symStore = (Transform)BootScene.Get(builder, "_symStoreScreenParent");
            symStore.SetParent((Transform)BootScene.Get(builder, "_storeScreenParent"), false);
            symStore.gameObject.AddComponent<UnityEngine.UI.GraphicRaycaster>();
            // The boot splash shows its logo slide (blank art).
            ScreenViewModel bootSplash = Screen<BootSplashScreenViewModel>();
            var slide = new GameObject("Slide", typeof(RectTransform));
            slide.transform.SetParent(bootSplash.transform, false);
            slide.SetActive(false);
            BootScene.Set(bootSplash, "_slides", new[] { slide });
            // The terms screen's accept button, selected when it starts, accepts the terms when submitted.
            ScreenViewModel terms = Screen<TermsOfServicePopupViewModel>();
            SelectAtStart(Button(terms.transform, terms, nameof(TermsOfServicePopupViewModel.AcceptTOS)));
            ScreenViewModel topBar = Screen<TopBarViewModel>();
            var config = ScriptableObject.CreateInstance<UIConfig>();
            BootScene.Set(config, "_screens", new List<ScreenViewModel>
            {
                builder, topBar, bootSplash, Screen<TitleScreenViewModel>(),
                terms, Screen<ScrimViewModel>(), Screen<LoadingScreenViewModel>(), Screen<PartyMenuViewModel>(), Screen<PartyMenuCollapsedViewModel>(), Screen<LoadingSpinnerScreenViewModel>(),
                Screen<ModalMessagePopupViewModel>(), Screen<ModalMessageWithOptionSelectionPopupViewModel>(), Screen<ModalMessageWithInputFieldViewModel>(), Screen<MatchmakingScreenViewModel>(),
                Screen<BrisaRa.UI.PrivateLobby.PrivateLobbyScreenViewModel>(), Screen<BrisaRa.UI.PrivateLobby.PrivateLobbyPlayerListViewModel>(),
                Screen<BrisaRa.UI.PrivateLobby.PrivateLobbyShowListViewModel>(), Screen<BrisaRa.UI.PrivateLobby.PrivateLobbyPlayerActionViewModel>(),
                Screen<BrisaRa.Store.SymphonyStoreDefaultConfirmationScreen>(), Screen<BrisaRa.Store.SymphonyStoreCostumeSetConfirmationScreen>(),
                Screen<BrisaRa.Store.PurchaseConfirmationScreenViewModel>(), Screen<BrisaRa.Store.SymphonyStoreCurrencyScreenViewModel>(), Screen<BrisaRa.Store.SymphonyStoreGenericPopup>(),
                Screen<SymphonyRewardsPopupViewModel>(), Screen<BrisaRa.LiveEvents.LiveEventsUnclaimedRewardsViewModel>(), Screen<Prefab_UI_RewardDirect>(),
                Screen<LevelEditorScreenViewModel>(), Screen<LevelEditor_LevelBrowserScreenViewModel>(),
                Screen<BrisaRa.Challenges.ChallengesScreenViewModel>(),
            });
            var loader = new GameObject("UIConfigLoader");
            loader.SetActive(false);
            BootScene.Set(loader.AddComponent<UIConfigLoader>(), "_sharedConfig", config);
            loader.SetActive(true);

            var manager = new GameObject("MainMenuManager");
            manager.SetActive(false);
            var mainMenu = manager.AddComponent<MainMenuManager>();
            BootScene.Set(mainMenu, "_playerProfile", GlobalGameStateClient.Instance.PlayerProfile);
            Fill(mainMenu, manager.transform, Depth);
            Wire(mainMenu, Depth);
            // The top bar's tabs, one per view of the menu, which its pad navigation steps through.
            BootScene.Set(topBar, "_menuTabs", mainMenu.ViewOrder.Select(view => Child(topBar, view + "Tab")).ToArray());
            manager.SetActive(true);
        }

        /// <summary>A screen prefab: a blank object carrying the view model, with blank objects for what it holds.</summary>
        internal static ScreenViewModel Screen<T>() where T : ScreenViewModel
        {
            GameObject prefab = BootScene.Prefab(typeof(T).Name, typeof(RectTransform));
            var screen = (ScreenViewModel)prefab.AddComponent(typeof(T));
            Fill(screen, prefab.transform, Depth);
            Wire(screen, Depth);
            return screen;
        }

        /// <summary>Gives each serialized field the engine would fill and that is still empty a blank value: a blank
        /// child object (with the component the field names), an empty asset, an empty list or a new data object.
        /// The objects an asset holds are prefabs of their own.</summary>
        internal static void Fill(object target, Transform parent, int depth)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsNotSerialized || f.IsInitOnly || f.GetValue(target) != null) continue;
                    if (f.IsDefined(typeof(HideInInspector), false)) continue; // not set in the editor: the code sets it
                    // As the editor saves the content: the first instance of the type the attribute names.
                    // The game's one player profile asset, which each prefab's profile field names.
                    Type first = f.GetCustomAttribute<DefaultToFirstInstanceAttribute>() is { } a ? a.Type ?? f.FieldType : f.FieldType == typeof(PlayerProfile) ? f.FieldType : null;
                    object value = first == null ? null : UnityEngine.Object.FindObjectsOfTypeAll(first).FirstOrDefault(f.FieldType.IsInstanceOfType);
                    value ??= Blank(f.FieldType, f.Name, parent, depth);
                    if (value != null) f.SetValue(target, value);
                }
            }
        }

        private static object Blank(Type type, string name, Transform parent, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if ((type.IsAbstract && !typeof(Component).IsAssignableFrom(type)) || type.IsInterface || typeof(Delegate).IsAssignableFrom(type)) return null;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (depth < 0) return null;
                var asset = ScriptableObject.CreateInstance(type);
                Fill(asset, null, depth - 1);
                return asset;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // A prefab's reference to the view that holds it.
                if (parent != null && type.Assembly == typeof(MainMenuManager).Assembly && parent.gameObject.GetComponentInParent(type, true) is Component owner) return owner;
                if (depth < 0) return null;
                // A text field the prefab fills with its text component.
                if (type.IsAbstract) type = type.Assembly == typeof(MainMenuManager).Assembly ? null : Concrete(type);
                if (type == null) return null;
                GameObject go = parent == null ? BootScene.Prefab(name, typeof(RectTransform)) : new GameObject(name, typeof(RectTransform));
                if (parent != null) go.transform.SetParent(parent, false);
                if (type == typeof(GameObject)) return go;
                Component component = go.GetComponent(type) ?? go.AddComponent(type);
                // The text component a label requires, and no data binding (the prefab names the property it binds).
                foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
                    if (required.m_Type0 is { IsAbstract: true } text && go.GetComponent(text) == null) go.AddComponent(Concrete(text));
                foreach (Rennelor.Tools.MVVM.Binding binding in go.GetComponents<Rennelor.Tools.MVVM.Binding>()) binding.enabled = false;
                if (type.Assembly == typeof(MainMenuManager).Assembly) Fill(component, go.transform, depth - 1);
                Wire(component, depth - 1);
                return component;
            }
            if (typeof(UnityEngine.AddressableAssets.AssetReference).IsAssignableFrom(type)) return Activator.CreateInstance(type, ""); // an unset reference
            if (typeof(UnityEngine.Object).IsAssignableFrom(type) || typeof(IEnumerable).IsAssignableFrom(type)) return null;
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null && depth >= 0)
            {
                object data = Activator.CreateInstance(type);
                Fill(data, parent, depth - 1);
                return data;
            }
            return null;
        }

        /// <summary>What a prefab holds beyond a blank object per field: the customiser's menus with their sections as
        /// tabs (the first shown), its views' focus and button list, a section grid's cells, the navigation overlay's back prompt, a tab bar's tab, an event trigger's entry, a toggle's checkmark and faded graphics, a
        /// lobby figure's character and the main menu's (which the lobby screen hands its player figure), the emote
        /// preview on the main menu's character, the main menu's play and show selector buttons (a click plays or opens the show selector), the season screens (main,
        /// rewards, tier skip, coming soon) under their manager and it beside the crown ranks, the settings' button list and option pages,
        /// the party panel's member slots, the party's figures on the main menu with their name tags and customisation handlers and in the lobby, the level editor screen's buttons and its new-level screen's options, the show selector's tabs, its back, the
        /// shows tab's rows of show tiles and the private lobbies tab's join button, the main menu's current show, a carousel's items root and a loop layout group's scroll view where they lie
        /// deeper than the blank objects go, the input-field popup's field, a message popup's OK button selected when it
        /// starts (the pad's submit presses it) and its cancel button pressed by the cancel action (the pad's back).</summary>
        private static void Wire(Component component, int depth)
        {
            switch (component)
            {
                case CustomiserMenuViewModel menu:
                    Component[] sections = menu switch
                    {
                        OutfitMenuViewModel o => new Component[] { o.colourSection, o.patternSection, o.faceplateSection, o.topCostumeSection, o.bottomCostumeSection, o.fullCostumeSection },
                        TheatricsMenuViewModel t => new Component[] { t.emotesSection, t.victorySection },
                        InterfaceMenuViewModel i => new Component[] { i.nicknameSection, i.nameplateSection },
                        _ => Array.Empty<Component>(),
                    };
                    var tabs = Child(menu, "Tabs").AddComponent<SwitchableView>();
                    tabs.transform.SetAsFirstSibling();
                    tabs.SetViews(Views(tabs.transform, sections));
                    break;
                case CustomiserScreenViewModel screen:
                    // Each of its views is a focusable view; the first, its button list: a button per section, the first selected when the list shows, the stick moving along them.
                    var selectButtons = Part<CustomiserSelectButtonsScreenViewModel>(screen, depth);
                    BootScene.Set(selectButtons.gameObject.AddComponent<SimpleCarrouselInputHandler>(), "_menuOptions", new[] { nameof(CustomiserSelectButtonsScreenViewModel.ShowOutfitsSubScreen),
                        nameof(CustomiserSelectButtonsScreenViewModel.ShowTheatricsSubScreen), nameof(CustomiserSelectButtonsScreenViewModel.ShowInterfaceSubScreen) }.Select(m => Button(selectButtons.transform, selectButtons, m)).ToArray());
                    // The menus' own focusable views give the back prompt, which leaves the menu.
                    FocusedViews(screen, new FocusableViewModel[] { selectButtons }.Concat(new[] { ("_outfitMenuViewModel", typeof(OutfitMenuFocusableViewModel)), ("_theatricsMenuViewModel", typeof(TheatricsMenuFocusableViewModel)),
                        ("_interfaceMenuViewModel", typeof(InterfaceMenuFocusableViewModel)) }.Select(v =>
                    {
                        var menu = (Component)BootScene.Get(screen, v.Item1);
                        var view = (FocusableViewModel)menu.gameObject.AddComponent(v.Item2);
                        Fill(view, menu.transform, depth);
                        return view;
                    })).ToArray());
                    // The screen's emotes section is its theatrics menu's, not a blank one of its own.
                    UnityEngine.Object.DestroyImmediate(((Component)BootScene.Get(screen, "_emotesSection")).gameObject);
                    BootScene.Set(screen, "_emotesSection", ((TheatricsMenuViewModel)BootScene.Get(screen, "_theatricsMenuViewModel")).emotesSection);
                    break;
                case CustomiserGridOptionSelection grid:
                    // A cell per option of its section in its layout group (the content of its scroll view), which the stick moves through and a submit chooses.
                    var cells = (UnityEngine.UI.GridLayoutGroup)BootScene.Get(grid, "_gridLayoutGroup");
                    var scroll = (UnityEngine.UI.ScrollRect)BootScene.Get(grid, "_scrollRect");
                    cells.transform.SetParent(scroll.transform, false);
                    scroll.content = (RectTransform)cells.transform;
                    Collection(cells.gameObject, "Options", (Component)Blank(typeof(CustomiserGridOption), "Option", null, Depth));
                    break;
                case BrisaRa.Store.FocusableCarousel carousel when BootScene.Get(carousel, "_gridMenuRoot") == null:
                    // One deeper than the blank objects go (the season screen's reward grids): its items' root, the content
                    // of its scroll view, and its input handler, as the prefab wires them.
                    var itemsView = Child(carousel, "ScrollView").AddComponent<UnityEngine.UI.ScrollRect>();
                    itemsView.content = (RectTransform)Child(itemsView, "Items").transform;
                    BootScene.Set(carousel, "_gridMenuRoot", itemsView.content);
                    BootScene.Set(carousel, "_inputHandler", carousel.gameObject.AddComponent<MenuInputHandler>());
                    break;
                case HorizontalOrVerticalLoopCollectionBindingLayoutGroup loop when BootScene.Get(loop, "_scrollRect") == null:
                    // One deeper than the blank objects go (the season pass's fame layout group): the scroll view it is the content of.
                    var loopView = new GameObject("ScrollView", typeof(RectTransform)).AddComponent<UnityEngine.UI.ScrollRect>();
                    loopView.transform.SetParent(loop.transform.parent, false);
                    loop.transform.SetParent(loopView.transform, false);
                    (loopView.content, loopView.viewport) = ((RectTransform)loop.transform, (RectTransform)loopView.transform);
                    BootScene.Set(loop, "_scrollRect", loopView);
                    break;
                case BrisaRa.Store.SymphonyStoreManagerViewModel store:
                    // Its input handler, which it finds beside it.
                    var storeInput = store.gameObject.AddComponent<BrisaRa.Store.SymphonyStoreInputHandler>();
                    BootScene.Set(storeInput, "_inputHandlerType", InputHandlersManager.InputHandlerType.SymphonyStore);
                    Fill(storeInput, store.transform, depth);
                    // Its storefronts in its scroll view, each listing its sections, each section a tile per bundle from its
                    // tile data: a full-height tile (a submit opens its confirmation screen).
                    var tileData = ScriptableObject.CreateInstance<BrisaRa.Store.SymphonyBundleTileDataSO>();
                    BootScene.Set(tileData, "_bundleTiles", new List<BrisaRa.Store.SymphonyBundleTileDataSO.BundleTile> { new() { Height = 2, Prefab = (BrisaRa.Store.SymphonyStoreBundleViewModel)Blank(typeof(BrisaRa.Store.SymphonyStoreBundleViewModel), "BundleTile", null, depth) } });
                    var section = (BrisaRa.Store.SymphonyStoreSectionViewModel)Blank(typeof(BrisaRa.Store.SymphonyStoreSectionViewModel), "Section", null, depth);
                    BootScene.Set(section, "_bundleTileSO", tileData);
                    ((UnityEngine.UI.ScrollRect)BootScene.Get(section, "_horizontalScrollRect")).content = (RectTransform)BootScene.Get(section, "_bundleItemTilesParent");
                    var storefront = (BrisaRa.Store.SymphonyStorefrontViewModel)Blank(typeof(BrisaRa.Store.SymphonyStorefrontViewModel), "Storefront", null, depth);
                    Collection(Child(storefront, "Sections"), nameof(BrisaRa.Store.SymphonyStorefrontViewModel.Sections), section);
                    var storeView = (UnityEngine.UI.ScrollRect)BootScene.Get(storeInput, "_verticalScrollRect");
                    storeView.content = (RectTransform)Collection(Child(storeView, "Storefronts"), nameof(store.Storefronts), storefront).transform;
                    break;
                case BrisaRa.Store.SymphonyStoreConfirmationScreen bundleScreen:
                    // Its purchase button, selected when it shows.
                    SelectAtStart(Button(bundleScreen.transform, bundleScreen, nameof(BrisaRa.Store.SymphonyStoreConfirmationScreen.OnConfirm)));
                    break;
                case BrisaRa.Store.PurchaseConfirmationScreenViewModel purchasePopup:
                    SelectAtStart(Button(purchasePopup.transform, purchasePopup, nameof(BrisaRa.Store.PurchaseConfirmationScreenViewModel.OnConfirm)));
                    break;
                case SettingsScreenViewModel settings:
                    // Its views in the order its screens' enum indexes them. The button list: a row of the audio, graphics,
                    // controller and quit buttons, which the stick moves along and a submit presses (the list's handlers).
                    var buttons = Part<SettingsButtonsScreenViewModel>(settings, depth);
                    var row = Child(buttons, "Buttons").transform;
                    foreach (string open in new[] { nameof(SettingsButtonsScreenViewModel.ButtonOpenAudioSettings), nameof(SettingsButtonsScreenViewModel.ButtonOpenGraphicSettings),
                        nameof(SettingsButtonsScreenViewModel.ButtonOpenJoystickControlsSettings), nameof(SettingsButtonsScreenViewModel.ButtonQuitGame) })
                        Submits(Child(row, open), buttons, open);
                    BootScene.Set(BootScene.Get(buttons, "_settingsScreenInputHandler"), "_rowContainers", new List<Transform> { row });
                    // The audio page's volumes, saved as the player leaves.
                    var audio = OptionsPage<AudioOptionsViewModel>(settings, depth, (typeof(MasterVolumeOptionViewModel), "AddMasterVolume", "OnChangeMasterVolume"),
                        (typeof(MusicVolumeOptionViewModel), "AddMusicVolume", "OnChangeMusicVolume"), (typeof(EffectsVolumeOptionViewModel), "AddSFXVolume", "OnChangeSFXVolume"));
                    Cancels(audio, audio, nameof(AudioOptionsViewModel.SaveSettings));
                    // The graphics page's options; leaving it with a change shows its unsaved-changes popup, whose save
                    // button (selected as it shows) saves them and leaves, and whose discard button, pressed by the cancel
                    // action (the pad's back), hides it and leaves without saving.
                    var graphics = OptionsPage<GraphicsOptionsViewModel>(settings, depth, (typeof(VSyncOptionViewModel), nameof(VSyncOptionViewModel.Toggle), null));
                    Cancels(graphics, graphics, nameof(GraphicsOptionsViewModel.CheckUnsavedChanges));
                    var unsaved = (GameObject)BootScene.Get(graphics, "_discardChangesPopup");
                    unsaved.SetActive(false);
                    var save = Button(unsaved.transform, graphics, nameof(GraphicsOptionsViewModel.SaveSettings));
                    save.GetComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener(graphics, nameof(GraphicsOptionsViewModel.OpenDiscardChangesPopup), false);
                    SelectAtStart(save, true);
                    var discard = new GameObject("DiscardButton", typeof(RectTransform)).AddComponent<UnityEngine.UI.Button>();
                    discard.transform.SetParent(unsaved.transform, false);
                    discard.onClick.AddPersistentListener(graphics, nameof(GraphicsOptionsViewModel.OpenDiscardChangesPopup), false);
                    PressedOnCancel(discard);
                    // The controller page's options, its rebinding's rows in its input handler; leaving it saves them.
                    var controls = OptionsPage<ExtraControlsSettings>(settings, depth, (typeof(CameraSensitivityXOptionViewModel), "AddSensitivityX", "OnChangeSensitivityX"),
                        (typeof(CameraSensitivityYOptionViewModel), "AddSensitivityY", "OnChangeSensitivityY"), (typeof(InvertHorizontalOptionViewModel), nameof(InvertHorizontalOptionViewModel.ToggleInvertX), null));
                    var rebinding = (Component)BootScene.Get(controls, "_controlRebinding");
                    BootScene.Set(rebinding, "_settingsInputHandler", controls.ScreenInputHandler);
                    // A row per action it lists: the row, its label and the button showing the action's binding.
                    GameObject actionRow = BootScene.Prefab("ActionRow", typeof(RectTransform));
                    Fill(actionRow.AddComponent<SettingConfigurationViewModel>(), actionRow.transform, depth);
                    Child(actionRow.transform, "Label").AddComponent<TMPro.TextMeshProUGUI>();
                    Blank(typeof(ControlRebindingButton), "Binding", actionRow.transform, depth);
                    BootScene.Set(rebinding, "_actionRowPrefab", actionRow);
                    ((UnityEngine.Events.UnityEvent)BootScene.Get(rebinding, "_exitSubMenuEvent")).AddPersistentListener(controls, nameof(OptionsViewModel.Close));
                    Cancels(controls, rebinding, nameof(FallGuysControlRebinding.CheckUnassignedActions));
                    FocusedViews(settings, buttons, audio, graphics, Child(settings, "Keyboard").AddComponent<FocusableViewModel>(), controls);
                    break;
                case SeasonCrownRanksScreenManager ranks:
                    FocusedViews(ranks, ranks._seasonScreenManager, Part<CrownRanksScreenViewModel>(ranks, depth));
                    break;
                case TabsMenuInputHandler bar:
                    BootScene.Set(bar, "_tabs", new List<UIButtonMenuTab> { Child(bar, "Tab").AddComponent<UIButtonMenuTab>() });
                    break;
                case UnityEngine.EventSystems.EventTrigger trigger:
                    trigger.triggers.Add(new UnityEngine.EventSystems.EventTrigger.Entry());
                    break;
                case UnityEngine.UI.Toggle check:
                    check.graphic = Child(check, "Checkmark").AddComponent<UnityEngine.UI.Image>();
                    break;
                case TweenOnToggleSubMenu toggle:
                    toggle._toggleOn.gameObject.AddComponent<CanvasGroup>();
                    toggle._toggleOff.gameObject.AddComponent<CanvasGroup>();
                    break;
                case UILobbyCharacter character:
                    Figure((GameObject)BootScene.Get(character, "_fallGuyGO"), depth);
                    break;
                case MainMenuViewModel menu:
                    // Its play button and, right of it, the show selector's button (the game's, whose click opens that
                    // screen), the stick moving between them.
                    var selectorButton = NavigateButton(menu.transform, "ShowSelectorButton", MenuScreens.ShowSelector);
                    // Right of that, the challenges' button (the game's too, whose click opens the challenges screen).
                    var challengesButton = NavigateButton(menu.transform, "ChallengesButton", MenuScreens.Challenges);
                    // The carousel lies on an object shown while the menu is the view on top, so it selects play, when none of its
                    // buttons is selected, each time the menu gains focus (as it shows after the sign-in, or as a popup over it closes).
                    var onTop = Child(menu, "OnTop");
                    Bind<Rennelor.Tools.MVVM.ActiveBinding>(onTop, nameof(MainMenuViewModel.IsViewOnTop));
                    // Play can be pressed once a show is chosen: its interactable follows the game's AnySelectedShowsViewModel
                    // on the menu (with the show selector on, a new player has none chosen until the selector gives one).
                    var playButton = Button(menu.transform, menu, nameof(MainMenuViewModel.OnConnectButtonPressed));
                    menu.gameObject.AddComponent<AnySelectedShowsViewModel>();
                    Bind<Rennelor.Tools.MVVM.EnableButtonBinding>(playButton, nameof(AnySelectedShowsViewModel.AnySelectedShows));
                    BootScene.Set(onTop.AddComponent<SimpleCarrouselInputHandler>(), "_menuOptions", new[] { playButton, selectorButton, challengesButton });
                    Part<CurrentSelectedShowViewModel>(menu, depth); // the show selected
                    break;
                case MainMenuManager mainMenu:
                    Figure(mainMenu.LobbyFallGuy, depth);
                    // The party's figures on their plinths, the local player's first.
                    mainMenu.MainMenuData.PartyFallGuys = Enumerable.Range(0, 4).Select(_ => PartyFigure(mainMenu.transform, depth)).ToArray();
                    Animator menuFigure = mainMenu.PlayerCharacterFallGuyAnimator;
                    BootScene.Set(menuFigure.gameObject.AddComponent<FallGuyPreviewEmoteHandler>(), "_targetAnimator", menuFigure);
                    break;
                case SeasonScreenManager season:
                    FocusedViews(season, Part<SeasonScreenViewModel>(season, depth), Part<SeasonRewardScreenViewModel>(season, depth), Part<TierSkipViewModel>(season, depth),
                        Child(season, "ComingSoon").AddComponent<FocusableViewModel>());
                    break;
                case PartyMenuViewModel party:
                    BootScene.Set(party, "_remoteMembers", new List<PartyMenu.PartyMenuMemberItem> { Part<PartyMenu.PartyMenuMemberItem>(party, depth), Part<PartyMenu.PartyMenuMemberItem>(party, depth), Part<PartyMenu.PartyMenuMemberItem>(party, depth) });
                    break;
                case MainMenuPartyDisplay partyDisplay:
                    // A name tag over each of the party's figures.
                    BootScene.Set(partyDisplay, "_partyNameTags", Enumerable.Range(0, 4).Select(_ => Part<PartyNameTag>(partyDisplay, depth)).ToArray());
                    break;
                case BrisaRa.UI.Prefab_UI_Lobby lobby:
                    // The lobby figures of the other party members.
                    BootScene.Set(lobby, "_partyCharacters", Enumerable.Range(0, 3).Select(_ => Part<UILobbyCharacter>(lobby, depth)).ToList());
                    break;
                case PartyMenuCollapsedViewModel collapsed:
                    BootScene.Set(collapsed, "_members", Enumerable.Range(0, 4).Select(_ => Part<PartyMenu.CollapsedMemberItemViewModel>(collapsed, depth)).ToList());
                    break;
                case LiveEventsScreenViewModel liveEvent:
                    // Its milestones' view (which lists the event's milestones) and their reward grid, the content of a scroll view:
                    // the grid's first child (not a reward), then an option per milestone; the grid's input handler moves along them
                    // and its submit selects one (which collects it when it is next to be claimed).
                    UnityEngine.Object.DestroyImmediate(((Component)BootScene.Get(liveEvent, "_rewardGrid")).gameObject);
                    var milestones = Child(liveEvent, "Milestones").AddComponent<LiveEventsMilestonesViewModel>();
                    var gridView = Child(milestones, "ScrollView").AddComponent<UnityEngine.UI.ScrollRect>();
                    var rewardGrid = Child(gridView, "Grid").AddComponent<LiveEventsMilestonesRewardGrid>();
                    gridView.content = (RectTransform)rewardGrid.transform;
                    BootScene.Set(rewardGrid, "_inputHandler", rewardGrid.gameObject.AddComponent<MenuInputHandler>());
                    BootScene.Set(rewardGrid, "_scrollRect", gridView);
                    Child(rewardGrid, "Start");
                    GameObject milestone = BootScene.Prefab("Milestone", typeof(RectTransform));
                    var milestoneOption = milestone.AddComponent<LiveEventsContainerGridOption>();
                    BootScene.Set(milestoneOption, "_rectTransform", milestone.transform);
                    Fill(milestoneOption, milestone.transform, depth);
                    var milestoneView = milestone.AddComponent<LiveEventsContainerViewModel>();
                    Fill(milestoneView, milestone.transform, depth);
                    Collection(rewardGrid.gameObject, nameof(LiveEventsMilestonesViewModel.EventMilestones), milestoneView);
                    BootScene.Set(milestones, "_rewardGrid", rewardGrid);
                    BootScene.Set(liveEvent, "_rewardGrid", rewardGrid);
                    break;
                case Prefab_UI_RewardDirect rewardPopup:
                    // Its continue button, among the buttons it shows once the reward is shown, selected as they show.
                    SelectAtStart(Button(((GameObject)BootScene.Get(rewardPopup, "buttonContainer")).transform, rewardPopup, nameof(Prefab_UI_RewardDirect.Continue)), true);
                    break;
                case LevelEditorMenuViewModel levelEditor:
                    // Its create, load and discover buttons, the options of its carousel: a submit opens that screen.
                    BootScene.Set(BootScene.Get(levelEditor, "_levelEditorCarouselHandler"), "_menuOptions", new[]
                    {
                        Submits(Child(levelEditor, "CreateButton"), levelEditor, nameof(LevelEditorMenuViewModel.ShowCreateScreen)),
                        Submits(Child(levelEditor, "LoadButton"), levelEditor, nameof(LevelEditorMenuViewModel.ShowLoadScreen)),
                        Submits(Child(levelEditor, "DiscoverButton"), levelEditor, nameof(LevelEditorMenuViewModel.ShowDiscoverScreen)),
                    });
                    // Its load button's level browser initiator, which opens the level browser.
                    BootScene.Set(levelEditor, "_levelBrowserInitiatorPrefab", BootScene.Prefab("LevelBrowserInitiator", typeof(LevelBrowserInitiator)));
                    break;
                case LevelEditorScreenViewModel create:
                    // The mode or theme options: a toggle per element of its list, the first selected; a submit chooses it.
                    GameObject element = BootScene.Prefab("Element", typeof(RectTransform), typeof(UnityEngine.UI.Toggle));
                    var option = element.AddComponent<LevelEditorModeElementViewModel>();
                    BootScene.Set(option, "_toggle", element.GetComponent<UnityEngine.UI.Toggle>());
                    Submits(element, option, nameof(LevelEditorModeElementViewModel.OnClicked));
                    BootScene.Set(Collection(Child(create, "Elements"), nameof(LevelEditorScreenViewModel.ElementsData), option), "_shouldLinkSelectableNavigation", true);
                    break;
                case LevelEditor_LevelBrowserScreenViewModel browser:
                    // Its pages, each a tile per level (its submit opens the level).
                    GameObject tile = BootScene.Prefab("Tile", typeof(RectTransform), typeof(UnityEngine.UI.Button));
                    var tileView = tile.AddComponent<LevelEditor_LevelBrowserTileViewModel>();
                    Submits(tile, tileView, nameof(LevelEditor_LevelBrowserTileViewModel.OnClick));
                    var page = BootScene.Prefab("Page", typeof(RectTransform)).AddComponent<LevelEditor_LevelBrowserPageViewModel>();
                    var tiles = Collection(Child(page, "Tiles"), nameof(LevelEditor_LevelBrowserPageViewModel.PageTiles), tileView);
                    BootScene.Set(tiles, "_shouldLinkSelectableNavigation", true); // the stick moves along a page's row of tiles
                    BootScene.Set(tiles, "_isCollectionHorizontal", true);
                    Collection(Child(browser, "Pages"), nameof(LevelEditor_LevelBrowserScreenViewModel.Pages), page);
                    break;
                case NavigationOverlayManager overlay:
                    // Its back prompt, which the menu's cancel presses.
                    var back = ScriptableObject.CreateInstance<NavigationPromptData>();
                    (back.Name, back.NavPrompt, back.NavPromptType, back.InputActions) = ("Back", NavPrompt.Back, NavPromptType.BottomRight, new[] { RewiredConsts.Action.Menu_UICancel });
                    ((NavigationOverlayData)BootScene.Get(overlay, "_navigationOverlayData")).NavPromptsData = new[] { back };
                    break;
                case BrisaRa.ShowSelector.ShowSelectorViewModel selector:
                    // Its tabs: the shows tab shown, the private lobbies tab left of it, the shoulder buttons stepping between them.
                    var lobbiesTab = Part<BrisaRa.ShowSelector.ShowSelectorPrivateLobbiesTabViewModel>(selector, depth);
                    var showsTab = Part<BrisaRa.ShowSelector.ShowSelectorShowsTabViewModel>(selector, depth);
                    var showTabs = Child(selector, "Tabs").AddComponent<SwitchableView>();
                    showTabs.SetViews(Views(showTabs.transform, showsTab, lobbiesTab).Reverse().ToArray());
                    BootScene.Set(showTabs, "_defaultViewIndex", 1);
                    var tabSteps = selector.gameObject.AddComponent<SwitchableViewRewiredNavigation>();
                    BootScene.Set(tabSteps, "_switchableView", showTabs);
                    BootScene.Set(tabSteps, "_canvasGroup", selector.gameObject.AddComponent<CanvasGroup>());
                    foreach (var (action, step) in new[] { (RewiredConsts.Action.Menu_UIPreviousTab, nameof(SwitchableViewRewiredNavigation.GetPreviousAvailableMenuTab)), (RewiredConsts.Action.Menu_UINextTab, nameof(SwitchableViewRewiredNavigation.GetNextAvailableMenuTab)) })
                        OnAction(Child(selector, step), action, tabSteps, step);
                    // The private lobbies tab's join button, selected when the tab shows: it opens the code popup.
                    BootScene.Set(lobbiesTab.gameObject.AddComponent<SimpleCarrouselInputHandler>(), "_menuOptions",
                        new[] { Button(lobbiesTab.transform, lobbiesTab, nameof(BrisaRa.ShowSelector.ShowSelectorPrivateLobbiesTabViewModel.ShowJoinPopup)) });
                    // The cancel action (the pad's back) leaves it.
                    OnAction(Child(selector, "Back"), RewiredConsts.Action.Menu_UICancel, selector, nameof(BrisaRa.ShowSelector.ShowSelectorViewModel.HideShowSelector));
                    // The shows tab: a row per section, each a tile per show (the first selected, the stick moving along the
                    // row), whose submit confirms the show.
                    GameObject showTile = BootScene.Prefab("ShowTile", typeof(RectTransform), typeof(UnityEngine.UI.Button));
                    var showTileView = showTile.AddComponent<BrisaRa.ShowSelector.ShowSelectorShowTileViewModel>();
                    Submits(showTile, showTileView, nameof(BrisaRa.ShowSelector.ShowSelectorShowTileViewModel.ConfirmShow));
                    var showRow = (ShowSelectorSectionViewModel)Blank(typeof(ShowSelectorSectionViewModel), "Section", null, depth);
                    var showTiles = Collection(Child(showRow, "Shows"), nameof(ShowSelectorSectionViewModel.Shows), showTileView);
                    BootScene.Set(showTiles, "_shouldLinkSelectableNavigation", true);
                    BootScene.Set(showTiles, "_isCollectionHorizontal", true);
                    Collection(Child(showsTab, "Sections"), nameof(BrisaRa.ShowSelector.ShowSelectorShowsTabViewModel.Sections), showRow);
                    break;
                case BrisaRa.Challenges.ChallengesScreenViewModel challenges:
                    // Its group tabs: a tab per challenge group in the tab strip's scroll view, the first highlighted as it
                    // shows (the stick's left and right step them); and a challenge entry per challenge of the tab shown.
                    var groupTabs = Part<FocusableCenteredListChallengesTabs>(challenges, depth);
                    var tabsView = Child(groupTabs, "ScrollView").AddComponent<UnityEngine.UI.ScrollRect>();
                    var tabItems = (RectTransform)BootScene.Get(groupTabs, "_gridMenuRoot");
                    tabItems.SetParent(tabsView.transform, false);
                    Collection(tabItems.gameObject, nameof(challenges.ChallengeGroups), (Component)Blank(typeof(GridOption), "Tab", null, depth));
                    (tabsView.content, tabsView.viewport) = (tabItems, (RectTransform)tabsView.transform);
                    BootScene.Set(groupTabs, "_startChildIndex", 0);
                    groupTabs.elementFocusedOnEnabled = BrisaRa.Store.FocusableCarousel.ElementFocusedOnEnabled.First;
                    Collection(Child(challenges, "Entries"), nameof(challenges.ChallengesEntries), (Component)Blank(typeof(BrisaRa.Challenges.ChallengesEntryViewModel), "Entry", null, depth));
                    break;
                case ModalMessageBaseViewModel popup:
                    var ok = (UnityEngine.UI.Button)BootScene.Get(popup, "_buttonOK");
                    if (popup is ModalMessageWithInputFieldViewModel codePopup)
                    {
                        // Its input field hands the text typed to the popup, and a submit there presses OK (enabled once the text has the length asked for).
                        var field = (TMPro.TMP_InputField)BootScene.Get(codePopup, "_inputField");
                        field.onValueChanged.AddPersistentListener(codePopup, "set_" + nameof(ModalMessageWithInputFieldViewModel.InputText));
                        Submits(field.gameObject, ok, nameof(UnityEngine.UI.Button.OnSubmit));
                    }
                    else SelectAtStart(ok.gameObject);
                    // Its cancel button, pressed by the cancel action (the pad's back).
                    PressedOnCancel((UnityEngine.UI.Button)BootScene.Get(popup, "_buttonCancel"));
                    break;
            }
        }

        /// <summary>The views of a switchable view, under it: the first shown, the others hidden until chosen.</summary>
        private static GameObject[] Views(Transform parent, params Component[] views)
        {
            for (int i = 0; i < views.Length; i++)
            {
                views[i].transform.SetParent(parent, false);
                views[i].gameObject.SetActive(i == 0);
            }
            return Array.ConvertAll(views, v => v.gameObject);
        }

        /// <summary>A screen's switchable view of the given views and its focus handler, which follows it and hands the
        /// screen's focus to the view shown.</summary>
        private static void FocusedViews(Component screen, params FocusableViewModel[] views)
        {
            var view = (SwitchableView)BootScene.Get(screen, "_switchableView");
            view.SetViews(Views(view.transform, views));
            BootScene.Set(BootScene.Get(screen, "_focusHandler"), "_switchableView", view);
            BootScene.Set(BootScene.Get(screen, "_focusHandler"), "_focusableViewModels", views);
        }

        /// <summary>A settings page with its options, in its input handler's rows (the stick's up and down move between
        /// them): left and right step an option's slider down and up (its change handler then reads it) or call its method.</summary>
        private static T OptionsPage<T>(Component screen, int depth, params (Type Option, string Move, string Change)[] options) where T : OptionsViewModel
        {
            var page = Part<T>(screen, depth);
            var rows = (List<SettingConfigurationViewModel>)BootScene.Get(BootScene.Get(page, "_screenInputHandler"), "_settingElements");
            foreach (var (type, move, change) in options)
            {
                var option = (OptionViewModel)Blank(type, type.Name, page.transform, depth - 1);
                var row = (SettingConfigurationViewModel)BootScene.Get(option, "_settingConfigurationViewModel");
                rows.Add(row);
                ((UnityEngine.Events.UnityEvent)BootScene.Get(row, "_onMoveLeft")).AddPersistentListener(option, move, change == null ? null : -0.1f);
                ((UnityEngine.Events.UnityEvent)BootScene.Get(row, "_onMoveRight")).AddPersistentListener(option, move, change == null ? null : 0.1f);
                if (change != null)
                    type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Select(f => f.GetValue(option)).OfType<UnityEngine.UI.Slider>().Single().onValueChanged.AddPersistentListener(option, change);
            }
            return page;
        }

        /// <summary>A settings page's input handler's cancel (the pad's back) calls the target's method.</summary>
        private static void Cancels(OptionsViewModel page, Component target, string method) =>
            ((UnityEngine.Events.UnityEvent)BootScene.Get(BootScene.Get(page, "_screenInputHandler"), "_onCancelEvent")).AddPersistentListener(target, method);

        /// <summary>A button whose click opens the screen, through the game's NavigateToScreenButton beside it.</summary>
        private static GameObject NavigateButton(Transform parent, string name, MenuScreens screen)
        {
            var button = new GameObject(name, typeof(RectTransform), typeof(UnityEngine.UI.Button));
            button.transform.SetParent(parent, false);
            var navigate = button.AddComponent<NavigateToScreenButton>();
            BootScene.Set(navigate, "_screenToOpen", screen);
            button.GetComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener(navigate, nameof(NavigateToScreenButton.NavigateToScreen));
            return button;
        }

        /// <summary>The button is pressed by the cancel action (the pad's back).</summary>
        internal static void PressedOnCancel(UnityEngine.UI.Button button) =>
            OnAction(button.gameObject, RewiredConsts.Action.Menu_UICancel, button, "Press");

        /// <summary>The input action (a pad's button) calls the target's method, through a solo button on the object.</summary>
        private static void OnAction(GameObject host, int action, Component target, string method)
        {
            var solo = host.AddComponent<UIButtonSolo>();
            BootScene.Set(solo, "_rewiredActions", new[] { action });
            var click = new UnityEngine.Events.UnityEvent();
            click.AddPersistentListener(target, method);
            BootScene.Set(solo, "_onClick", click);
        }

        /// <summary>A lobby figure's character: the initialiser a lobby figure finds on it, and the animator on it that
        /// the initialiser sets up and the lobby figure plays.</summary>
        private static void Figure(GameObject figure, int depth)
        {
            var initialiser = figure.AddComponent<FallGuysCharacterInitialiser>();
            BootScene.Set(initialiser, "_animator", figure.AddComponent<Animator>());
            Fill(initialiser, figure.transform, depth);
        }

        /// <summary>A party figure on the main menu, a character on its plinth with the customisation handler that dresses it
        /// in its member's outfit: the handler's LOD group, its skeleton's root and its visuals' root, which holds the body's
        /// mesh (blank art) with the material the handler colours.</summary>
        internal static MainMenuFallGuy PartyFigure(Transform parent, int depth)
        {
            var figure = (MainMenuFallGuy)Blank(typeof(MainMenuFallGuy), nameof(MainMenuFallGuy), parent, depth);
            var handler = figure.gameObject.AddComponent<FallguyCustomisationHandler>();
            Fill(handler, figure.transform, depth);
            var body = new GameObject("Body_LOD0", typeof(SkinnedMeshRenderer));
            body.transform.SetParent((Transform)BootScene.Get(handler, "_visualsRoot"), false);
            body.GetComponent<SkinnedMeshRenderer>().sharedMaterial = new Material((Shader)null);
            return figure;
        }

        /// <summary>An object whose submit calls the target's method with the event's data.</summary>
        private static GameObject Submits(GameObject button, Component target, string method)
        {
            var submit = new UnityEngine.EventSystems.EventTrigger.Entry { eventID = UnityEngine.EventSystems.EventTriggerType.Submit };
            submit.callback.AddPersistentListener(target, method);
            button.AddComponent<UnityEngine.EventSystems.EventTrigger>().triggers.Add(submit);
            return button;
        }

        /// <summary>A binding that makes an instance of the prefab per item of the view model's list.</summary>
        private static Rennelor.Tools.MVVM.CollectionBinding Collection(GameObject holder, string property, Component prefab)
        {
            var items = Bind<Rennelor.Tools.MVVM.CollectionBinding>(holder, property);
            BootScene.Set(items, "_prefab", prefab);
            return items;
        }

        /// <summary>A binding on the object whose source is the property of that name of the nearest view model at or above it.</summary>
        internal static T Bind<T>(GameObject host, string property) where T : Rennelor.Tools.MVVM.PropertyBinding
        {
            var binding = host.AddComponent<T>();
            BootScene.Set(binding, "_sourcePropertyName", property);
            BootScene.Set(binding, "_dataAdapterWrapper", new Rennelor.Tools.MVVM.PropertyBinding.DataAdapterWrapper { adapters = Array.Empty<Rennelor.Tools.MVVM.DataAdapterBase>() });
            return binding;
        }

        /// <summary>A button under the parent whose click calls the target's method.</summary>
        internal static GameObject Button(Transform parent, UnityEngine.Object target, string method)
        {
            var button = new GameObject(method + "Button", typeof(RectTransform));
            button.transform.SetParent(parent, false);
            button.AddComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener(target, method);
            return button;
        }

        /// <summary>Selects the object in the event system when it starts (or each time it is enabled).</summary>
        internal static void SelectAtStart(GameObject selectable, bool eachEnable = false)
        {
            var select = selectable.AddComponent<UI.AutoSelect>();
            FieldInfo triggers = typeof(UI.AutoSelect).GetField("_triggerInfos", BindingFlags.Instance | BindingFlags.NonPublic);
            Type info = triggers.FieldType.GetElementType();
            Array trigger = Array.CreateInstance(info, 1); // one trigger: at Start, or at each enable
            object each = Activator.CreateInstance(info);
            BootScene.Set(each, "_event", Enum.ToObject(info.GetNestedType("TriggerEvent"), eachEnable ? 1 : 0));
            BootScene.Set(each, "_repeatable", eachEnable);
            trigger.SetValue(each, 0);
            triggers.SetValue(select, trigger);
        }

        private static Type Concrete(Type type) => type.Assembly.GetTypes().FirstOrDefault(t => type.IsAssignableFrom(t) && !t.IsAbstract);

        private static T Part<T>(Component owner, int depth) where T : Component => (T)Blank(typeof(T), typeof(T).Name, owner.transform, depth);

        private static GameObject Child(Component owner, string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(owner.transform, false);
            return go;
        }
    }
}
