using System;
using BrisaRa.CatapultServices;
using BrisaRa.CatapultServices.SaveStores;
using Catapult.Network.Connections.Config;
using Catapult.Network.Connections.Decorator;
using Catapult.Network.Content;
using Catapult.Network.Credentials;
using Catapult.Network.Gateway;
using Catapult.Network.Http;
using Catapult.Network.Serialization;
using FG.Common.CatapultServices;
using BrisaRa.Fraggle.Permissions;
using FG.Common;
using LevelEditor.Runtime.ScriptableObjects;
using ScriptableObjects;
using Tests.UI;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public sealed class LevelEditorPlayTests : IDisposable
    {
        private readonly FG.Common.CMS.CMSLoader _cmsLoader = FG.Common.CMS.CMSLoader.Instance;
        private readonly System.Collections.Generic.HashSet<GameObject> _before = new System.Collections.Generic.HashSet<GameObject>(UnityEngine.Object.FindObjectsOfType<GameObject>(true));

        private readonly GameServices.GameServicesHost _server = GameServices.GameServicesHost.Start();

        public LevelEditorPlayTests()
        {
            var config = new CatapultGatewayConnection.Config
            {
                ClientVersion = "1.0", Platform = "test", ProtocolVersion = "1.0.0", EventSource = "tests",
                LoginServerHost = new HttpNetworkHost(_server.Address, _server.Port),
                GatewayServerHost = new WebSocketNetworkHost(_server.Address, _server.Port, false),
                ConnectionConfig = new ConnectionConfig { SerializerProvider = () => new ProtobufMessageSerializer(new ClientGeneratedProtoSerializer()) },
                HttpConfig = new HttpConfig { AuthProvider = new HttpAuthProvider() },
            };
            var details = new ContentDetailsStore(new FileIOCacheSaveStateStore());
            var credential = new LoginCredential { CredentialTypeId = LoginCredential.DeviceIdCredentialTypeId, Value = Guid.NewGuid().ToString() };
            CatapultGatewayConnection.CreateInstance(config, new GamefuelContentService(details), details, new NoServices(), new BasicCredentialProvider(credential));
            new GameObject("gateway").AddComponent<CatapultGatewayConnectionManager>().Init();
            Assert.True(RunUntil(() => CatapultGatewayConnection.Instance.CurrentState == CatapultGatewayConnection.State.Connected));
        }

        private static bool RunUntil(Func<bool> done)
        {
            for (int i = 0; i < 3000 && !done(); i++) { EngineLoop.RunFrame(); System.Threading.Thread.Sleep(1); }
            return done();
        }

        private sealed class NoServices : IGameServicesLoader
        {
            public void CreateServices() { }
            public void RegisterServices(NetConnectionDecorator connection) { }
            public IObservable<UniRx.Unit> LoadServices() => UniRx.Observable.ReturnUnit();
            public void Dispose() { }
        }

        public void Dispose()
        {
            CatapultGatewayConnection.Instance?.Dispose();
            _server.Dispose();
            typeof(CabinModeStatusHelper).GetField("_hasValueBeenRead", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
            typeof(CabinModeStatusHelper).GetField("_isUserCabined", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
            MIVAREX.Utility.Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor = false;
            foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>(true))
                if (!_before.Contains(go) && go.transform.parent == null && !Array.Exists(go.GetComponents<MonoBehaviour>(), c => c.GetType().BaseType?.Name == "Singleton`1"))
                    UnityEngine.Object.Destroy(go);
            EngineLoop.RunFrames(1);
            typeof(FG.Common.CMS.CMSLoader).GetProperty("Instance").SetValue(null, _cmsLoader);
            if (AudioManager.HasInstance)
            {
                UnityEngine.Object.DestroyImmediate(AudioManager.Instance.gameObject);
                foreach (string field in new[] { "s_Instance", "s_ApplicationIsQuitting" })
                    typeof(MIVAREX.Utility.Singleton<AudioManager>).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, field == "s_Instance" ? null : (object)false);
            }
        }

        private static T Asset<T>() where T : ScriptableObject => ScriptableObject.CreateInstance<T>();

        private static GameObject Prefab(string name, params Type[] components)
        {
            var holder = new GameObject(name + " asset");
            holder.SetActive(false);
            var go = new GameObject(name, components);
            go.transform.SetParent(holder.transform);
            return go;
        }

        private static void Loaded(GameObject root)
        {
            foreach (var c in root.GetComponentsInChildren<Component>(true))
                for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null) continue;
                        var ft = f.FieldType;
                        if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                        else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                        else if (ft == typeof(string)) f.SetValue(c, "");
                        else if (ft == typeof(AnimationCurve)) f.SetValue(c, new AnimationCurve());
                    }
        }

        // A library item: its data and prefab (a placeable object with a collider).
        private static PlaceableObjectData Item(string name, out GameObject prefab)
        {
            prefab = Prefab(name);
            prefab.AddComponent<BoxCollider>();
            var mesh = new GameObject("Mesh", typeof(MeshFilter), typeof(MeshRenderer));
            mesh.transform.SetParent(prefab.transform);
            prefab.AddComponent<LevelEditorPlaceableObject>().Objects = new[] { mesh };
            var variant = Asset<PlaceableVariant_Prefab>();
            Fields.Set(variant, "prefab", prefab);
            var data = Asset<PlaceableObjectData>();
            Fields.Set(data, "objectVariants", new PlaceableVariant_Base[] { variant });
            Fields.Set(data, "defaultVariant", variant);
            Fields.Set(data, "costHandler", Asset<PlaceableObjectCostHandler>());
            Fields.Set(data, "rotationHandler", Asset<PlaceableObjectRotationHandler>());
            return UnityEngine.Object.Instantiate(data); // as loaded: it wakes with its variants in place
        }

        [Fact]
        public void TestRun_FromTheStartToTheEndZone_CompletesTheLevelForPublishing()
        {
            // Gantries: the start with its checkpoint zone (the spawn), the finish with its end zone.
            var start = Item("Start", out GameObject startPrefab);
            var spawn = new GameObject("Spawn");
            spawn.transform.SetParent(startPrefab.transform);
            spawn.AddComponent<LevelEditorCheckpointZone>()._boxCollider = spawn.AddComponent<BoxCollider>();
            spawn.GetComponent<BoxCollider>().size = new Vector3(3f, 3f, 3f);
            var finish = Item("Finish", out GameObject finishPrefab);
            var zone = new GameObject("EndZone");
            zone.transform.SetParent(finishPrefab.transform);
            zone.AddComponent<BoxCollider>().isTrigger = true;
            zone.AddComponent<LevelEditorEndZone>();
            Loaded(startPrefab);
            Loaded(finishPrefab);
            ThemeManager.CurrentStartGantry = start;
            ThemeManager.CurrentFinishGantry = finish;

            LevelEditorManager manager = OpenEditor();
            var reticle = manager.GetCurrentState<BrisaRa.LevelEditorStateReticle>();
            Assert.True(manager.PlaceObjectFromLibrary(finishPrefab.GetComponent<LevelEditorPlaceableObject>()));
            reticle.SelectedObject.Position = new Vector3(0f, 0f, 60f);
            reticle.PlaceSelectedObject();
            EngineLoop.RunFrames(3);
            Assert.True(manager.HasStartAndEndPlatforms());

            // The options menu's publish button starts the test run, with the platform's content permission as the start
            // program hands it on and the main menu checks it.
            UGCPlatformPermissionsHandler.SetHandler(new DefaultUGCPermission());
            UGCPlatformPermissionsHandler.CheckPermissionAsync();
            reticle.OpenOptionsMenu();
            EngineLoop.RunFrames(1);
            var options = UnityEngine.Object.FindObjectOfType<LevelEditorOptionsViewModel>();
            Assert.True(options.IsViewOnTop);
            options.StartPublish();
            Assert.Equal("LevelEditorStateTest", manager.CurrentState.GetType().Name);
            LevelEditorLevel level = LevelEditorManagerProxy.CurrentLevel;
            Assert.False(level.IsLevelCompleted());

            // The run: the character spawns on the start gantry; once the countdown is over it reaches the end zone,
            // whose trigger the physics step reports with the colliders it holds.
            GameObject player = manager.GetPlayerGameObject();
            Assert.True(player.activeInHierarchy);
            Assert.True(RunUntil(() => !manager.CountdownTimerActive && !manager.IsGameCountingDown()));
            Console.WriteLine($"DBG player {player.transform.position} spawn {spawn.transform.position} startinst {UnityEngine.Object.FindObjectOfType<LevelEditorCheckpointZone>().transform.position}");
            Collider endZone = UnityEngine.Object.FindObjectOfType<LevelEditorEndZone>().GetComponent<Collider>();
            Assert.False(endZone.bounds.Intersects(player.GetComponent<Collider>().bounds));
            player.transform.position = endZone.bounds.center;
            var inside = new Collider[64];
            for (int i = Physics.OverlapBoxNonAlloc(endZone.bounds.center, endZone.bounds.extents, inside) - 1; i >= 0; i--)
                if (inside[i] != endZone) endZone.SendMessage("OnTriggerEnter", inside[i], SendMessageOptions.DontRequireReceiver);

            Assert.True(level.IsLevelCompleted());
            Assert.True(manager.GetCompletionCriteriaStatus(LevelEditorManager.LevelEditorProgressionCriteria.TestModeCompleted));
        }

        private static bool s_GameStarted;

        private static void StartGame()
        {
            if (s_GameStarted) return;
            s_GameStarted = true;
            MotorTests.EnsureGameState();
            new GameObject("Cursor").AddComponent<CursorManager>();
            Fields.Set(MIVAREX.Utility.Singleton<CustomisationManager>.Instance, "_defaultEmoteOptions", new[] { Asset<EmotesOption>(), Asset<EmotesOption>(), Asset<EmotesOption>(), Asset<EmotesOption>() });
            Rewired.ReInput.players.GetPlayer(0);
            var input = new GameObject("Input");
            input.SetActive(false);
            Fields.Set(input.AddComponent<RewiredManager>(), "_inputManagerPrefab", Prefab("InputManager"));
            Fields.Set(input.GetComponent<RewiredManager>(), "_rewiredEventSystemPrefab", Prefab("InputEvents"));
            input.SetActive(true);
            EngineLoop.RunFrames(1);
            PlayerPrefsWrapper.SetBool("EditorFTUE", false);
            var screens = new GameObject("UIManager");
            screens.SetActive(false);
            var uiManager = screens.AddComponent<BrisaRa.UI.Core.UIManager>();
            Fields.Set(uiManager, "_defaultCanvas", "Client");
            Fields.Set(uiManager, "_canvases", new[] { new BrisaRa.UI.Core.UIManager.UICanvasEntry { Name = "Client", CanvasPrefab = Prefab("Canvas").AddComponent<BrisaRa.UI.Core.UICanvas>() } });
            screens.SetActive(true);
            var uiConfig = Asset<BrisaRa.UI.Core.UIConfig>();
            Fields.Set(uiConfig, "_screens", new System.Collections.Generic.List<BrisaRa.UI.Core.ScreenViewModel> { Prefab("Options", typeof(RectTransform)).AddComponent<LevelEditorOptionsViewModel>(), Prefab("TestOverlay", typeof(RectTransform)).AddComponent<LevelEditorTestOverlayViewModel>(), Prefab("UndoScreen", typeof(RectTransform)).AddComponent<LevelEditor_UndoScreenViewModel>(), Prefab("ParameterMenu", typeof(RectTransform)).AddComponent<LevelEditorParameterMenuViewModel>() });
            uiManager.AddUIConfig(uiConfig, false);
        }

        private static LevelEditorManager OpenEditor()
        {
            StartGame();
            MIVAREX.Utility.Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor = true;
            var theme = Asset<ThemeData>();
            Fields.Set(theme, "id", "THEME_VANILLA");
            Fields.Set(theme, "carouselItemData", new FG.Common.Fraggle.FraggleCommonManager.CarouselItemData());
            Fields.Set(theme, "_skybox", Asset<SkyboxDefinition>());
            ThemeManager.InitializeThemeData(new[] { theme });
            ThemeManager.SetLevelTheme(theme);
            var gameMode = Asset<Albenia.LevelEditor.Runtime.GameModeDataGauntlet>();
            Fields.Set(gameMode, "id", "GAMEMODE_GAUNTLET");
            Fields.Set(gameMode, "carouselItemData", new FG.Common.Fraggle.FraggleCommonManager.CarouselItemData());
            Fields.Set(gameMode, "_skyboxDefinitions", Asset<SkyboxDefinitionList>());
            Fields.Set(gameMode, "_instantiateObjects", new GameObject[0]);
            Fields.Set(gameMode, "_completionCriteria", new[] { LevelEditorOptionsSingleton.Criteria.StartLine, LevelEditorOptionsSingleton.Criteria.FinishLine });
            GameModeManager.InitializeGameModeData(new Albenia.LevelEditor.Runtime.GameModeData[] { gameMode });
            GameModeManager.SetGameMode(gameMode);
            MIVAREX.Utility.Singleton<LevelEditorOptionsSingleton>.Instance.LaunchContext = LevelEditorOptionsSingleton.LevelEditorLaunchContext.StartCleanLevel;

            var cms = new FG.Common.CMS.FallGuysCMSData { Settings = new FG.Common.CMS.SettingsData(), FraggleRejectedLevelNamePairs = new FG.Common.CMS.FraggleRejectedLevelNamePairsData(), CreativeEditorValues = new FG.Common.CMS.CreativeEditorValuesData() };
            CMSGlobalSettings.Load("pc", cms);
            var cmsLoader = new GameObject("CMS");
            cmsLoader.SetActive(false);
            typeof(FG.Common.CMS.CMSLoader).GetProperty("Instance").SetValue(null, cmsLoader.AddComponent<FG.Common.CMS.CMSLoader>());
            typeof(FG.Common.CMS.CMSLoader).GetProperty("CMSData").SetValue(FG.Common.CMS.CMSLoader.Instance, cms);
            UnityEngine.AddressableAssets.AddressableContent.Register(Albenia.Framework.UGCSingletonScriptableObject.AddressablesLocationKey, Asset<global::LevelEditor.LevelEditorSnappableSettings>());
            UnityEngine.AddressableAssets.AddressableContent.Register(Albenia.Framework.UGCSingletonScriptableObject.AddressablesLocationKey, Asset<global::LevelEditor.LevelEditorWallControllerSettings>());
            UnityEngine.AddressableAssets.AddressableContent.Register(Albenia.Framework.UGCSingletonScriptableObject.AddressablesLocationKey, Asset<global::LevelEditor.LevelEditorFilletSettings>());
            // The asset registry (name, GUID, address records as the build writes them).
            string Record(params string[] fields) => string.Concat(Array.ConvertAll(fields, f => (char)f.Length + f));
            UnityEngine.AddressableAssets.AddressableContent.Register("Code/AssetRegistry", new TextAsset(Record("Finish", Guid.NewGuid().ToString(), "Objects/Finish")));
            for (var cache = Albenia.Framework.UGCSingletonScriptableObject.CacheInstances(); cache.MoveNext();) { }
            Fields.Set(MIVAREX.Utility.Singleton<LevelEditorManagerProxy>.Instance, "_localisedStrings", Asset<LocalisedStrings>());

            var checkpoints = new GameObject("Checkpoints");
            checkpoints.SetActive(false);
            Fields.Set(checkpoints.AddComponent<LevelEditorCheckpointManager>(), "_teleportVolume", checkpoints.AddComponent<BoxCollider>());
            checkpoints.GetComponent<BoxCollider>().isTrigger = true;
            Loaded(checkpoints);
            checkpoints.SetActive(true);
            new GameObject("Random").AddComponent<LevelEditorRandomManager>();
            var audio = new GameObject("Audio");
            audio.SetActive(false);
            var eventData = Asset<FG.Common.Audio.AudioEventMasterData>();
            eventData.BaseMasterSoundBank = "Master";
            Fields.Set(audio.AddComponent<AudioManager>(), "_eventMasterData", eventData);
            Fields.Set(audio.AddComponent<FG.Common.Audio.AudioMixing>(), "_data", Asset<FG.Common.Audio.AudioMixingData>());
            audio.SetActive(true);
            var uiRoot = new GameObject("----------------UI");
            new GameObject("WorldSpaceUI", typeof(Canvas)).AddComponent<LevelEditorWorldSpaceUIManager>();
            var mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
            mainCamera.AddComponent<Camera>();
            mainCamera.AddComponent<Cinemachine.CinemachineBrain>();

            var reticle = new GameObject("Reticle");
            reticle.SetActive(false);
            var pivot = new GameObject("Pivot");
            pivot.transform.SetParent(reticle.transform);
            var rigCamera = new GameObject("Camera");
            rigCamera.transform.SetParent(pivot.transform);
            reticle.AddComponent<LevelEditorCameraController>()._camera = rigCamera.AddComponent<Camera>();
            new GameObject("Walls").AddComponent<global::LevelEditor.LevelEditorWallController>().transform.SetParent(reticle.transform);

            var root = new GameObject("LevelEditorManager");
            root.SetActive(false);
            var costManager = root.AddComponent<LevelEditorCostManager>();
            foreach (var f in new[] { "_usedBuildPoints", "_previewBuildPoints", "_highlightBuildPoints", "_totalBuildPoints" })
                Fields.Set(costManager, f, Asset<IntVariable>());
            var ui = root.AddComponent<LevelEditorManagerUI>();
            var nav = new GameObject("Navigation").AddComponent<LevelEditorNavigationUIController>();
            nav.transform.SetParent(uiRoot.transform);
            nav.m_buttonTemplate = new GameObject("Button");
            nav.m_timedButtonTemplate = new GameObject("Timed");
            nav.m_timedButtonRoundTemplate = new GameObject("TimedRound");
            nav.m_timedButtonSpaceTemplate = new GameObject("TimedSpace");
            nav.m_messageManager = nav.gameObject.AddComponent<LevelEditorHUDMessageManager>();
            nav._navigationOverlayPrefab = Prefab("NavigationOverlay");
            nav._navigationOverlayPrefab.AddComponent<NavigationOverlayManager>();
            nav.defaultScreenPrompts = Asset<LevelEditorScreenPromptList>();
            Fields.Set(nav.defaultScreenPrompts, "_prompts", new System.Collections.Generic.List<LevelEditorScreenPrompts>());
            Fields.Set(ui, "_spectatorUIPrefab", Prefab("SpectatorUI"));
            ui.defaultPrompts = Asset<LevelEditorContextualPromptList>();
            Fields.Set(ui.defaultPrompts, "_prompts", new System.Collections.Generic.List<LevelEditorContextualPrompt>());
            Fields.Set(ui, "_publishOverlayPrefab", Prefab("PublishOverlay"));
            Fields.Set(ui, "_navigationUIController", nav);
            Fields.Set(ui, "_uiLibraryHint", new GameObject("LibraryHint"));
            var camera = root.AddComponent<LevelEditorManagerCamera>();
            var director = new GameObject("Director");
            director.SetActive(false);
            director.AddComponent<PlayerCameraController>();
            var cameras = director.AddComponent<CameraDirector>();
            var close = new GameObject("Close");
            close.AddComponent<Cinemachine.CinemachineFreeLookRecenterExtension>();
            Fields.Set(cameras, "_closeCamera", close.AddComponent<Cinemachine.CinemachineCustomFreeLook>());
            Fields.Set(cameras, "_playerSpectatorCamera", new GameObject("Spectator").AddComponent<Cinemachine.CinemachineFreeLook>());
            Fields.Set(cameras, "_spectatorFreeCamera", new GameObject("Free").AddComponent<Cinemachine.CinemachineVirtualCamera>());
            director.SetActive(true);
            Fields.Set(camera, "_cameraDirector", cameras);
            new GameObject("----------------CAMERAS");
            var intro = Prefab("IntroCamera");
            intro.AddComponent<LevelEditor_IntroCameraController>();
            Loaded(intro);
            Fields.Set(camera, "TestIntroCameraPrefab", intro);
            var mode = root.AddComponent<LevelEditorManagerGameMode>();
            mode.GameModeOptionTags = Asset<LevelEditorGameModeOptionsMenuTags>();
            var manager = root.AddComponent<LevelEditorManager>();
            Fields.Set(manager, "_levelEditorCostManager", costManager);
            Fields.Set(manager, "_levelEditorManagerUI", ui);
            Fields.Set(manager, "_levelEditorManagerCamera", camera);
            Fields.Set(manager, "_levelEditorManagerGameMode", mode);
            Fields.Set(manager, "_selectedObject", Asset<PlaceableObjectVariable>());
            Fields.Set(manager, "_selectedObjects", Asset<PlaceableObjectArrayVariable>());
            Fields.Set(manager, "_highlightedObject", Asset<PlaceableObjectVariable>());
            var character = MotorTests.MakeCharacter(out _);
            Fields.Set(character, "_rollingBallCollider", character.gameObject.AddComponent<SphereCollider>());
            var bean = character.gameObject;
            Fields.Set(bean.GetComponentInChildren<FG.Common.Audio.FallGuysCharacterFxController>(true), "_vfxController", bean.AddComponent<FG.Common.Character.FallGuyVFXController>());
            bean.tag = "Player";
            bean.SetActive(false);
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var shadow = new GameObject("Shadow");
            shadow.transform.SetParent(prefabs.transform);
            shadow.AddComponent<LevelEditorShadowProjector>();
            manager.ShadowProjectorPrefab = shadow;
            manager.PlayerPrefab = bean;
            manager.ReticlePrefab = reticle;
            manager.HeightHelperPrefab = Prefab("HeightHelper");
            new GameObject("Outlines").AddComponent<LevelEditorOutlineManager>();
            manager.ObjectLinkerLineRenderer = new GameObject("Linker").AddComponent<LineRenderer>();
            manager.DebugPanel = new GameObject("Debug").AddComponent<LevelEditorDebugPanel>();
            root.SetActive(true);
            EngineLoop.RunFrames(3);
            return manager;
        }
    }
}
