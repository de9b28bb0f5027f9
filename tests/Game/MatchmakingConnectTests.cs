using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrisaRa;
using BrisaRa.CatapultServices;
using BrisaRa.Qos;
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
                }, () => gameServer = new Start.LocalGameServer(_server, Start.StartSettings.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "settings"))));
            }
            finally
            {
                Events.Broadcaster.Instance.Deregister(handle);
            }
        }

        /// <summary>
        /// Signs in, sets up the client as it stands when a show can be chosen, chooses one and presses play in the main menu state,
        /// which enters matchmaking for it; runs the global state's frames until <paramref name="done"/>, hands the
        /// account to <paramref name="then"/>, and puts the client back as it was. The game server is started as the start starts
        /// it beside the services, before the content loads.
        /// </summary>
        private void MatchmakeTheChosenShow(Func<bool> done, Action<string> then, Func<IDisposable> startGameServer = null)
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
            // content, and the QoS results of an earlier session.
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
            Set(qos, "_fallbackResults", new List<QosResultMultiplay> { new QosResultMultiplay { Region = "eu", Latency = 30 } });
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
                Assert.Equal("show_solo", Assert.Single(ShowsManager.Instance.SelectedShowDef.Keys).ShowSelectorShow.Id);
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
        private static MonoBehaviour[] Singletons() => UnityEngine.Object.FindObjectsOfType<MonoBehaviour>(true).Where(b => SingletonType(b.GetType()) != null).ToArray();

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
        private static void Forget(MonoBehaviour singleton)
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
