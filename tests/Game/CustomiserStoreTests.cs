using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrisaRa;
using BrisaRa.CatapultServices;
using BrisaRa.Customiser;
using BrisaRa.Store;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using FG.Common;
using FG.Common.CMS;
using FG.Common.UI;
using FG.Content.Cosmetics;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using GameServices;
using Rennelor.Tools.ParsingUtils;
using Tests.UI;
using UnityEngine;
using Xunit;
using static Tests.Game.ServicesSession;
using Grant = GameServices.GameServicesHost.Grant;

namespace Tests.Game
{
    /// <summary>
    /// The customiser and the store against the game-services stand-in, signed in as the services manager signs in
    /// (the gateway login hands the services' loader to the connection).
    /// </summary>
    public sealed class CustomiserStoreTests : IDisposable
    {
        private ServicesSession _session = new ServicesSession();
        private GameServicesHost _server => _session.Server;
        private CatapultServices _services => _session.Services;
        private readonly List<GameObject> _scene = new List<GameObject>();
        private GameObject _audio;
        private bool _ownsContent;
        private (FallGuysCMSData, CMSLoaderState)? _previousContent;
        private readonly CatapultServices _previousServices = CatapultServices.Instance;
        private readonly FG.Common.Definition.RewardsSO _previousRewards = GlobalGameStateClient.Instance.RewardsSO;

        private static void AudioNotQuitting() =>
            typeof(MIVAREX.Utility.Singleton<AudioManager>).GetField("s_ApplicationIsQuitting", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);

        public void Dispose()
        {
            FG.Common.ServiceLocator.Service<MainMenuManager>.Unregister(null, true);
            if (_ownsContent) typeof(CMSLoader).GetProperty("Instance").SetValue(null, null);
            else if (_previousContent is var (data, state))
            {
                typeof(CMSLoader).GetProperty("CMSData").SetValue(CMSLoader.Instance, data);
                typeof(CMSLoader).GetProperty("State").SetValue(CMSLoader.Instance, state);
            }
            foreach (GameObject go in _scene) UnityEngine.Object.DestroyImmediate(go);
            if (_audio != null)
            {
                UnityEngine.Object.DestroyImmediate(_audio);
                AudioNotQuitting();
            }
            _session.Dispose();
            Fields.Set(GlobalGameStateClient.Instance, "_rewardsSO", _previousRewards);
            // The player targets as the services before this test's left them.
            typeof(CatapultServices).GetProperty(nameof(CatapultServices.Instance)).SetValue(null, _previousServices);
            PlayerTargetSettings.Load();
        }

        /// <summary>The cosmetics the game ships, listed in its cosmetics config as the asset lists them.</summary>
        private static void ShipCosmetics(params ItemDefinitionSO[] items)
        {
            var config = ScriptableObject.CreateInstance<CosmeticsConfig>();
            foreach (ItemDefinitionSO item in items)
            {
                switch (item)
                {
                    case CostumeOption costume: config.topCostumes.Add(costume); break;
                    case ColourOption colour: config.colourOptions.Add(colour); break;
                    case EmotesOption emote: config.emoteOptions.Add(emote); break;
                }
            }
            CosmeticsConfig.ClearAllItemDatabaseUsingId();
            config.BuildItemDatabaseUsingId();
            // The scene's customisation manager looks the items up with the common config beside it.
            Fields.Set(CustomisationManager.Instance, "_commonConfig", ScriptableObject.CreateInstance<CommonConfig>());
        }

        private static T Item<T>(string id) where T : ItemDefinitionSO
        {
            var item = ScriptableObject.CreateInstance<T>();
            item.name = id;
            Fields.Set(item, "_itemId", id);
            // The asset's menu sprite references, empty as an item without a menu sprite holds them.
            item.menuDisplaySpriteAtlasReference = new UnityEngine.AddressableAssets.AssetReferenceAtlasedSprite("");
            item.menuDisplaySpriteReference = new UnityEngine.AddressableAssets.AssetReferenceSprite("");
            return item;
        }

        private GameObject Inactive(string name, GameObject parent = null)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            else _scene.Add(go);
            go.SetActive(false);
            return go;
        }

        /// <summary>A customiser menu with its tabs (one section view each, in tab order), as the customiser prefab holds it.</summary>
        private TMenu Menu<TMenu>(GameObject screen, CustomiserScreenViewModel screenModel, PlayerProfile profile, out GameObject view, params Type[] sections)
            where TMenu : CustomiserMenuViewModel
        {
            view = Inactive(typeof(TMenu).Name, screen);
            var menu = view.AddComponent<TMenu>();
            Fields.Set(menu, "_playerProfile", profile);
            Fields.Set(menu, "_customiserScreenViewModel", screenModel);
            var tabs = Inactive("tabs", view).AddComponent<SwitchableView>();
            var views = new List<GameObject>();
            foreach (Type sectionType in sections)
            {
                GameObject sectionView = Inactive(sectionType.Name, tabs.gameObject);
                var grid = sectionView.AddComponent<CustomiserGridOptionSelection>();
                Fields.Set(grid, "_inputHandler", sectionView.AddComponent<MenuInputHandler>());
                Fields.Set(grid, "_gridLayoutGroup", sectionView.AddComponent<UnityEngine.UI.GridLayoutGroup>());
                var section = sectionView.AddComponent(sectionType);
                Fields.Set(section, "_gridOptionSelection", grid);
                Fields.Set(section, "_customiserMenu", menu);
                Fields.Set(section, "_playerProfile", profile);
                sectionView.SetActive(true);
                views.Add(sectionView);
            }
            tabs.SetViews(views.ToArray());
            tabs.gameObject.SetActive(true);
            return menu;
        }

        private static CustomiserGridOptionSelection Grid(Component section) => section.GetComponent<CustomiserGridOptionSelection>();

