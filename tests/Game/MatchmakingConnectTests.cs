using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrisaRa;
using BrisaRa.CatapultServices;
using BrisaRa.Qos;
using BrisaRa.UI.Core;
using FG.Common;
using FG.Common.CMS;
using UnityEngine;
using Xunit;
using static Tests.Game.ServicesSession;
using static Tests.UI.Fields;

namespace Tests.Game
{
    /// <summary>Matchmaking for a chosen show on to the game server's admission (the sign-in and services of MatchmakingPartyTests).</summary>
    public sealed partial class MatchmakingPartyTests
    {
        [Fact]
        public void AChosenShowIsMatchmadeAndTheClientIsAdmittedToTheGameServerWithItsEntryToken()
        {
            Start.LocalGameServer gameServer = null;
            var admitted = new List<OnSuccessfulLogin>();
            var handle = Events.Broadcaster.Instance.Register<OnSuccessfulLogin>(admitted.Add);
            try
            {
                MatchmakeTheChosenShow(() => admitted.Count > 0, account =>
                {
                    Assert.Equal(GameMessageServerConnectedClient.EnumConnectionResponse.ECT_SUCCESSFUL_PARTICIPANT, admitted[0].successMessage.ResponseCode);
                    Assert.Equal((GlobalGameStateClient.Instance.LastConnectedEntryToken, account), Assert.Single(gameServer.Host.Admitted));
                }, () => gameServer = StartGameServer());
            }
            finally
            {
                Events.Broadcaster.Instance.Deregister(handle);
            }
        }

