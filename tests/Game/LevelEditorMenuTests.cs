using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using BrisaRa;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using FG.Common;
using FG.Common.CatapultServices;
using FG.Common.UGCNetworking;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Tests.Game.ServicesSession;
using static Tests.UI.Fields;

namespace Tests.Game
{
    /// <summary>The main menu's level editor screen into the editor (the sign-in and services of MatchmakingPartyTests).</summary>
    public sealed partial class MatchmakingPartyTests
    {
        [Fact]
        public void TheStartsLevelEditorScreenMakesANewLevelWithThePadAndTheEditorLoadsItsScenes()
        {
            MonoBehaviour[] singletons = Singletons();
            SignIn();
            // The content's global settings, as the sign-in's content parse loads them (the player's level capacity among them).
            object[] contentStatics = s_ContentStatics.Select(f => f.GetValue(null)).ToArray();
            CMSGlobalSettings.Load("pc", new FG.Common.CMS.FallGuysCMSData { Settings = new FG.Common.CMS.SettingsData() });
            // The level service the environment names takes the session's token.
            var environment = ScriptableObject.CreateInstance<ServicesEnvironment>();
            environment.LevelServiceUrl = $"http://{_server.Address}:{_server.Port}";
            UGCNetworkAzure.SetEnvironmentService(environment);
            UGCNetworkAzure.SetSessionToken(Gateway.SessionToken);
            // The start's boot object with its creative data, run as the boot runs its initializers: the themes and modes, the editor's proxy.
            var content = (System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<UnityEngine.Object>>)typeof(UnityEngine.AddressableAssets.AddressableContent).GetField("s_Assets", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var contentBefore = content.ToDictionary(e => e.Key, e => e.Value.ToList());
            var boot = new GameObject("boot");
            boot.AddComponent<CreativeDataInitializer>();
            Start.LevelEditorScene.RegisterContent(ScriptableObject.CreateInstance<LocalisedStrings>());
            string[] registered = content.Keys.Where(k => !contentBefore.TryGetValue(k, out var before) || before.Count != content[k].Count).ToArray();
            bool initialised = false;
            IEnumerator Initialise()
            {
                yield return GlobalInitialisation.ProcessIInitializers(boot);
                initialised = true;
            }
            CoroutineRunner.Instance.StartCoroutine(Initialise());
            // The start's pad, plugged in before the boot; the party manager the boot loads, the main menu manager (its lobby
            // figure) and the boot's input manager (its map states built), none started here.
            var pad = new StartPad();
            pad.Joystick.SetValue(Start.Pad.SubmitButton, 1f); // the pad is the controller last used (it took the player to the menu)
            pad.Joystick.SetValue(Start.Pad.SubmitButton, 0f);
            var scene = new GameObject("scene");
            scene.SetActive(false);
            var party = scene.AddComponent<PartyStateManager>();
            PlatformServices.RetrievePartyPlatformServices(party);
            typeof(PartyStateManager).GetProperty("Instance").SetValue(null, party);
            var mainMenu = scene.AddComponent<MainMenuManager>();
            Set(mainMenu, "_lobbyFallGuy", new GameObject("figure"));
            FG.Common.ServiceLocator.Service<MainMenuManager>.Register(mainMenu, true);
            FieldInfo[] rewired = SingletonFields(typeof(MIVAREX.Utility.Singleton<RewiredManager>));
            object[] previousRewired = rewired.Select(f => f.GetValue(null)).ToArray();
            var maps = Rewired.ReInput.players.GetPlayer(0).controllers.maps.GetAllMaps().Select(m => (m, m.enabled)).ToList();
            rewired[0].SetValue(null, scene.AddComponent<RewiredManager>());
            rewired[1].SetValue(null, false);
            typeof(RewiredManager).GetMethod("BuildControllerMapCache", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(rewired[0].GetValue(null), null);
            RewiredManager.Instance.ResetMapStackAndSetActive(RewiredManager.MenuControlMap, 0); // as the main menu state makes it
            // The event system whose input module submits the selected object.
            var events = new GameObject("EventSystem", typeof(EventSystem), typeof(Rewired.Integration.UnityUI.RewiredStandaloneInputModule));
            var parent = new GameObject("levelEditorUIParent"); // hidden until the player switches to it
            parent.SetActive(false);
            LevelEditorEnterEvent entered = null;
            var handle = Events.Broadcaster.Instance.Register<LevelEditorEnterEvent>(e => entered = e);
            GameStateMachine.IGameState editor = null;
            try
            {
                using (new StartScreens(typeof(LevelEditorScreenViewModel), typeof(LoadingSpinnerScreenViewModel), typeof(ScrimViewModel)))
                {
                    // The level editor screen as the start's menu builder makes it, shown and focused as the player switches to its tab.
                    var screen = UnityEngine.Object.Instantiate(CustomiserStoreTests.StartPrefab<LevelEditorMenuViewModel>("LevelEditorPrefab"), parent.transform);
                    screen.SetData(new LevelEditorMenuScreenData(null, new GameObject("top bar")));
                    parent.SetActive(true);
                    Assert.True(RunFramesUntil(() => initialised));
                    screen.OnGainFocus();
                    // The player looks at what is selected a moment, then presses it, once each: the create button, a mode, a theme.
                    string pressed = null, seen = null;
                    int frames = 0;
                    Assert.True(RunFramesUntil(() =>
                    {
                        GameObject selected = EventSystem.current.currentSelectedGameObject;
                        string option = selected == null ? null : selected.TryGetComponent(out LevelEditorModeElementViewModel element) ? element._selectionType : selected.name;
                        frames = option == seen ? frames + 1 : 0;
                        seen = option;
                        bool press = !string.IsNullOrEmpty(option) && option != pressed && frames == 10;
                        pad.Joystick.SetValue(Start.Pad.SubmitButton, press ? 1f : 0f);
                        pressed = press ? option : pressed;
                        return entered != null;
                    }));
                }
                LevelEditorOptionsSingleton options = LevelEditorOptionsSingleton.Instance;
                Assert.Equal((LevelEditorOptionsSingleton.StartModeType.Create, "GAMEMODE_GAUNTLET", "THEME_VANILLA"), (options.StartMode, options.GameModeID, options.ThemeID));
                // The main menu state hands the entry on to the editor's state, which has the proxy load the editor's build
                // scene (the loading screen shown) for a new level.
                var gsm = new GameStateMachine();
                editor = (GameStateMachine.IGameState)Activator.CreateInstance(typeof(GlobalGameStateClient).Assembly.GetType("BrisaRa.StateLevelEditor"), gsm, null, entered);
                gsm.ReplaceCurrentState(editor);
                Assert.True(LevelEditorManagerProxy.Instance.LoadingScreenActive);
                Assert.Equal(LevelEditorOptionsSingleton.LevelEditorLaunchContext.StartCleanLevel, options.LaunchContext);
            }
            finally
            {
                editor?.Teardown();
                MIVAREX.Utility.Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor = false; // as the editor's state leaves it
                // The scenes' loads stop with the proxy, which drops what it loaded as on a game reload.
                if (editor != null) typeof(LevelEditorManagerProxy).GetMethod("CleanDependencies", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(LevelEditorManagerProxy.Instance, null);
                Events.Broadcaster.Instance.Deregister(handle);
                UnityEngine.Object.DestroyImmediate(events);
                pad.Dispose();
                foreach ((Rewired.ControllerMap map, bool enabled) in maps) map.enabled = enabled;
                GlobalGameStateClient.Instance.ForceMainMenuSceneReload = false; // as the menu's builder was removed for the editor
                FG.Common.ServiceLocator.Service<MainMenuManager>.Unregister(null, true);
                typeof(PartyStateManager).GetProperty("Instance").SetValue(null, null);
                UnityEngine.Object.DestroyImmediate(scene);
                for (int i = 0; i < rewired.Length; i++) rewired[i].SetValue(null, previousRewired[i]);
                UnityEngine.Object.DestroyImmediate(parent);
                UnityEngine.Object.DestroyImmediate(boot);
                // The content's assets the start made go, and with them their handlers (a library object's data waits on
                // the CMS's parsed event); the content's keys are put back.
                foreach (ScriptableObject made in registered.SelectMany(k => content[k].Except(contentBefore.TryGetValue(k, out var b) ? b : Enumerable.Empty<UnityEngine.Object>())).OfType<ScriptableObject>().Distinct().ToArray())
                    UnityEngine.Object.DestroyImmediate(made);
                foreach (string key in registered)
                    if (contentBefore.TryGetValue(key, out var before)) content[key] = before;
                    else content.Remove(key);
                UGCNetworkAzure.SetEnvironmentService(null);
                UGCNetworkAzure.SetSessionToken(null);
                for (int i = 0; i < s_ContentStatics.Length; i++) s_ContentStatics[i].SetValue(null, contentStatics[i]);
                foreach (MonoBehaviour made in Singletons().Except(singletons)) Forget(made);
            }
        }

        // The level editor's create screen hidden (its object disabled) and shown again still shows the description of
        // the option highlighted.
        [Fact]
        public void LevelEditorScreenDisabledAndEnabledAgainStillShowsTheHighlightedOptionsDescription()
        {
            PartyStateManager previousParty = PartyStateManager.Instance;
            var scene = new GameObject("scene");
            scene.SetActive(false);
            typeof(PartyStateManager).GetProperty("Instance").SetValue(null, scene.AddComponent<PartyStateManager>());
            var screenObject = new GameObject("level editor screen");
            try
            {
                var screen = screenObject.AddComponent<LevelEditorScreenViewModel>();
                screenObject.SetActive(false);
                screenObject.SetActive(true);

                Events.Broadcaster.Instance.RaiseEvent(new LevelEditorMenuUpdateDescriptionTextEvent("Gauntlet", "Race to the finish"));

                Assert.Equal(("Gauntlet", "Race to the finish"), (screen.SelectedTopRowText, screen.SelectedBotRowText));
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(screenObject);
                typeof(PartyStateManager).GetProperty("Instance").SetValue(null, previousParty);
                UnityEngine.Object.DestroyImmediate(scene);
            }
        }

        // The editor's how-to pages, localised as the how-to screen opens, show the texts of their keys.
        [Fact]
        public void LevelEditorHowToPagesLocalised_ShowTheTextsOfTheirKeys()
        {
            using var scene = new LevelEditorScene();
            LevelEditorManagerProxy.Instance.LocalisedStrings.Init(new System.Collections.Generic.Dictionary<string, FG.Common.CMS.LocalisedString>
            {
                ["howto_title"] = FG.Common.CMS.LocalisedString.CreateInstanceForUGC("Building"),
                ["howto_text"] = FG.Common.CMS.LocalisedString.CreateInstanceForUGC("Place a block"),
                ["howto_button"] = FG.Common.CMS.LocalisedString.CreateInstanceForUGC("Next"),
            });
            LevelEditorHowToMenuData pages = scene.Manager.UI.HowToMenuData;
            pages.PageData = new[] { new UI_HowToPage { PageTitleLocKey = "howto_title", LocKey = "howto_text", ButtonLocKey = "howto_button" } };

            pages.LocaliseData();

            Assert.Equal(("Building", "Place a block", "Next"), (pages.PageData[0].PageTitle, pages.PageData[0].PageText, pages.PageData[0].ButtonKeyText));
        }
    }
}
