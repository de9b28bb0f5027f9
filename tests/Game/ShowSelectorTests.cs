using System.Linq;
using System.Reflection;
using BrisaRa;
using BrisaRa.ShowSelector;
using BrisaRa.UI;
using FallGuys.Lobby.Protocol.Client;
using FG.Common;
using FG.Common.CMS;
using FG.Common.UI;
using UnityEngine;
using Xunit;
using static Tests.Game.ServicesSession;
using static Tests.UI.Fields;

namespace Tests.Game
{
    /// <summary>The main menu's show selector into a private lobby (the sign-in and services of MatchmakingPartyTests).</summary>
    public sealed partial class MatchmakingPartyTests
    {
        [Fact]
        public void TheStartsPlayWaitsForAShowAndTheShowSelectorIsLeftWithThePadsBackAndTheSecondShowChosenWithThePadIsTheMainMenusShowWhichPlays()
        {
            MonoBehaviour[] singletons = Singletons();
            // A player the show selector is on for (its target met, as the start's services meet it).
            PropertyInfo[] targets = typeof(PlayerTargetSettings).GetProperties(BindingFlags.Static | BindingFlags.Public);
            object[] previousTargets = targets.Select(t => t.GetValue(null)).ToArray();
            _server.TargetsMet.Add("settings_global.show_selector_enabled");
            SignIn();
            // The start's content and the party manager the boot loads (not started).
            var content = new StartContent();
            var party = new GameObject("party");
            party.SetActive(false);
            typeof(PartyStateManager).GetProperty("Instance").SetValue(null, party.AddComponent<PartyStateManager>());
            var pad = new StartPad();
            pad.Press(Start.Pad.SubmitButton);
            var input = new BootInput();
            typeof(RewiredManager).GetProperty(nameof(RewiredManager.RewiredEnabled)).SetValue(RewiredManager.Instance, true);
            RewiredManager.Instance.ResetMapStackAndSetActive(RewiredManager.MenuControlMap, 0);
            // The main menu manager (not started, so its show selector's opening routine does not run) and its builder's top
            // bar and lobby/show selector part as the start's main menu makes them, the part made under the builder's hidden
            // view: the main menu and the show selector in the part's switchable view, its focus handler following it.
            var menu = new GameObject("main menu");
            menu.SetActive(false);
            var manager = menu.AddComponent<MainMenuManager>();
            FG.Common.ServiceLocator.Service<MainMenuManager>.Register(manager, true);
            var builder = menu.AddComponent<MainMenuBuilder>();
            Set(manager, "_mainMenuBuilder", builder);
            var topBar = Object.Instantiate((TopBarViewModel)typeof(Start.MainMenuScene).GetMethod("Screen", BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(typeof(TopBarViewModel)).Invoke(null, null));
            typeof(MainMenuBuilder).GetProperty(nameof(MainMenuBuilder.TopBar)).SetValue(builder, topBar);
            var partPrefab = CustomiserStoreTests.StartPrefab<MainMenuLobbyShowSelectorViewModel>("_mainMenuUIParent");
            object focus = typeof(MainMenuLobbyShowSelectorViewModel).GetField("_focusHandler", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(partPrefab);
            Set(focus, "_focusableViewModels", new FocusableViewModel[3]);
            Set(focus, "_switchableView", partPrefab.SwitchableView);
            var builderView = new GameObject("builder");
            builderView.SetActive(false);
            var part = Object.Instantiate(partPrefab, builderView.transform);
            Set(builder, "_mainMenuUIParent", part);
            ConnectEvent connect = null;
            var handle = Events.Broadcaster.Instance.Register<ConnectEvent>(e => connect = e);
            try
            {
                part.Init(manager);
                MainMenuViewModel main = part.CreateMainScreen(CustomiserStoreTests.StartPrefab<MainMenuViewModel>("MainMenuPrefab"));
                part.CreateShowSelectorScreen(CustomiserStoreTests.StartPrefab<ShowSelectorViewModel>("ShowSelectorPrefab"));
                part.InitSwitchableView();
                builderView.SetActive(true);
                part.OnGainFocus();
                EngineLoop.RunFrames(1); // the menu's objects start
                var current = main.GetComponentInChildren<CurrentSelectedShowViewModel>();
                // No show is chosen yet (the selector on, a new player has none): play, selected, can't be pressed.
                pad.Press(Start.Pad.SubmitButton);
                EngineLoop.RunFrames(60);
                Assert.Null(connect);
                // Right onto the show selector button, whose submit opens the show selector; the pad's back returns to the main
                // menu and its top bar.
                pad.Press(Start.Pad.HorizontalAxis);
                pad.Press(Start.Pad.SubmitButton);
                Assert.Equal((int)MainMenuLobbyShowSelectorViewModel.MenuScreens.ShowSelector, part.SwitchableView.CurrentViewIndex);
                Assert.False(topBar.gameObject.activeSelf);
                pad.Press(Start.Pad.BackButton);
                Assert.Equal((int)MainMenuLobbyShowSelectorViewModel.MenuScreens.Main, part.SwitchableView.CurrentViewIndex);
                Assert.True(topBar.gameObject.activeSelf);
                // Opened again, its shows tab lists the content's two shows, the first selected; the stick moves to the second and
                // a submit chooses it: the selector leaves, and the main menu's current show is the second.
                pad.Press(Start.Pad.HorizontalAxis);
                pad.Press(Start.Pad.SubmitButton);
                Assert.Equal(new[] { "show_solo", "show_classic" }, part.GetComponentsInChildren<ShowSelectorShowTileViewModel>().Select(t => t.Show.ShowSelectorShow.Id));
                pad.Press(Start.Pad.HorizontalAxis);
                pad.Press(Start.Pad.SubmitButton);
                Assert.Equal((int)MainMenuLobbyShowSelectorViewModel.MenuScreens.Main, part.SwitchableView.CurrentViewIndex);
                Assert.Equal(new[] { "show_classic" }, MatchmakingUtils.BuildListOfSelectedShowIds());
                Assert.Equal("Classic Show", current.CurrentSelectedShowName);
                // Play, selected again as the menu shows, now plays.
                pad.Press(Start.Pad.SubmitButton);
                Assert.True(RunFramesUntil(() => connect != null));
            }
            finally
            {
                Events.Broadcaster.Instance.Deregister(handle);
                Object.DestroyImmediate(builderView);
                Object.DestroyImmediate(topBar.gameObject);
                FG.Common.ServiceLocator.Service<MainMenuManager>.Unregister(null, true);
                Object.DestroyImmediate(menu);
                input.Dispose();
                pad.Dispose();
                typeof(PartyStateManager).GetProperty("Instance").SetValue(null, null);
                Object.DestroyImmediate(party);
                content.Dispose();
                for (int i = 0; i < targets.Length; i++) targets[i].SetValue(null, previousTargets[i]);
                foreach (MonoBehaviour made in Singletons().Except(singletons)) Forget(made);
            }
        }

        [Fact]
        public void TheStartsShowSelectorJoinsAPrivateLobbyByTheCodeTypedWithThePad()
        {
            MonoBehaviour[] singletons = Singletons();
            string me = SignIn();
            string code = _server.CreateLobbyAs("host", LobbyType.Private);
            var scene = new PrivateLobbyScene();
            var content = new StartContent();
            // The start's pad (the controller last used), the boot's input manager (its menu map active) and the event system.
            var pad = new StartPad();
            pad.Press(Start.Pad.SubmitButton);
            var input = new BootInput();
            typeof(RewiredManager).GetProperty(nameof(RewiredManager.RewiredEnabled)).SetValue(RewiredManager.Instance, true); // as its start sets it in a client
            RewiredManager.Instance.ResetMapStackAndSetActive(RewiredManager.MenuControlMap, 0);
            ConnectEvent connect = null;
            var handle = Events.Broadcaster.Instance.Register<ConnectEvent>(e => connect = e);
            var parent = new GameObject("show selector parent");
            try
            {
                using (new StartScreens(typeof(ModalMessageWithInputFieldViewModel)))
                {
                    // The show selector as the start's main menu makes it, shown and focused as the menu displays it.
                    var selector = Object.Instantiate(CustomiserStoreTests.StartPrefab<ShowSelectorViewModel>("ShowSelectorPrefab"), parent.transform);
                    EngineLoop.RunFrames(2);
                    selector.OnGainFocus();
                    EngineLoop.RunFrames(1); // its buttons take no press on the frame they first update
                    // The shoulder button steps to the private lobbies tab, whose join button opens the code popup.
                    pad.Press(Start.Pad.PreviousTabButton);
                    Assert.True(selector.GetComponentInChildren<ShowSelectorPrivateLobbiesTabViewModel>().isActiveAndEnabled);
                    pad.Press(Start.Pad.SubmitButton);
                    var popup = Assert.IsType<ModalMessageWithInputFieldViewModel>(PopupManager.Instance.ActivePopup);
                    var field = (TMPro.TMP_InputField)typeof(ModalMessageWithInputFieldViewModel).GetField("_inputField", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popup);
                    // Five letters leave OK disabled; the code, typed in full, is joined.
                    field.text = code.Substring(1);
                    pad.Press(Start.Pad.SubmitButton);
                    Assert.Null(connect);
                    field.text = code;
                    EngineLoop.RunFrames(1); // the popup enables OK as it updates
                    pad.Press(Start.Pad.SubmitButton);
                    Assert.NotNull(connect);
                    Assert.True(RunFramesUntil(() => PopupManager.Instance.ActivePopup == null)); // closed, its input maps given back
                }
                // The main menu state answers the connect with the private lobby state for the code: the lobby is joined.
                Assert.Equal((ShowsManager.GameMode.PrivateLobby, false, code), (ShowsManager.Instance.SelectedGameMode, ShowsManager.Instance.CreatePrivateLobbyAsHost, ShowsManager.Instance.PrivateLobbyEntryCode));
                scene.Enter(new StatePrivateLobby(scene.StateMachine, default, ShowsManager.Instance.CreatePrivateLobbyAsHost, ShowsManager.Instance.PrivateLobbyEntryCode));
                Assert.True(RunFramesUntil(() => _services.LobbyService.IsInLobby));
                Assert.Equal(new[] { "host", me }, _server.GetLobbyState(code).Members.Select(m => m.Id));
            }
            finally
            {
                Events.Broadcaster.Instance.Deregister(handle);
                Object.DestroyImmediate(parent);
                input.Dispose();
                pad.Dispose();
                content.Dispose();
                scene.Dispose();
                ShowsManager.Instance.SetSelectedGameModeToPublic();
                foreach (MonoBehaviour made in Singletons().Except(singletons)) Forget(made);
            }
        }

        [Fact]
        public void APressHeldForSixFramesOpensTheCodePopupOnceAndThePadsBackClosesIt()
        {
            MonoBehaviour[] singletons = Singletons();
            var content = new StartContent();
            var pad = new StartPad();
            pad.Press(Start.Pad.SubmitButton);
            var input = new BootInput();
            typeof(RewiredManager).GetProperty(nameof(RewiredManager.RewiredEnabled)).SetValue(RewiredManager.Instance, true);
            RewiredManager.Instance.ResetMapStackAndSetActive(RewiredManager.MenuControlMap, 0);
            ConnectEvent connect = null;
            var handle = Events.Broadcaster.Instance.Register<ConnectEvent>(e => connect = e);
            var parent = new GameObject("show selector parent");
            try
            {
                using (new StartScreens(typeof(ModalMessageWithInputFieldViewModel)))
                {
                    var selector = Object.Instantiate(CustomiserStoreTests.StartPrefab<ShowSelectorViewModel>("ShowSelectorPrefab"), parent.transform);
                    EngineLoop.RunFrames(2);
                    selector.OnGainFocus();
                    EngineLoop.RunFrames(1);
                    pad.Press(Start.Pad.PreviousTabButton);
                    var lobbies = selector.GetComponentInChildren<ShowSelectorPrivateLobbiesTabViewModel>();
                    int opened = 0;
                    lobbies.GetComponentInChildren<UnityEngine.UI.Button>().onClick.AddListener(() => opened++);
                    // The join button's submit, held across the frame the popup's input map comes in, opens one popup.
                    pad.Press(Start.Pad.SubmitButton, 6);
                    Assert.Equal(1, opened);
                    Assert.IsType<ModalMessageWithInputFieldViewModel>(PopupManager.Instance.ActivePopup);
                    selector.OnLoseFocus(); // the popup takes the focus from the menu, as the UI manager hands it on
                    // The pad's back cancels it: the show selector's private lobbies tab again, no lobby joined.
                    pad.Press(Start.Pad.BackButton, 6);
                    Assert.True(RunFramesUntil(() => PopupManager.Instance.ActivePopup == null));
                    selector.OnGainFocus();
                    Assert.True(lobbies.isActiveAndEnabled);
                    Assert.Null(connect);
                    // Its join button selected again, a submit opens the popup again.
                    pad.Press(Start.Pad.SubmitButton);
                    Assert.Equal(2, opened);
                    Assert.IsType<ModalMessageWithInputFieldViewModel>(PopupManager.Instance.ActivePopup);
                    selector.OnLoseFocus();
                    pad.Press(Start.Pad.BackButton);
                    Assert.True(RunFramesUntil(() => PopupManager.Instance.ActivePopup == null));
                }
            }
            finally
            {
                Events.Broadcaster.Instance.Deregister(handle);
                Object.DestroyImmediate(parent);
                input.Dispose();
                pad.Dispose();
                content.Dispose();
                foreach (MonoBehaviour made in Singletons().Except(singletons)) Forget(made);
            }
        }

        // Content whose show selector settings' schedule has ended, so that none is active (as between two of them), still
        // has its shows built: the shows manager lists the content's two shows.
        [Fact]
        public void ContentWithNoShowSelectorSettingsActiveStillListsItsShows()
        {
            MonoBehaviour[] singletons = Singletons();
            const string always = "\"item_id\": \"show_selector\" }, \"config\": {}";
            string json = StartContentJson();
            Assert.Contains(always, json);
            json = json.Replace(always, "\"item_id\": \"show_selector\" }, \"config\": { \"starts_at\": \"2020-01-01T00:00:00Z\", \"ends_at\": \"2021-01-01T00:00:00Z\" }");
            ShowsManager.Instance.ShowsDefCache.Clear();
            var content = new StartContent(json);
            try
            {
                Assert.Equal(new[] { "show_solo", "show_classic" }, ShowsManager.Instance.ShowsDefCache.Select(s => s.ShowSelectorShow.Id));
            }
            finally
            {
                content.Dispose();
                foreach (MonoBehaviour made in Singletons().Except(singletons)) Forget(made);
            }
        }

        private static string StartContentJson() => System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "settings", "content.json"));

        /// <summary>
        /// The start's content (or the json given) as the CMS loader loads it, the shows manager (made first, as the boot makes it) building the
        /// show selector's page from it; the loader, the content's settings and the shows chosen are put back on Dispose.
        /// </summary>
        private sealed class StartContent : System.IDisposable
        {
            private readonly CMSLoader _previousLoader = CMSLoader.Instance;
            private readonly object[] _contentStatics = s_ContentStatics.Select(f => f.GetValue(null)).ToArray();
            private readonly GameObject _scene = new GameObject("content");

            public StartContent(string json = null)
            {
                _ = ShowsManager.Instance;
                LoadContent(_scene, json ?? StartContentJson());
            }

            public void Dispose()
            {
                ShowsManager.Instance.SelectedShowDef.Clear();
                Object.DestroyImmediate(_scene);
                typeof(CMSLoader).GetProperty("Instance").SetValue(null, _previousLoader);
                for (int i = 0; i < s_ContentStatics.Length; i++) s_ContentStatics[i].SetValue(null, _contentStatics[i]);
            }
        }
    }
}