        private CostumeOption _plain, _knight;
        private ColourOption _pink, _mint;
        private EmotesOption _wave;
        private PlayerProfile _profile;
        private CustomiserScreenViewModel _screen;
        private OutfitMenuViewModel _outfit;
        private TheatricsMenuViewModel _theatrics;
        private CustomiserEmoteWheelViewModel _wheel;

        /// <summary>Signs in with starter cosmetics the game ships and opens the customiser screen; returns the account.</summary>
        private string OpenCustomiser()
        {
            // A new account wears the first of its starter items.
            foreach (string id in new[] { "upper_plain", "upper_knight" }) _server.StarterItems.Add(new Grant("costumes_upper", id));
            foreach (string id in new[] { "colour_pink", "colour_mint" }) _server.StarterItems.Add(new Grant("costumes_colour_schemes", id));
            _server.StarterItems.Add(new Grant("cosmetics_emotes", "emote_wave"));
            _plain = Item<CostumeOption>("upper_plain");
            _knight = Item<CostumeOption>("upper_knight");
            _plain.CostumeType = _knight.CostumeType = CostumeType.Top;
            _pink = Item<ColourOption>("colour_pink");
            _mint = Item<ColourOption>("colour_mint");
            _wave = Item<EmotesOption>("emote_wave");
            ShipCosmetics(_plain, _knight, _pink, _mint, _wave);
            string account = _session.SignIn();

            // The customiser screen, its outfit and theatrics menus and their sections, wired as the customiser prefab wires them.
            PlayerProfile profile = _profile = ScriptableObject.CreateInstance<PlayerProfile>();
            profile.CustomisationSelections = CustomisationSelections.FromLoadoutDto(_services.PlayerCosmeticsService.Loadout, -1);
            Assert.Same(_plain, profile.CustomisationSelections.CostumeTopOption);
            GameObject screenView = Inactive("customiser");
            CustomiserScreenViewModel screen = _screen = screenView.AddComponent<CustomiserScreenViewModel>();
            Fields.Set(screen, "_playerProfile", profile);
            OutfitMenuViewModel outfit = _outfit = Menu<OutfitMenuViewModel>(screenView, screen, profile, out GameObject outfitView, typeof(CustomiserColourSection), typeof(CustomiserPatternsSection),
                typeof(CustomiserFaceplateSection), typeof(CustomiserUpperCostumeSection), typeof(CustomiserLowerCostumeSection), typeof(CustomiserFullCostumeSection));
            var outfitSections = outfitView.GetComponentsInChildren<CustomiserSectionBase>(true);
            outfit.colourSection = (CustomiserColourSection)outfitSections[0];
            outfit.patternSection = (CustomiserPatternsSection)outfitSections[1];
            outfit.faceplateSection = (CustomiserFaceplateSection)outfitSections[2];
            outfit.topCostumeSection = (CustomiserUpperCostumeSection)outfitSections[3];
            outfit.bottomCostumeSection = (CustomiserLowerCostumeSection)outfitSections[4];
            outfit.fullCostumeSection = (CustomiserFullCostumeSection)outfitSections[5];
            TheatricsMenuViewModel theatrics = _theatrics = Menu<TheatricsMenuViewModel>(screenView, screen, profile, out GameObject theatricsView, typeof(CustomiserEmotesSection), typeof(CustomiserVictorySection));
            theatrics.emotesSection = theatricsView.GetComponentInChildren<CustomiserEmotesSection>(true);
            theatrics.victorySection = theatricsView.GetComponentInChildren<CustomiserVictorySection>(true);
            CustomiserEmoteWheelViewModel wheel = _wheel = Inactive("emote wheel", theatricsView).AddComponent<CustomiserEmoteWheelViewModel>();
            Fields.Set(theatrics.emotesSection, "_customiserEmoteWheelViewModel", wheel);
            var screenTabs = screenView.AddComponent<SwitchableView>();
            screenTabs.SetViews(new[] { Inactive("select buttons", screenView), outfitView, theatricsView, Inactive("interface", screenView) });
            Fields.Set(screen, "_switchableView", screenTabs);
            Fields.Set(screen, "_outfitMenuViewModel", outfit);
            Fields.Set(screen, "_theatricsMenuViewModel", theatrics);
            Fields.Set(screen, "_emotesSection", theatrics.emotesSection);
            Fields.Set(screen, "_menuInputHandler", screenView.AddComponent<TabsMenuInputHandler>());
            SceneAudio();
            var character = new GameObject("character");
            _scene.Add(character);
            character.AddComponent<FallGuyPreviewEmoteHandler>();
            screen.SetData(new CustomiserScreenData(screenView.AddComponent<PlinthController>(), character.AddComponent<Animator>(), Inactive("top bar")));
            screenView.SetActive(true);
            EngineLoop.RunFrames(1);
            return account;
        }

        /// <summary>The scene's audio manager (an earlier test's destroyed one has marked the application as quitting:
        /// this scene is a fresh start).</summary>
        private void SceneAudio()
        {
            AudioNotQuitting();
            if (!AudioManager.HasInstance)
            {
                GameObject audio = _audio = new GameObject("audio");
                audio.SetActive(false);
                var events = ScriptableObject.CreateInstance<FG.Common.Audio.AudioEventMasterData>();
                events.MainMenuMusicParam = "MainMenuMusic";
                Fields.Set(audio.AddComponent<AudioManager>(), "_eventMasterData", events);
                audio.SetActive(true);
            }
        }