        [Fact]
        public void ANewPlayerChoosesARegionInThePopupWithThePadAndIsMatchmadeThereAndAdmitted()
        {
            Start.LocalGameServer gameServer = null;
            // The start's pad and the event system the boot's input manager makes, whose input module submits the selected button.
            var pad = new StartPad();
            pad.Joystick.SetValue(Start.Pad.SubmitButton, 1f); // the pad is the controller last used (it took the player to the menu)
            pad.Joystick.SetValue(Start.Pad.SubmitButton, 0f);
            var events = new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem), typeof(Rewired.Integration.UnityUI.RewiredStandaloneInputModule));
            // The player's presses once the region popup shows: right (the content's second region), let go, then submit.
            var presses = new Queue<(int Element, float Value)>(new[] { (Start.Pad.HorizontalAxis, 1f), (Start.Pad.HorizontalAxis, 0f), (Start.Pad.SubmitButton, 1f), (Start.Pad.SubmitButton, 0f) });
            int shownFrames = 0; // the popup's map, enabled as it shows, gives its actions from the next frame
            try
            {
                using (new StartScreens(typeof(BrisaRa.UI.ModalMessageWithOptionSelectionPopupViewModel)))
                    MatchmakeTheChosenShow(() =>
                    {
                        if (BrisaRa.UI.PopupManager.Instance.ActivePopup is BrisaRa.UI.ModalMessageWithOptionSelectionPopupViewModel && presses.Count > 0 && shownFrames++ > 0)
                            pad.Joystick.SetValue(presses.Peek().Element, presses.Dequeue().Value);
                        // Admitted, and the closed popup gone.
                        return gameServer.Host?.Admitted.Count > 0 && BrisaRa.UI.PopupManager.Instance.ActivePopup == null;
                    }, account =>
                    {
                        // The choice is kept in the player's settings, and matchmaking went on in that region.
                        var saved = new GraphicsSettings(null);
                        saved.LoadSettings();
                        Assert.Equal("region_north_america", saved.ServerRegionCmsId);
                        Assert.Equal("north-america", GlobalGameStateClient.Instance.MatchmakingRegionId);
                        Assert.Equal(account, Assert.Single(gameServer.Host.Admitted).Account);
                        GlobalGameStateClient.Instance.PlayerProfile.GraphicsSettings.ServerRegionCmsId = null;
                        GlobalGameStateClient.Instance.PlayerProfile.GraphicsSettings.SaveSettings();
                    }, () => gameServer = StartGameServer(), firstStart: true);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(events);
                pad.Dispose();
            }
        }

        [Fact]
        public void TwoMessagePopupsShownOneAfterTheOther_EachSelectItsOwnOkButton_WhichThePadsSubmitPresses()
        {
            // The event system the pad's submit goes through, and the boot's input manager, whose popup map a popup makes the
            // active one.
            using (new BootInput())
            {
                // Each copy of the start's popup selects its own OK button as it shows (the first copy's trigger list is not the
                // prefab's), so the submit closes each.
                using (new StartScreens(typeof(BrisaRa.UI.ModalMessagePopupViewModel)))
                    for (int shown = 1; shown <= 2; shown++)
                    {
                        bool closed = false;
                        Assert.True(BrisaRa.UI.PopupManager.Instance.Show(BrisaRa.UI.PopupInteractionType.Info, new BrisaRa.UI.ModalMessageData { Title = "lobby_left_title", Message = "lobby_left_unknown_reason_message", OnClosed = _ => closed = true }));
                        GameObject popup = BrisaRa.UI.PopupManager.Instance.ActivePopup.gameObject;
                        Assert.True(RunFramesUntil(() => UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject is GameObject ok && ok != null
                            && ok.name == "_buttonOK" && ok.transform.IsChildOf(popup.transform)), "popup " + shown);
                        UnityEngine.EventSystems.ExecuteEvents.Execute(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject,
                            new UnityEngine.EventSystems.BaseEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.submitHandler);
                        Assert.True(RunFramesUntil(() => closed && BrisaRa.UI.PopupManager.Instance.ActivePopup == null), "popup " + shown + " closed");
                    }
            }
        }

        private sealed class ScreenWithoutRectTransform : ScreenViewModel { }

        // A screen whose prefab lacks a RectTransform is refused by the stack: nothing is shown and no copy is left behind.
        [Fact]
        public void AScreenTheStackRefusesIsNeitherReturnedNorLeftInTheScene()
        {
            var canvas = new GameObject("Canvas", typeof(Canvas)).AddComponent<UICanvas>();
            var prefab = new GameObject("screen");
            prefab.SetActive(false);
            prefab.AddComponent<ScreenWithoutRectTransform>();
            try
            {
                canvas.Init(new Dictionary<Type, GameObject> { { typeof(ScreenWithoutRectTransform), prefab } }, new Dictionary<Type, GameObject>());
                Assert.Null(canvas.ShowScreen<ScreenWithoutRectTransform>(new ScreenMetaData { ScreenStack = ScreenStackType.Default }));
                Assert.True(canvas.IsStackEmpty(ScreenStackType.Default));
                UnityEngine.EngineLoop.RunFrame();
                Assert.Same(prefab, Assert.Single(UnityEngine.Object.FindObjectsOfType<ScreenWithoutRectTransform>(true)).gameObject);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(canvas.gameObject);
                UnityEngine.Object.DestroyImmediate(prefab);
            }
        }

        /// <summary>The game server as the start runs it beside the services, with the start's settings.</summary>
        private Start.LocalGameServer StartGameServer() => new Start.LocalGameServer(_server, Start.StartSettings.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "settings")));

        /// <summary>
        /// The screen system the boot loads, holding the start's prefabs of the given screens as the main menu scene's UI
        /// config makes them; put back as it was on Dispose.
        /// </summary>
        internal sealed class StartScreens : IDisposable
        {
            private readonly FieldInfo[] _singleton = SingletonFields(typeof(MIVAREX.Utility.Singleton<UIManager>));
            private readonly object[] _previous;
            private readonly GameObject _manager = new GameObject("UIManager");
            private readonly List<ScreenViewModel> _screens;

            public StartScreens(params Type[] screens)
            {
                _previous = _singleton.Select(f => f.GetValue(null)).ToArray();
                _manager.SetActive(false);
                var ui = _manager.AddComponent<UIManager>();
                _singleton[0].SetValue(null, ui);
                Set(ui, "_defaultCanvas", UIManager.ClientCanvasKey);
                Set(ui, "_canvases", new[] { new UIManager.UICanvasEntry { Name = UIManager.ClientCanvasKey, CanvasPrefab = LevelEditorScene.Prefab("Canvas").AddComponent<UICanvas>() } });
                _manager.SetActive(true);
                MethodInfo screen = typeof(Start.MainMenuScene).GetMethod("Screen", BindingFlags.NonPublic | BindingFlags.Static);
                _screens = screens.Select(t => (ScreenViewModel)screen.MakeGenericMethod(t).Invoke(null, null)).ToList();
                var config = ScriptableObject.CreateInstance<UIConfig>();
                Set(config, "_screens", _screens);
                ui.AddUIConfig(config, false);
            }

            public void Dispose()
            {
                UnityEngine.Object.DestroyImmediate(_manager);
                foreach (ScreenViewModel screen in _screens) UnityEngine.Object.DestroyImmediate(screen.transform.parent.gameObject);
                for (int i = 0; i < _singleton.Length; i++) _singleton[i].SetValue(null, _previous[i]);
            }
        }

        /// <summary>
        /// Signs in, sets up the client as it stands when a show can be chosen, chooses one and presses play in the main menu state,
        /// which enters matchmaking for it; runs the global state's frames until <paramref name="done"/>, hands the
        /// account to <paramref name="then"/>, and puts the client back as it was. The game server is started as the start starts
        /// it beside the services, before the content loads. On a <paramref name="firstStart"/> there are no QoS results of an
        /// earlier session.
        /// </summary>
        private void MatchmakeTheChosenShow(Func<bool> done, Action<string> then, Func<IDisposable> startGameServer = null, bool firstStart = false)
        {
            MonoBehaviour[] singletons = Singletons();
            // The services manager the boot makes (it makes a services object of its own), then the sign-in.
            _ = CatapultServicesManager.Instance;
            string account = SignIn();
            PlayerProfile previousProfile = GlobalGameStateClient.Instance.PlayerProfile;
            Set(GlobalGameStateClient.Instance, "_playerProfile", null);
            GlobalGameStateClient global = GlobalState();

            // What the client holds by the time a show can be chosen: its state machine, network id and shows (PreStart), the
            // name manager (the boot's), the party manager (never started here) with the platform's party services, the CMS
            // content, and the QoS results of an earlier session (none on a first start).
            var gsm = new GameStateMachine();
            Set(global, "_gameStateMachine", gsm);
            Set(global, "_localClientNetworkID", new FG_NetworkID(7));
            MIVAREX.Utility.Singleton<PlayerNameManager>.Instance.Init(new DesktopPlayerNameDisplayLogic(global.PlayerProfile), new ClientPartyMemberNameCache());
            var party = new GameObject("party");
            party.SetActive(false);
            var partyManager = party.AddComponent<PartyStateManager>();
            PlatformServices.RetrievePartyPlatformServices(partyManager);
            typeof(PartyStateManager).GetProperty("Instance").SetValue(null, partyManager);
            using IDisposable gameServer = startGameServer?.Invoke();
            CMSLoader cms = CMSLoader.Instance;
            object[] contentStatics = s_ContentStatics.Select(f => f.GetValue(null)).ToArray();
            // The content the start hands the game services, loaded by the CMS loader into its data assets (its shows the
            // global state's, as the boot wires them); the show selector offers the content's show.
            _ = ShowsManager.Instance;
            var scene = new GameObject("scene");
            CMSLoader loader = LoadContent(scene, System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "settings", "content.json")));
            Set(global, "_showsSO", typeof(CMSLoader).GetField("_showsSO", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(loader));
            var qos = new QosManager(global.PlayerProfile);
            if (!firstStart) Set(qos, "_fallbackResults", new List<QosResultMultiplay> { new QosResultMultiplay { Region = "eu", Latency = 30 } });
            typeof(GlobalGameStateClient).GetProperty("QosManager").SetValue(global, qos);
            // The boot's input manager (its map states built, nothing else started), whose menu map the main menu state and a
            // popup make the active one.
            FieldInfo[] rewired = SingletonFields(typeof(MIVAREX.Utility.Singleton<RewiredManager>));
            object[] previousRewired = rewired.Select(f => f.GetValue(null)).ToArray();
            var maps = Rewired.ReInput.players.GetPlayer(0).controllers.maps.GetAllMaps().Select(m => (m, m.enabled)).ToList();
            var input = new GameObject("Input");
            input.SetActive(false);
            rewired[0].SetValue(null, input.AddComponent<RewiredManager>());
            typeof(RewiredManager).GetMethod("BuildControllerMapCache", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(rewired[0].GetValue(null), null);
            try
            {
                // The show selector's choice, then the main menu's play (its view model broadcasts the connect event, which
                // the main menu state answers): standard matchmaking for the chosen show.
                Assert.Equal(new[] { "show_solo", "show_classic" }, ShowsManager.Instance.SelectedShowDef.Keys.Select(s => s.ShowSelectorShow.Id));
                Assert.True(ShowsManager.Instance.TrySelectShowId("show_solo"));
                var data = (ClientGameStateData)typeof(GlobalGameStateClient).GetMethod("CreateClientGameStateData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(global, null);
                // The main menu state as a signed-in player has it: its scene loaded and showing the menu (not the title
                // screen), the boot's common config and net object manager.
                Set(global, "SkipSplashScreen", true);
                UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu", UnityEngine.SceneManagement.LoadSceneMode.Additive);
                EngineLoop.RunFrames(1);
                UnityEngine.SceneManagement.SceneManager.SetActiveScene(UnityEngine.SceneManagement.SceneManager.GetSceneByName("MainMenu"));
                Set(global, "_configuration", ScriptableObject.CreateInstance<CommonConfig>());
                Set(global, "_netObjectManager", new MIVAREXNetObjectManager(MIVAREXNetObjectManager.NetworkMode.StandaloneClient));
                gsm.ReplaceCurrentState((GameStateMachine.IGameState)Activator.CreateInstance(typeof(GlobalGameStateClient).Assembly.GetType("BrisaRa.StateMainMenu"), gsm, data, false));
                Events.Broadcaster.Instance.Broadcast(new ConnectEvent(global.PlayerProfile));
                Assert.Equal("BrisaRa.StateMatchmaking", gsm.CurrentState.GetType().FullName);
                // The global state's frame: its state machine's update.
                Assert.True(RunFramesUntil(() => { gsm.Update(Time.deltaTime); return done(); }));
                then(account);
            }
            finally
            {
                gsm.CurrentState?.Teardown();
                global.ShutdownNetworkManager();
                global.ResetGame();
                Set(global, "_gameStateMachine", null);
                Set(global, "_localClientNetworkID", default(FG_NetworkID));
                Set(global, "_showsSO", null);
                Set(global, "_configuration", null);
                Set(global, "_netObjectManager", null);
                Set(global, "SkipSplashScreen", false);
                UnityEngine.Object.DestroyImmediate(input);
                for (int i = 0; i < rewired.Length; i++) rewired[i].SetValue(null, previousRewired[i]);
                foreach ((Rewired.ControllerMap map, bool enabled) in maps) map.enabled = enabled;
                UnityEngine.SceneManagement.SceneManager.SetActiveScene(UnityEngine.SceneManagement.SceneManager.GetSceneByName("Boot"));
                UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync("MainMenu");
                Set(global, "_playerProfile", previousProfile);
                typeof(GlobalGameStateClient).GetProperty("QosManager").SetValue(global, null);
                qos.Dispose();
                ShowsManager.Instance.SelectedShowDef.Clear();
                typeof(CMSLoader).GetProperty("Instance").SetValue(null, cms);
                for (int i = 0; i < s_ContentStatics.Length; i++) s_ContentStatics[i].SetValue(null, contentStatics[i]);
                typeof(PartyStateManager).GetProperty("Instance").SetValue(null, null);
                UnityEngine.Object.DestroyImmediate(party);
                UnityEngine.Object.DestroyImmediate(scene);
                foreach (MonoBehaviour made in Singletons().Except(singletons)) Forget(made);
            }
        }

        /// <summary>A singleton type's instance and quitting flag (set when an instance is destroyed).</summary>
        private static FieldInfo[] SingletonFields(Type singleton) =>
            new[] { singleton.GetField("s_Instance", BindingFlags.Static | BindingFlags.NonPublic), singleton.GetField("s_ApplicationIsQuitting", BindingFlags.Static | BindingFlags.NonPublic) };

        /// <summary>The engine-wide singletons alive (the game makes each on first use).</summary>
        internal static MonoBehaviour[] Singletons() => UnityEngine.Object.FindObjectsOfType<MonoBehaviour>(true).Where(b => SingletonType(b.GetType()) != null).ToArray();

        private static Type SingletonType(Type type)
        {
            for (; type != null; type = type.BaseType)
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(MIVAREX.Utility.Singleton<>)) return type;
            return null;
        }

        /// <summary>
        /// Destroys a singleton a test's run made, drops the event handlers it still holds (one it only drops on a first
        /// event would outlive it) and puts its type back as before it was first used.
        /// </summary>
        internal static void Forget(MonoBehaviour singleton)
        {
            UnityEngine.Object.DestroyImmediate(singleton.gameObject);
            foreach (FieldInfo f in singleton.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                if (f.FieldType == typeof(Events.EventSystem.Handle?)) Events.Broadcaster.Instance.Deregister((Events.EventSystem.Handle?)f.GetValue(singleton));
            Type type = SingletonType(singleton.GetType());
            type.GetField("s_Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            type.GetField("s_ApplicationIsQuitting", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        }
    }
}