        [Fact]
        public void ChosenCostumePieceColourAndEmoteAreEquippedAndSavedToTheServices()
        {
            string account = OpenCustomiser();

            // Outfits: the colour tab, then the upper costume tab; the player picks the owned item in each grid.
            _screen.OpenCustomiserOption(CustomiserScreens.Outfits);
            Grid(_outfit.colourSection).OnGridOptionSelected.Invoke(_outfit.colourSection.Options.IndexOf(_mint));
            _outfit.MoveToPage((int)OutfitMenuViewModel.OutfitSections.Upper);
            EngineLoop.RunFrames(1);
            Grid(_outfit.topCostumeSection).OnGridOptionSelected.Invoke(_outfit.topCostumeSection.Options.IndexOf(_knight));
            Assert.True(_outfit.IsAnOptionSelected());
            // Leaving with "keep": the choices are equipped in the profile and saved.
            _screen.DoExitSubMenu(true);
            Assert.Same(_mint, _profile.CustomisationSelections.ColourOption);
            Assert.Same(_knight, _profile.CustomisationSelections.CostumeTopOption);
            Assert.True(RunFramesUntil(() => _server.SavedLoadout(account).Upper.Item.ContentId == "upper_knight"));
            Assert.Equal("colour_mint", _server.SavedLoadout(account).ColourScheme.Item.ContentId);

            // Theatrics: the emote is bound to the wheel's top direction, then kept and saved.
            _screen.OpenCustomiserOption(CustomiserScreens.Theatrics);
            EngineLoop.RunFrames(1);
            _wheel.SetData(new CustomiserEmoteWheelData(_theatrics.emotesSection, _wave, null));
            _wheel.OnEmote(DPadIconDirection.Top);
            _screen.DoExitSubMenu(true);
            Assert.Same(_wave, _profile.CustomisationSelections.EmoteTopOption);
            Assert.True(RunFramesUntil(() => _server.SavedLoadout(account).Emotes.ContainsKey(0)));
            Assert.Equal("emote_wave", _server.SavedLoadout(account).Emotes[0].Item.ContentId);
            // The services' answer becomes the client's loadout.
            Assert.True(RunFramesUntil(() => _services.PlayerCosmeticsService.Loadout.Emotes != null && _services.PlayerCosmeticsService.Loadout.Emotes[0].Item.ContentId == "emote_wave"));
        }

        /// <summary>A screen prefab as the start's main menu scene makes it, at the depth its screens config holds it.</summary>
        internal static T StartPrefab<T>(string field) =>
            (T)typeof(Start.MainMenuScene).GetMethod("Blank", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { typeof(T), field, null, 4 });

        [Fact]
        public void TheStartsCustomiserEquipsAndSavesAPieceTheAccountOwns()
        {
            foreach (string id in new[] { "upper_plain", "upper_knight" }) _server.StarterItems.Add(new Grant("costumes_upper", id));
            _plain = Item<CostumeOption>("upper_plain");
            _knight = Item<CostumeOption>("upper_knight");
            _plain.CostumeType = _knight.CostumeType = CostumeType.Top;
            ShipCosmetics(_plain, _knight);
            string account = _session.SignIn();
            SceneAudio();

            // The customiser prefab as the start's main menu scene makes it (at the depth its screens config holds it),
            // instantiated and handed its data as the main menu builder does, under the hidden parent it is shown in.
            var prefab = StartPrefab<CustomiserScreenViewModel>("CustomiserPrefab");
            GameObject parent = Inactive("customise");
            CustomiserScreenViewModel screen = UnityEngine.Object.Instantiate(prefab, parent.transform);
            var character = new GameObject("character");
            _scene.Add(character);
            character.AddComponent<FallGuyPreviewEmoteHandler>();
            screen.SetData(new CustomiserScreenData(parent.AddComponent<PlinthController>(), character.AddComponent<Animator>(), Inactive("top bar")));
            // The profile the content names (the game's one profile asset) holds the signed-in player's loadout.
            var profile = (PlayerProfile)typeof(CustomiserScreenViewModel).GetField("_playerProfile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
            CustomisationSelections selections = profile.CustomisationSelections;
            profile.CustomisationSelections = CustomisationSelections.FromLoadoutDto(_services.PlayerCosmeticsService.Loadout, -1);
            try
            {
                parent.SetActive(true);
                EngineLoop.RunFrames(1);

                // The upper costume tab of the outfits; the player picks the knight, then leaves keeping it.
                screen.OpenCustomiserOption(CustomiserScreens.Outfits);
                OutfitMenuViewModel outfit = screen.GetComponentInChildren<OutfitMenuViewModel>(true);
                outfit.MoveToPage((int)OutfitMenuViewModel.OutfitSections.Upper);
                EngineLoop.RunFrames(1);
                var grid = (CustomiserGridOptionSelection)typeof(CustomiserSectionBase).GetField("_gridOptionSelection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(outfit.topCostumeSection);
                grid.OnGridOptionSelected.Invoke(outfit.topCostumeSection.Options.IndexOf(_knight));
                screen.DoExitSubMenu(true);
                Assert.Same(_knight, profile.CustomisationSelections.CostumeTopOption);
                Assert.True(RunFramesUntil(() => _server.SavedLoadout(account).Upper.Item.ContentId == "upper_knight"));
            }
            finally
            {
                parent.SetActive(false);
                profile.CustomisationSelections = selections;
            }
        }

        [Fact]
        public void TheStartsCustomiserOpensItsOutfitsWithThePadWhereAColourIsChosenAndSaved()
        {
            foreach (string id in new[] { "colour_pink", "colour_mint" }) _server.StarterItems.Add(new Grant("costumes_colour_schemes", id));
            _pink = Item<ColourOption>("colour_pink");
            _mint = Item<ColourOption>("colour_mint");
            ShipCosmetics(_pink, _mint);
            string account = _session.SignIn();
            SceneAudio();
            // The start's pad (the controller last used), the boot's input manager and the event system whose input module submits the selected button.
            var pad = new StartPad();
            pad.Press(Start.Pad.SubmitButton);
            var input = new BootInput();
            RewiredManager.Instance.ResetMapStackAndSetActive(RewiredManager.MenuControlMap, 0); // as the main menu state makes it
            var menu = Inactive("main menu").AddComponent<MainMenuManager>();
            FG.Common.ServiceLocator.Service<MainMenuManager>.Register(menu);
            // The customiser as the start's main menu makes it, shown and focused as its tab is switched to.
            GameObject parent = Inactive("customise");
            CustomiserScreenViewModel screen = UnityEngine.Object.Instantiate(StartPrefab<CustomiserScreenViewModel>("CustomiserPrefab"), parent.transform);
            var character = new GameObject("character");
            _scene.Add(character);
            character.AddComponent<FallGuyPreviewEmoteHandler>();
            screen.SetData(new CustomiserScreenData(parent.AddComponent<PlinthController>(), character.AddComponent<Animator>(), Inactive("top bar")));
            var profile = (PlayerProfile)typeof(CustomiserScreenViewModel).GetField("_playerProfile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
            CustomisationSelections selections = profile.CustomisationSelections;
            profile.CustomisationSelections = CustomisationSelections.FromLoadoutDto(_services.PlayerCosmeticsService.Loadout, -1);
            try
            {
                parent.SetActive(true);
                screen.OnGainFocus();
                EngineLoop.RunFrames(2);
                // Its button list, the outfits button selected: pressed, the outfits open on their colours.
                Assert.Equal(nameof(CustomiserSelectButtonsScreenViewModel.ShowOutfitsSubScreen) + "Button", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
                pad.Press(Start.Pad.SubmitButton);
                Assert.Equal(CustomiserScreens.Outfits, screen.CurrentScreen);
                // The stick onto the second colour, chosen; leaving keeps it, which saves it.
                pad.Press(Start.Pad.HorizontalAxis);
                pad.Press(Start.Pad.HorizontalAxis);
                pad.Press(Start.Pad.SubmitButton);
                screen.DoExitSubMenu(true);
                Assert.Same(_mint, profile.CustomisationSelections.ColourOption);
                Assert.True(RunFramesUntil(() => _server.SavedLoadout(account).ColourScheme.Item.ContentId == "colour_mint"));
            }
            finally
            {
                parent.SetActive(false);
                profile.CustomisationSelections = selections;
                pad.Dispose();
                input.Dispose();
            }
        }

        private sealed class NoLog : ILogger
        {
            public void Warning(object message) { }
            public void WarningFormat(string format, params object[] args) { }
            public void Error(object message) { }
            public void ErrorFormat(string format, params object[] args) { }
            public void ThrowException(Exception exception) { }
        }

        [Fact]
        public void ASaveTheServicesRefuseIsUndoneInTheProfile()
        {
            string account = OpenCustomiser();
            // The mint colour is refunded after the client listed it.
            _server.Revoke(account, "costumes_colour_schemes", "colour_mint");

            _screen.OpenCustomiserOption(CustomiserScreens.Outfits);
            Grid(_outfit.colourSection).OnGridOptionSelected.Invoke(_outfit.colourSection.Options.IndexOf(_mint));
            _screen.DoExitSubMenu(true);
            Assert.Same(_mint, _profile.CustomisationSelections.ColourOption);

            // The services refuse the save: the profile goes back to what was worn, which is still what the services hold.
            Assert.True(RunFramesUntil(() => _profile.CustomisationSelections.ColourOption == _pink));
            Assert.Same(_plain, _profile.CustomisationSelections.CostumeTopOption);
            Assert.Equal("colour_pink", _server.SavedLoadout(account).ColourScheme.Item.ContentId);
        }

        /// <summary>
        /// Signs in to the game services the start starts (its targets, its store and what a new account starts with),
        /// the game's content the start's content file; returns the account.
        /// </summary>
        private string SignInToTheStartsServices()
        {
            _session.Dispose();
            var settings = Start.StartSettings.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "settings"));
            settings.GameServicesPort = 0; // a free port
            _session = new ServicesSession(Start.Program.FindOrStartGameServices(settings));
            ParsingUtils.Init(new NoLog(), new Unity3dParsingUtilsAssert());
            var data = new FallGuysCMSData((Dictionary<string, object>)MiniJSON.Json.Deserialize(settings.Content), new NoLog(), new Unity3dParsingUtilsAssert(), null, false);
            CMSLoader loader = CMSLoader.Instance;
            if (loader == null)
            {
                GameObject go = Inactive("cms");
                _ownsContent = true;
                loader = go.AddComponent<CMSLoader>();
                typeof(CMSLoader).GetProperty("Instance").SetValue(null, loader);
            }
            else _previousContent = (loader.CMSData, loader.State);
            typeof(CMSLoader).GetProperty("CMSData").SetValue(loader, data);
            typeof(CMSLoader).GetProperty("State").SetValue(loader, CMSLoaderState.Ready);
            return _session.SignIn();
        }

        /// <summary>
        /// Signs in to the start's game services and opens the store from the main menu; returns the account and the
        /// bundles as the store screen lists them.
        /// </summary>
        private List<SymphonyStoreBundleData> OpenStore(out string account)
        {
            account = SignInToTheStartsServices();
            // The start's cosmetics manifest's store colours (the content's colours), and the rewards the CMS loader fills, in
            // which the store looks its items up.
            ShipCosmetics(Start.BootScene.ShopColours.Select(id =>
            {
                var colour = Item<ColourOption>(id);
                colour.SetCMSData(CMSLoader.Instance.CMSData.CustomiserColours[id]);
                return colour;
            }).ToArray());
            var rewards = ScriptableObject.CreateInstance<FG.Common.Definition.RewardsSO>();
            rewards.Init(CMSLoader.Instance.CMSData.Rewards);
            Fields.Set(GlobalGameStateClient.Instance, "_rewardsSO", rewards);
            // The main menu the store is opened from.
            GameObject mainMenu = Inactive("main menu");
            var menuManager = mainMenu.AddComponent<MainMenuManager>();
            var builder = mainMenu.AddComponent<MainMenuBuilder>();
            Fields.Set(builder, "_switchableView", mainMenu.AddComponent<SwitchableView>());
            Fields.Set(menuManager, "_mainMenuBuilder", builder);
            FG.Common.ServiceLocator.Service<MainMenuManager>.Register(menuManager);

            Await(_services.LoadSymphonyStoreService());
            SymphonyStorefrontData front = Assert.Single(SymphonyDataUtils.GetStorefronts(false));
            Assert.Equal("featured", front.StorefrontDto.Id);
            return Assert.Single(front.Sections).Bundles;
        }

        [Fact]
        public void TheStartsStoreListsItsTwoOffersAndTheKudosOneIsBoughtWithTheWallet()
        {
            MonoBehaviour[] singletons = MatchmakingPartyTests.Singletons();
            List<SymphonyStoreBundleData> bundles = OpenStore(out string account);
            Assert.Equal(new[] { "bundle_kudos", "bundle_iap" }, bundles.Select(b => b.BundleDto.BundleId));
            Assert.Equal((SymphonyStoreBundleData.CurrencyType.Kudos, 200), (bundles[0].Currency, bundles[0].Price));
            Assert.Equal(SymphonyStoreBundleData.CurrencyType.InAppPurchase, bundles[1].Currency);
            int kudos = _server.WalletAmount(account, "kudos");
            Assert.Equal(kudos, _services.PlayerWalletService.Wallet.Kudos);

            // The start's pad (the controller last used), the boot's input manager (its menu map active) and the event system.
            var pad = new StartPad();
            pad.Press(Start.Pad.SubmitButton);
            var input = new BootInput();
            RewiredManager.Instance.ResetMapStackAndSetActive(RewiredManager.MenuControlMap, 0);
            GameObject shop = Inactive("shop");
            shop.AddComponent<UnityEngine.UI.GraphicRaycaster>();
            var screens = new MatchmakingPartyTests.StartScreens(typeof(SymphonyStoreDefaultConfirmationScreen), typeof(PurchaseConfirmationScreenViewModel));
            try
            {
                // The store as the start's main menu makes it, in the shop's parent, shown and focused as its tab is switched to:
                // a tile per offer, the first highlighted; the stick moves to the other and back.
                var store = UnityEngine.Object.Instantiate(StartPrefab<SymphonyStoreManagerViewModel>("SymphonyStore"), shop.transform);
                shop.SetActive(true);
                store.OnGainFocus();
                Assert.True(RunFramesUntil(() => store.HasLoadedStore));
                SymphonyStoreBundleViewModel[] tiles = store.GetComponentsInChildren<SymphonyStoreBundleViewModel>();
                Assert.Equal(new[] { "bundle_kudos", "bundle_iap" }, tiles.Select(t => t.BundleData.BundleDto.BundleId));
                Assert.True(tiles[0].IsHighlighted);
                pad.Press(Start.Pad.HorizontalAxis);
                Assert.True(tiles[1].IsHighlighted && !tiles[0].IsHighlighted);
                pad.Press(Start.Pad.HorizontalAxis, value: -1f);
                Assert.True(tiles[0].IsHighlighted);

                // A submit opens the kudos offer's confirmation screen over the store (which loses focus, as the main menu's
                // does under it); its purchase button, then the confirmation popup's OK, buy it with kudos: the services take
                // the price and give the colour; the wallet shows what is left and the screen shows it owned.
                pad.Press(Start.Pad.SubmitButton);
                var screen = UIManager.Instance.GetScreen<SymphonyStoreDefaultConfirmationScreen>(ScreenStackType.Default);
                Assert.Same(tiles[0].BundleData, screen.BundleData);
                store.OnLoseFocus();
                pad.Press(Start.Pad.SubmitButton);
                Assert.NotNull(UIManager.Instance.GetScreen<PurchaseConfirmationScreenViewModel>(ScreenStackType.Popup));
                pad.Press(Start.Pad.SubmitButton);
                Assert.True(RunFramesUntil(() => screen.IsOwned && UIManager.Instance.GetScreen<PurchaseConfirmationScreenViewModel>(ScreenStackType.Popup) == null)); // the popup closed, its input maps given back
                Assert.Equal(kudos - 200, _server.WalletAmount(account, "kudos"));
                Assert.True(_server.Owns(account, "costumes_colour_schemes", Start.BootScene.ShopColours[0]));
                Assert.Equal(kudos - 200, _services.PlayerWalletService.Wallet.Kudos);
            }
            finally
            {
                // The store goes with its screens and the singletons it made still there.
                UnityEngine.Object.DestroyImmediate(shop);
                screens.Dispose();
                input.Dispose();
                pad.Dispose();
                foreach (MonoBehaviour made in MatchmakingPartyTests.Singletons().Except(singletons)) MatchmakingPartyTests.Forget(made);
            }

            // Not enough kudos left for a second one: no request is made and nothing changes.
            Assert.Null(_services.SymphonyStoreService.PurchaseBundle(bundles[0], null, _ => { }, e => { }, () => { }));
            Assert.Equal(kudos - 200, _server.WalletAmount(account, "kudos"));
        }

        [Fact]
        public void APurchaseTheServicesRefuseTakesNothingFromTheWallet()
        {
            List<SymphonyStoreBundleData> bundles = OpenStore(out string account);
            // Kudos spent on another device since the wallet was loaded, down to 100: the client still shows what it had.
            int kudos = _services.PlayerWalletService.Wallet.Kudos;
            _server.SpendElsewhere(account, "kudos", kudos - 100);

            Exception error = null;
            bool completed = false;
            Assert.NotNull(_services.SymphonyStoreService.PurchaseBundle(bundles[0], null, _ => { }, e => error = e, () => completed = true));
            Assert.True(RunFramesUntil(() => error != null || completed));
            Assert.Equal(GameServicesHost.NotEnoughCurrencyServerCode, Assert.IsType<global::Catapult.Network.Exceptions.ErrorResultException>(error).ServerCode);
            Assert.False(_services.SymphonyStoreService.TransactionInProgress);
            Assert.Equal(kudos, _services.PlayerWalletService.Wallet.Kudos);
            Assert.Equal(100, _server.WalletAmount(account, "kudos"));
            Assert.False(_server.Owns(account, "costumes_colour_schemes", Start.BootScene.ShopColours[0]));
        }

        [Fact]
        public void RealMoneyBundleIsRefusedAsUnpaidAndGivesNothing()
        {
            // The start's platform layer, with the platform's store, before the game services are created.
            using (new PlatformTests.StartedPlatform())
            {
                List<SymphonyStoreBundleData> bundles = OpenStore(out string account);
                SymphonyStoreBundleData realMoney = bundles.Single(b => b.BundleDto.BundleId == "bundle_iap");
                int kudos = _server.WalletAmount(account, "kudos");

                Exception error = null;
                int delivered = 0;
                Assert.NotNull(_services.SymphonyStoreService.PurchaseBundle(realMoney, null, _ => delivered++, e => error = e, () => { }));
                Assert.True(RunFramesUntil(() => error != null));
                // Nobody paid at the platform's checkout: the purchase is cancelled, nothing is given and no transaction stays open.
                Assert.IsType<BrisaRa.CatapultServices.Exceptions.TransactionCancelledException>(error);
                Assert.Equal(0, delivered);
                Assert.False(_services.SymphonyStoreService.TransactionInProgress);
                Assert.False(_server.Owns(account, "costumes_colour_schemes", Start.BootScene.ShopColours[1]));
                Assert.Equal(kudos, _server.WalletAmount(account, "kudos"));
            }
        }

        // A figure wearing a top, with a team colour set, put in a full costume: the top's renderers go with the top, so
        // none left destroyed is coloured when the team colour is applied to the full costume.
        [Fact]
        public void AFullCostumeInPlaceOfATopLeavesNoDestroyedTopRendererToColour()
        {
            MotorTests.EnsureGameState();
            var menu = new GameObject("menu");
            _scene.Add(menu);
            var figure = (MainMenuFallGuy)typeof(Start.MainMenuScene).GetMethod("PartyFigure", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { menu.transform, 4 });
            var handler = figure.GetComponent<FallguyCustomisationHandler>();
            CostumeOption Costume(string id, CostumeType type)
            {
                var costume = Item<CostumeOption>(id);
                costume.CostumeType = type;
                var prefab = Inactive(id);
                prefab.AddComponent<SkinnedMeshRenderer>().sharedMaterial = new Material(new Shader { name = "costume" });
                string guid = Guid.NewGuid().ToString("N");
                costume.costumePrefabReference = new UnityEngine.AddressableAssets.AssetReference(guid);
                UnityEngine.AddressableAssets.AddressableContent.Register(guid, prefab);
                return costume;
            }
            handler.SetCostumeTeamColours(Color.red);
            handler.UpdateCostumeOption(Costume("upper_knight", CostumeType.Top));
            Assert.True(RunFramesUntil(() => handler.CurrentTopCostume != null));
            Assert.Single(handler.TopRenderers);

            CostumeOption full = Costume("full_knight", CostumeType.Full);
            handler.UpdateCostumeOption(full);
            Assert.True(RunFramesUntil(() => full.IsLoaded));
            Assert.Null(handler.CurrentTopCostume);
            Assert.Empty(handler.TopRenderers);
        }

        // The main menu's camera extension set up where no main menu manager is registered wakes and goes without an
        // exception.
        [Fact]
        public void MainMenuCameraExtensionWithoutAMainMenuManagerWakesAndIsDestroyedWithoutAnException()
        {
            var exceptions = new List<string>();
            Application.LogCallback logged = (message, stack, type) => { if (type == LogType.Exception) exceptions.Add(message); };
            Application.logMessageReceived += logged;
            try
            {
                Assert.False(FG.Common.ServiceLocator.Service<MainMenuManager>.Exists);
                var view = Inactive("top bar");
                // The engine's serializer leaves an empty view list, never a missing one.
                Fields.Set(view.AddComponent<SwitchableView>(), "_views", new GameObject[0]);
                view.AddComponent<SwitchableViewExtension_MainMenuVCam>();
                view.SetActive(true);
                UnityEngine.Object.DestroyImmediate(view);
                Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
            }
            finally
            {
                Application.logMessageReceived -= logged;
            }
        }

        [Fact]
        public void TheStartsMainMenuSelectsPlayAsItGainsFocusAndItsLiveEventTabCollectsTheMilestoneWithThePadOnce()
        {
            MonoBehaviour[] singletons = MatchmakingPartyTests.Singletons();
            string account = SignInToTheStartsServices();
            // The content as the client has it from the services (the live events manager takes their updates only then),
            // and the start's currencies, in which the reward popup looks the kudos up.
            typeof(CMSLoader).GetProperty("State").SetValue(CMSLoader.Instance, CMSLoaderState.FromServer);
            var common = ScriptableObject.CreateInstance<CommonConfig>();
            common.currencies = Start.BootScene.Currencies();
            common.BuildItemDatabaseUsingId();
            SceneAudio();
            // The start's pad (the controller last used), the boot's input manager (its menu map active) and the event system.
            var pad = new StartPad();
            pad.Press(Start.Pad.SubmitButton);
            var input = new BootInput();
            RewiredManager.Instance.ResetMapStackAndSetActive(RewiredManager.MenuControlMap, 0);
            FG.Common.ServiceLocator.Service<MainMenuManager>.Register(Inactive("main menu manager").AddComponent<MainMenuManager>());
            PartyStateManager previousParty = PartyStateManager.Instance;
            typeof(PartyStateManager).GetProperty("Instance").SetValue(null, Inactive("party").AddComponent<PartyStateManager>()); // in no party
            ConnectEvent connect = null;
            var connectHandle = Events.Broadcaster.Instance.Register<ConnectEvent>(e => connect = e);
            Events.EventSystem.Handle? claimedHandle = null;
            var screens = new MatchmakingPartyTests.StartScreens(typeof(LoadingSpinnerScreenViewModel), typeof(ScrimViewModel), typeof(Prefab_UI_RewardDirect));
            GameObject parent = Inactive("menu");
            try
            {
                // The main menu as the start makes it, shown as its scene loads, under the terms and the title screen; the
                // selection cleared (as the party panel's set-up clears it) by the time it shows after the sign-in. As it gains
                // focus, play is selected: the pad's submit plays.
                var menu = UnityEngine.Object.Instantiate(StartPrefab<MainMenuViewModel>("MainMenuPrefab"), parent.transform);
                parent.SetActive(true);
                EngineLoop.RunFrames(2);
                // A show chosen, as the shows manager tells of the show selector's choice (play can be pressed only then).
                Events.Broadcaster.Instance.Broadcast(new ShowSelectedChanged { ShowDefs = new Dictionary<ShowData, bool> { [new ShowData { ShowSelectorShow = new ShowSelectorShow(CMSLoader.Instance.CMSData.Shows["show_solo"], DateTime.UtcNow, DateTime.UtcNow.AddDays(1)) }] = true } });
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
                menu.OnGainFocus();
                EngineLoop.RunFrames(1);
                Assert.Equal(nameof(MainMenuViewModel.OnConnectButtonPressed) + "Button", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject?.name);
                pad.Press(Start.Pad.SubmitButton);
                Assert.True(RunFramesUntil(() => connect != null));
                menu.OnLoseFocus();
                menu.gameObject.SetActive(false);

                // The live-event tab's screen as the start's main menu makes it, with the event the sign-in loaded, focused as
                // its tab is switched to: the milestone is listed, next to be claimed.
                _ = BrisaRa.LiveEvents.LiveEventsManager.Instance;
                Await(_services.LiveEventsService.TryRefreshLiveEvents());
                var screen = UnityEngine.Object.Instantiate(StartPrefab<LiveEventsScreenViewModel>("LiveEventsScreenPrefab"), parent.transform);
                screen.SetPlinthController(StartPrefab<PlinthController>("PlinthController"));
                screen.SetData(null);
                screen.OnGainFocus();
                LiveEventsContainerViewModel milestone = null;
                Assert.True(RunFramesUntil(() => (milestone = screen.GetComponentInChildren<LiveEventsContainerViewModel>()) is { IsNextToBeClaimed: true }));
                int kudos = _server.WalletAmount(account, "kudos");
                Assert.Equal(kudos, _services.PlayerWalletService.Wallet.Kudos);

                // A submit collects it: 100 kudos on the services and the client, and its reward popup, whose continue, selected
                // as it shows, the next submit presses. The screen loses focus as the loading spinner shown over it takes it (as
                // the main menu's does under it), and gains it again as the popup goes.
                claimedHandle = Events.Broadcaster.Instance.Register<BrisaRa.LiveEvents.MilestoneRewardClaimedEvent>(_ => screen.OnLoseFocus());
                pad.Press(Start.Pad.SubmitButton);
                Assert.True(RunFramesUntil(() => milestone.IsClaimed && _services.PlayerWalletService.Wallet.Kudos == kudos + 100));
                Assert.Equal(kudos + 100, _server.WalletAmount(account, "kudos"));
                Prefab_UI_RewardDirect popup = null;
                Assert.True(RunFramesUntil(() => (popup = UIManager.Instance.GetScreen<Prefab_UI_RewardDirect>(ScreenStackType.Popup)) != null));
                GameObject continueButton = popup.GetComponentInChildren<UnityEngine.UI.Button>(true).gameObject;
                bool hidden = false;
                Assert.True(RunFramesUntil(() => (hidden |= !continueButton.activeInHierarchy) && continueButton.activeInHierarchy)); // its buttons hidden until the reward is shown
                Assert.Same(continueButton, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
                pad.Press(Start.Pad.SubmitButton);
                Assert.True(RunFramesUntil(() => popup == null));
                screen.OnGainFocus();
                EngineLoop.RunFrames(1);

                // A second submit on it claims nothing more: it previews the reward.
                pad.Press(Start.Pad.SubmitButton);
                EngineLoop.RunFrames(30);
                Assert.True(screen.IsMilestoneRewardPreviewActive);
                Assert.Equal(kudos + 100, _server.WalletAmount(account, "kudos"));
                Assert.Equal(kudos + 100, _services.PlayerWalletService.Wallet.Kudos);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(parent);
                screens.Dispose();
                input.Dispose();
                pad.Dispose();
                Events.Broadcaster.Instance.Deregister(connectHandle);
                Events.Broadcaster.Instance.Deregister(claimedHandle);
                typeof(PartyStateManager).GetProperty("Instance").SetValue(null, previousParty);
                ScriptableObject.CreateInstance<CommonConfig>().BuildItemDatabaseUsingId();
                foreach (MonoBehaviour made in MatchmakingPartyTests.Singletons().Except(singletons)) MatchmakingPartyTests.Forget(made);
            }
        }

        [Fact]
        public void TheStartsSeasonTabShowsTheSeasonScreenWithTheAccountsTier()
        {
            MonoBehaviour[] singletons = MatchmakingPartyTests.Singletons();
            SignInToTheStartsServices();
            SceneAudio();
            GameObject parent = Inactive("seasons");
            try
            {
                // The season screens as the start's main menu makes them, handed their data as the main menu builder does,
                // under the hidden parent the season tab shows.
                var ranks = UnityEngine.Object.Instantiate(StartPrefab<SeasonCrownRanksScreenManager>("SeasonCrownRanksScreenPrefab"), parent.transform);
                SeasonScreenViewModel screen = ranks._seasonScreenManager.GetComponentInChildren<SeasonScreenViewModel>(true);
                screen.SetData(new SeasonScreenViewModel.Data { PlinthController = parent.AddComponent<PlinthController>() });
                parent.SetActive(true);
                EngineLoop.RunFrames(2);

                // The season screen, not coming soon, of a season still running (its times the content's), with the account's one fame tier.
                Assert.True(screen.isActiveAndEnabled && screen.ShouldShowSeasonScreen);
                Assert.False(screen.WaitingToRefreshSeason);
                var tier = Assert.Single(screen.GetComponentInChildren<SeasonScreenRewardsScrollViewModel>(true).FameTiers);
                Assert.Equal(100, tier.SeasonFameTierDto.FameRequired);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(parent);
                foreach (MonoBehaviour made in MatchmakingPartyTests.Singletons().Except(singletons)) MatchmakingPartyTests.Forget(made);
            }
        }

        [Fact]
        public void TheStartsChallengesButtonOpensTheChallengesScreenWithThePadListingTheSignInChallengeAndBackLeavesIt()
        {
            MonoBehaviour[] singletons = MatchmakingPartyTests.Singletons();
            // The challenges manager, made before the sign-in as the start's boot makes it, takes the challenges the login loads.
            new GameObject("CatapultServicesManager").AddComponent<BrisaRa.Challenges.ChallengesManager>();
            SignInToTheStartsServices();
            // The start's pad (the controller last used), the boot's input manager (its menu map active), the event system and the screens.
            var pad = new StartPad();
            pad.Press(Start.Pad.SubmitButton);
            var input = new BootInput();
            typeof(RewiredManager).GetProperty(nameof(RewiredManager.RewiredEnabled)).SetValue(RewiredManager.Instance, true); // as its start sets it in a client
            RewiredManager.Instance.ResetMapStackAndSetActive(RewiredManager.MenuControlMap, 0);
            var screens = new MatchmakingPartyTests.StartScreens(typeof(BrisaRa.Challenges.ChallengesScreenViewModel));
            // The main menu: its manager with its builder, top bar, background and plinth; the party manager the boot loads (never started).
            GameObject scene = Inactive("main menu");
            var menuManager = scene.AddComponent<MainMenuManager>();
            var builder = scene.AddComponent<MainMenuBuilder>();
            typeof(MainMenuBuilder).GetProperty(nameof(MainMenuBuilder.TopBar)).SetValue(builder, Inactive("top bar", scene).AddComponent<TopBarViewModel>());
            Fields.Set(menuManager, "_mainMenuBuilder", builder);
            Fields.Set(menuManager, "_mainMenuBackgroundViewModel", scene.AddComponent<MainMenuBackgroundViewModel>());
            Fields.Set(menuManager, "_plinthController", scene.AddComponent<PlinthController>());
            FG.Common.ServiceLocator.Service<MainMenuManager>.Register(menuManager);
            PartyStateManager previousParty = PartyStateManager.Instance;
            typeof(PartyStateManager).GetProperty("Instance").SetValue(null, scene.AddComponent<PartyStateManager>());
            // The navigation overlay and the main menu's view as the start's main menu makes them, the view shown and focused.
            var overlay = UnityEngine.Object.Instantiate(StartPrefab<NavigationOverlayManager>("NavigationOverlay"));
            overlay.Init();
            GameObject parent = Inactive("main menu UI");
            var menu = UnityEngine.Object.Instantiate(StartPrefab<MainMenuViewModel>("MainMenuPrefab"), parent.transform);
            typeof(MainMenuBuilder).GetProperty(nameof(MainMenuBuilder.MainMenuViewModel)).SetValue(builder, menu);
            try
            {
                parent.SetActive(true);
                menu.OnGainFocus();
                EngineLoop.RunFrames(2);
                // Right of play, past the show selector's button, the challenges' button: pressed, the challenges screen
                // opens over the hidden menu, on the group's tab, listing the sign-in challenge completed, with its reward.
                pad.Press(Start.Pad.HorizontalAxis);
                pad.Press(Start.Pad.HorizontalAxis);
                Assert.Equal("ChallengesButton", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
                pad.Press(Start.Pad.SubmitButton);
                var screen = UIManager.Instance.GetScreen<BrisaRa.Challenges.ChallengesScreenViewModel>(ScreenStackType.Default);
                Assert.NotNull(screen);
                Assert.False(menu.gameObject.activeSelf);
                Assert.Equal("daily", Assert.Single(screen.ChallengeGroups).DataDto.ChallengeGroupContentId);
                var entry = Assert.Single(screen.GetComponentsInChildren<BrisaRa.Challenges.ChallengesEntryViewModel>());
                Assert.Equal("challenge_sign_in", entry.Challenge.ChallengeId);
                Assert.True(entry.Challenge.IsCompleted && entry.IsProgressCompleted);
                Assert.Equal(50, entry.Challenge.DataCMS.Reward.Contents.GetItemQuantity(RewardItem.RewardItemGroup.currencies, "kudos"));
                // The pad's back closes it: the main menu again, the stick moving on from the challenges' button.
                pad.Press(Start.Pad.BackButton);
                Assert.True(RunFramesUntil(() => UIManager.Instance.GetScreen<BrisaRa.Challenges.ChallengesScreenViewModel>(ScreenStackType.Default) == null));
                Assert.True(menu.isActiveAndEnabled);
                pad.Press(Start.Pad.HorizontalAxis);
                Assert.Equal(nameof(MainMenuViewModel.OnConnectButtonPressed) + "Button", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(parent);
                UnityEngine.Object.DestroyImmediate(overlay.gameObject);
                typeof(PartyStateManager).GetProperty("Instance").SetValue(null, previousParty);
                screens.Dispose();
                input.Dispose();
                pad.Dispose();
                foreach (MonoBehaviour made in MatchmakingPartyTests.Singletons().Except(singletons)) MatchmakingPartyTests.Forget(made);
            }
        }
    }
}
