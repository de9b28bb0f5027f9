// The level editor's content and its editor scene's objects, as the engine would load them. The content, registered at
// boot: the theme and game mode the editor's data initialiser loads by label, the theme's object list (the library the
// editor's carousel shows: blank blocks with their costs and stock, and the finish gantry; the start gantry a new level
// is given; their spawn zone and end zone a test run uses), the editor's singleton assets, the asset registry (name,
// GUID and address of each library object, by which a saved level's objects are made anew) and the localised strings
// the editor loads. The scene (FallGuy_Editor, loaded additively after the theme's background scene): the manager with
// its UI, camera, game-mode and cost parts, the reticle and the player's character, the editor's screens (the how-to
// pages and welcome screen, each with its continue button, the build mode's navigation, the library, the undo and
// parameters menus, the options menu with its save, publish and exit buttons, the exit popup, the test run's overlays
// and the screens its end shows (the publish popup, the share code's success screen and the publish error popup, each
// with its button), those the saving shows and the loading screen its exit shows), the world-space UI, the
// main camera, and what a test run uses (checkpoints, random manager, the cameras' root, the audio mixer). The art is
// not shipped: each object is blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BrisaRa;
using BrisaRa.UI.Core;
using FG.Common;
using FG.Common.Character;
using LevelEditor.Runtime.ScriptableObjects;
using ScriptableObjects;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace Start
{
    public static class LevelEditorScene
    {
        public const string SceneName = "FallGuy_Editor";
        private const string ObjectListKey = "00000000-0000-4000-8000-000000000101";
        private const string StartGantryKey = "00000000-0000-4000-8000-000000000102";
        private const string FinishGantryKey = "00000000-0000-4000-8000-000000000103";
        private const string ColourSwitcherKey = "00000000-0000-4000-8000-000000000104";
        private const string FilletMaterialKey = "00000000-0000-4000-8000-000000000105";
        private const string WallsKey = "00000000-0000-4000-8000-000000000106";
        private const string RegistryKey = "Code/AssetRegistry";

        /// <summary>The editor's content, registered in the addressables content (the localised strings are the ones
        /// the CMS loader fills).</summary>
        public static void RegisterContent(LocalisedStrings strings)
        {
            AddressableContent.Register(RegistryKey, new TextAsset(string.Empty));
            var theme = ScriptableObject.CreateInstance<ThemeData>();
            theme.name = ThemeManager.DefaultThemeID;
            BootScene.Set(theme, "id", ThemeManager.DefaultThemeID);
            BootScene.Set(theme, "carouselItemData", new FG.Common.Fraggle.FraggleCommonManager.CarouselItemData { titleKey = "", descriptionKey = "" });
            BootScene.Set(theme, "_skybox", ScriptableObject.CreateInstance<SkyboxDefinition>());
            BootScene.Set(theme, "scene", "Assets/Scenes/LevelEditor/Vanilla_Background.unity");
            BootScene.Set(theme, "_themeVfxPoolData", new List<VfxPoolData>());
            BootScene.Set(theme, "_objectListRef", new AssetReference(ObjectListKey));
            BootScene.Set(theme, "_colourSwitcherRef", new AssetReference(ColourSwitcherKey));
            BootScene.Set(theme, "_filletMaterialRef", new AssetReference(FilletMaterialKey));
            AddressableContent.Register("ThemeData", theme);
            AddressableContent.Register(ColourSwitcherKey, ScriptableObject.CreateInstance<LevelEditor.Runtime.ScriptableObjects.ColourSwitcher.LevelEditorColourSwitcherTheme>());
            AddressableContent.Register(FilletMaterialKey, new Material((Shader)null));

            var gameMode = ScriptableObject.CreateInstance<Albenia.LevelEditor.Runtime.GameModeDataGauntlet>();
            gameMode.name = "GAMEMODE_GAUNTLET";
            BootScene.Set(gameMode, "id", "GAMEMODE_GAUNTLET");
            BootScene.Set(gameMode, "carouselItemData", new FG.Common.Fraggle.FraggleCommonManager.CarouselItemData { titleKey = "", descriptionKey = "" });
            BootScene.Set(gameMode, "_skyboxDefinitions", ScriptableObject.CreateInstance<SkyboxDefinitionList>());
            BootScene.Set(gameMode, "_instantiateObjects", new GameObject[0]);
            BootScene.Set(gameMode, "_completionCriteria", new[] { LevelEditorOptionsSingleton.Criteria.StartLine, LevelEditorOptionsSingleton.Criteria.FinishLine });
            AddressableContent.Register("ModeData", gameMode);

            // The editor's singleton assets.
            AddressableContent.Register(Albenia.Framework.UGCSingletonScriptableObject.AddressablesLocationKey, ScriptableObject.CreateInstance<global::LevelEditor.LevelEditorSnappableSettings>());
            AddressableContent.Register(Albenia.Framework.UGCSingletonScriptableObject.AddressablesLocationKey, ScriptableObject.CreateInstance<global::LevelEditor.LevelEditorWallControllerSettings>());
            AddressableContent.Register(Albenia.Framework.UGCSingletonScriptableObject.AddressablesLocationKey, ScriptableObject.CreateInstance<global::LevelEditor.LevelEditorFilletSettings>());
            AddressableContent.Register("LocalisedStrings", strings);

            // The library: blank blocks of a few costs, one of them in limited stock, and the finish gantry, in one tab; the
            // start gantry, which a new level is given, is not listed.
            var tree = new List<TreeView.VariantTreeElement> { new TreeView.VariantTreeElement { name = "Root", depth = -1 } };
            var start = AddLibraryObject(0, 0, LevelEditorPlaceableObject.Category.Hidden, "StartGantry");
            var spawn = new GameObject("Spawn", typeof(BoxCollider));
            spawn.transform.SetParent(start.transform, false);
            spawn.GetComponent<BoxCollider>().size = new Vector3(3f, 3f, 3f);
            var spawnZone = spawn.AddComponent<LevelEditorCheckpointZone>();
            spawnZone._boxCollider = spawn.GetComponent<BoxCollider>();
            var locator = new GameObject("Checkpoint_0").transform;
            locator.SetParent(spawn.transform, false);
            locator.localPosition = new Vector3(0f, 2f, 0f);
            BootScene.Set(spawnZone, "_locators", new List<Transform> { locator });
            AddressableContent.Register(StartGantryKey, start.ObjectDataOwner);
            var finish = AddLibraryObject(0, 0, LevelEditorPlaceableObject.Category.Platforms, "FinishGantry");
            var zone = new GameObject("EndZone", typeof(BoxCollider));
            zone.transform.SetParent(finish.transform, false);
            zone.GetComponent<BoxCollider>().isTrigger = true;
            zone.AddComponent<LevelEditorEndZone>();
            AddressableContent.Register(FinishGantryKey, finish.ObjectDataOwner);
            // The theme's walls: no wall variants (blank).
            AddressableContent.Register(WallsKey, Load<PlaceableObjectData>("Walls", ("objectVariants", new PlaceableVariant_Base[0]), ("category", LevelEditorPlaceableObject.Category.Hidden)));
            foreach (var (cost, stock) in new[] { (100, 0), (400, 0), (10, 1) })
            {
                var block = AddLibraryObject(cost, stock);
                tree.Add(new TreeView.VariantTreeElement { name = block.name, depth = 0, Variant = block.ObjectDataOwner.DefaultVariant });
            }
            tree.Add(new TreeView.VariantTreeElement { name = finish.name, depth = 0, Variant = finish.ObjectDataOwner.DefaultVariant });
            var tabs = ScriptableObject.CreateInstance<CarrouselTabModel>();
            BootScene.Set(tabs, "_categoryTabData", new[] { new CategoryVisualData { Categories = new[] { LevelEditorPlaceableObject.Category.BasicBlocks, LevelEditorPlaceableObject.Category.Platforms }, LocTag = "wle_category_basic" } });
            var list = ScriptableObject.CreateInstance<LevelEditorObjectList>();
            BootScene.Set(list, "m_TreeElements", tree);
            BootScene.Set(list, "_carrouselTabsModel", tabs);
            BootScene.Set(list, "DefaultStartGantryData", new AssetReference(StartGantryKey));
            BootScene.Set(list, "DefaultFinishGantryDatas", new AssetReference(FinishGantryKey));
            BootScene.Set(list, "wallPODAssetRef", new AssetReference(WallsKey));
            BootScene.Set(list, "OverrideStartGantryDatas", Array.CreateInstance(typeof(LevelEditorObjectList).GetNestedType("GantryData", BindingFlags.NonPublic), 0));
            BootScene.Set(list, "OverrideFinishGantryDatas", Array.CreateInstance(typeof(LevelEditorObjectList).GetNestedType("GantryData", BindingFlags.NonPublic), 0));
            BootScene.Set(list, "BETA_startGantryAssetRef", new AssetReference(string.Empty));
            BootScene.Set(list, "BETA_wallAssetRef", new AssetReference(string.Empty));
            AddressableContent.Register(ObjectListKey, list);
        }

        /// <summary>A library object (a blank block with a scale parameter, of this name or a numbered one) of this cost,
        /// and stock if any, in the content: its data (labelled with the theme and game mode, as the object list loads them) and its variant at an
        /// address the asset registry records with its name and GUID. The GUID follows from its cost, stock and the
        /// number of objects the registry holds before it. Answers its prefab's placeable.</summary>
        public static LevelEditorPlaceableObject AddLibraryObject(int cost, int stock = 0, LevelEditorPlaceableObject.Category category = LevelEditorPlaceableObject.Category.BasicBlocks, string name = null)
        {
            byte[] registry = Addressables.LoadAssetAsync<TextAsset>(RegistryKey).Result.bytes;
            int count = 0;
            using (var reader = new BinaryReader(new MemoryStream(registry)))
                for (; reader.BaseStream.Position < reader.BaseStream.Length; count++) { reader.ReadString(); reader.ReadString(); reader.ReadString(); }

            var prefab = BootScene.Prefab(name ?? "Block_" + (count + 1));
            UnityEngine.Object.DontDestroyOnLoad(prefab); // content, not a scene's object
            prefab.AddComponent<BoxCollider>();
            var mesh = new GameObject("Mesh", typeof(MeshFilter), typeof(MeshRenderer));
            mesh.transform.SetParent(prefab.transform);
            var placeable = prefab.AddComponent<LevelEditorPlaceableObject>();
            placeable.Objects = new[] { mesh };
            prefab.AddComponent<LevelEditorScaleParameter>();
            var scaleItem = ScriptableObject.CreateInstance<LevelEditorParameterOrderItemComponent>();
            BootScene.Set(scaleItem, "_parameterType", Enum.Parse(scaleItem.GetType().GetNestedType("OrderComponentTypes", BindingFlags.NonPublic), "Scale"));
            var orderList = ScriptableObject.CreateInstance<LevelEditorParameterOrderList>();
            BootScene.Set(orderList, "_parameterOrderedItems", new LevelEditorParameterOrderItem[] { scaleItem });
            BootScene.Set(placeable, "_overrideOrderList", orderList);
            BootScene.Loaded(prefab);
            var variant = ScriptableObject.CreateInstance<PlaceableVariant_Prefab>();
            BootScene.Set(variant, "prefab", prefab);
            variant.Guid = new Guid(cost, (short)stock, (short)(count + 1), new byte[8]);
            var costs = ScriptableObject.CreateInstance<PlaceableObjectCostHandler>();
            BootScene.Set(costs, "_baseCost", cost);
            BootScene.Set(costs, "_useStock", stock > 0);
            BootScene.Set(costs, "_stockCountAllowed", stock);
            var data = Load<PlaceableObjectData>(prefab.name, ("objectVariants", new PlaceableVariant_Base[] { variant }), ("defaultVariant", variant), ("costHandler", costs),
                ("category", category), ("rotationHandler", ScriptableObject.CreateInstance<PlaceableObjectRotationHandler>()));
            AddressableContent.Register(ThemeManager.DefaultThemeID, data);
            AddressableContent.Register("GAMEMODE_GAUNTLET", data);
            string address = "Library/" + variant.Guid;
            AddressableContent.Register(address, variant);

            var records = new MemoryStream();
            records.Write(registry);
            using (var writer = new BinaryWriter(records, System.Text.Encoding.UTF8, true))
            {
                writer.Write(prefab.name);
                writer.Write(variant.Guid.ToString());
                writer.Write(address);
            }
            AddressableContent.Unregister(RegistryKey);
            AddressableContent.Register(RegistryKey, new TextAsset(System.Text.Encoding.UTF8.GetString(records.ToArray())));
            FG.Common.Loadables.AddressableLoadableAssetFactory.GetLoadableForAddress(RegistryKey).Unload(); // the next read gets this one
            return placeable;
        }

        /// <summary>The editor scene's objects; a player prefab, if given, in place of the player's character.</summary>
        public static LevelEditorManager Create(GameObject playerPrefab = null)
        {
            if (CursorManager.Instance == null) new GameObject("Cursor").AddComponent<CursorManager>();
            var uiRoot = new GameObject("----------------UI");
            new GameObject("WorldSpaceUI", typeof(Canvas)).AddComponent<LevelEditorWorldSpaceUIManager>();
            var mainCamera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            mainCamera.AddComponent<Cinemachine.CinemachineBrain>();

            // The reticle with its camera rig and wall controller.
            var reticle = BootScene.Prefab("Reticle");
            var pivot = new GameObject("Pivot");
            pivot.transform.SetParent(reticle.transform);
            var rigCamera = new GameObject("Camera");
            rigCamera.transform.SetParent(pivot.transform);
            var rig = reticle.AddComponent<LevelEditorCameraController>();
            rig._camera = rigCamera.AddComponent<Camera>();
            // The stick moves the reticle at full speed from the start of a push, at every zoom.
            BootScene.Set(rig, "_accelerationCurveMinZoom", AnimationCurve.Constant(0f, 1f, 1f));
            BootScene.Set(rig, "_accelerationCurveMaxZoom", AnimationCurve.Constant(0f, 1f, 1f));
            BootScene.Loaded(reticle);
            new GameObject("Walls").AddComponent<global::LevelEditor.LevelEditorWallController>().transform.SetParent(reticle.transform);

            // What a test run uses: the checkpoints, the random manager, the cameras' root with the intro camera, the
            // audio mixer.
            var checkpoints = new GameObject("Checkpoints");
            checkpoints.SetActive(false);
            BootScene.Set(checkpoints.AddComponent<LevelEditorCheckpointManager>(), "_teleportVolume", checkpoints.AddComponent<BoxCollider>());
            BootScene.Set(checkpoints.GetComponent<LevelEditorCheckpointManager>(), "_checkpointZones", new List<LevelEditorCheckpointZone>());
            checkpoints.GetComponent<BoxCollider>().isTrigger = true;
            checkpoints.SetActive(true);
            new GameObject("Random").AddComponent<LevelEditorRandomManager>();
            new GameObject("----------------CAMERAS");
            var mixer = new GameObject("Mixer");
            mixer.SetActive(false);
            BootScene.Set(mixer.AddComponent<FG.Common.Audio.AudioMixing>(), "_data", ScriptableObject.CreateInstance<FG.Common.Audio.AudioMixingData>());
            mixer.SetActive(true);

            var root = new GameObject("LevelEditorManager");
            root.SetActive(false);
            var costManager = root.AddComponent<LevelEditorCostManager>();
            foreach (var f in new[] { "_usedBuildPoints", "_previewBuildPoints", "_highlightBuildPoints", "_totalBuildPoints" })
                BootScene.Set(costManager, f, ScriptableObject.CreateInstance<IntVariable>());
            var ui = root.AddComponent<LevelEditorManagerUI>();
            BootScene.Set(ui, "_spectatorUIPrefab", BootScene.Prefab("SpectatorUI"));
            ui.defaultPrompts = ScriptableObject.CreateInstance<LevelEditorContextualPromptList>();
            BootScene.Set(ui.defaultPrompts, "_prompts", new List<LevelEditorContextualPrompt>());
            BootScene.Set(ui, "_publishOverlayPrefab", BootScene.Prefab("PublishOverlay"));
            var nav = new GameObject("Navigation").AddComponent<LevelEditorNavigationUIController>();
            nav.transform.SetParent(uiRoot.transform);
            nav.m_buttonTemplate = new GameObject("Button");
            nav.m_timedButtonTemplate = new GameObject("Timed");
            nav.m_timedButtonRoundTemplate = new GameObject("TimedRound");
            nav.m_timedButtonSpaceTemplate = new GameObject("TimedSpace");
            nav._navigationOverlayPrefab = BootScene.Prefab("NavigationOverlay");
            MainMenuScene.Fill(nav._navigationOverlayPrefab.AddComponent<NavigationOverlayManager>(), nav._navigationOverlayPrefab.transform, 2); // its prompt buttons, blank
            nav.defaultScreenPrompts = ScriptableObject.CreateInstance<LevelEditorScreenPromptList>();
            BootScene.Set(nav.defaultScreenPrompts, "_prompts", new List<LevelEditorScreenPrompts>());
            nav.m_messageManager = nav.gameObject.AddComponent<LevelEditorHUDMessageManager>();
            BootScene.Set(ui, "_navigationUIController", nav);
            BootScene.Set(ui, "_uiLibraryHint", new GameObject("LibraryHint"));
            BootScene.Set(ui, "_carouselObjDataVar", ScriptableObject.CreateInstance<LevelEditor.Runtime.ScriptableObjects.PlaceableObjectDataVariable>());
            var pages = ScriptableObject.CreateInstance<LevelEditorHowToMenuData>();
            pages.PageData = new UI_HowToPage[0];
            BootScene.Set(ui, "_howToMenuData", pages);
            var camera = root.AddComponent<LevelEditorManagerCamera>();
            var director = new GameObject("Director");
            director.SetActive(false);
            director.AddComponent<PlayerCameraController>();
            var cameras = director.AddComponent<CameraDirector>();
            BootScene.Set(cameras, "_closeCamera", new GameObject("Close", typeof(Cinemachine.CinemachineFreeLookRecenterExtension)).AddComponent<Cinemachine.CinemachineCustomFreeLook>());
            BootScene.Set(cameras, "_playerSpectatorCamera", new GameObject("Spectator").AddComponent<Cinemachine.CinemachineFreeLook>());
            BootScene.Set(cameras, "_spectatorFreeCamera", new GameObject("Free").AddComponent<Cinemachine.CinemachineVirtualCamera>());
            BootScene.Loaded(director);
            director.SetActive(true);
            BootScene.Set(camera, "_cameraDirector", cameras);
            BootScene.Set(camera, "TestIntroCameraPrefab", BootScene.Prefab("IntroCamera", typeof(LevelEditor_IntroCameraController)));
            var mode = root.AddComponent<LevelEditorManagerGameMode>();
            mode.GameModeOptionTags = ScriptableObject.CreateInstance<LevelEditorGameModeOptionsMenuTags>();
            var manager = root.AddComponent<LevelEditorManager>();
            BootScene.Set(manager, "_levelEditorCostManager", costManager);
            BootScene.Set(manager, "_levelEditorManagerUI", ui);
            BootScene.Set(manager, "_levelEditorManagerCamera", camera);
            BootScene.Set(manager, "_levelEditorManagerGameMode", mode);
            BootScene.Set(manager, "_selectedObject", ScriptableObject.CreateInstance<PlaceableObjectVariable>());
            BootScene.Set(manager, "_selectedObjects", ScriptableObject.CreateInstance<PlaceableObjectArrayVariable>());
            BootScene.Set(manager, "_highlightedObject", ScriptableObject.CreateInstance<PlaceableObjectVariable>());
            manager.ShadowProjectorPrefab = BootScene.Prefab("Shadow", typeof(LevelEditorShadowProjector));
            manager.PlayerPrefab = playerPrefab ?? Player();
            manager.ReticlePrefab = reticle;
            manager.HeightHelperPrefab = BootScene.Prefab("HeightHelper");
            new GameObject("Outlines").AddComponent<LevelEditorOutlineManager>();
            manager.ObjectLinkerLineRenderer = new GameObject("Linker").AddComponent<LineRenderer>();
            manager.DebugPanel = new GameObject("Debug").AddComponent<LevelEditorDebugPanel>();

            // The editor's screens: the undo menu (its history list runs top, the oldest, to bottom), the parameters
            // menu, the options menu, the test run's overlay, and those its jobs show.
            var undoScreen = BootScene.Prefab("UndoScreen", typeof(RectTransform));
            BootScene.Set(undoScreen.AddComponent<LevelEditor_UndoListInputHandler>(), "_IsVertical", true);
            BootScene.Set(undoScreen.GetComponent<LevelEditor_UndoListInputHandler>(), "_canWrap", false);
            BootScene.Loaded(undoScreen);
            // The how-to pages a new player sees first and the welcome screen, each with its continue button, selected
            // when it starts (the pad's submit presses it): the how-to's tells it the player is done, the welcome's sets
            // up building.
            var howTo = MainMenuScene.Screen<LevelEditorHowToScreenViewModel>();
            MainMenuScene.SelectAtStart(MainMenuScene.Button(howTo.transform, howTo, nameof(LevelEditorHowToScreenViewModel.Continue)));
            var welcome = MainMenuScene.Screen<LevelEditorWelcomeScreenViewModel>();
            MainMenuScene.SelectAtStart(MainMenuScene.Button(welcome.transform, ui, nameof(LevelEditorManagerUI.DisableWelcomeScreen)));
            // The options menu's save, publish (its test run first) and exit buttons, the stick moving down the list, and
            // the exit popup's confirm button and, right of it (the stick reaches it), its cancel button, which the cancel
            // action (the pad's back) presses.
            var options = BootScene.Prefab("Options", typeof(RectTransform)).AddComponent<LevelEditorOptionsViewModel>();
            var list = new GameObject("Buttons", typeof(RectTransform));
            list.transform.SetParent(options.transform, false);
            var buttons = list.AddComponent<SimpleCarrouselInputHandler>();
            BootScene.Set(buttons, "_IsVertical", true);
            BootScene.Set(buttons, "_canWrap", false);
            BootScene.Set(buttons, "_menuOptions", new[] { nameof(LevelEditorOptionsViewModel.SaveLevel), nameof(LevelEditorOptionsViewModel.StartPublish), nameof(LevelEditorOptionsViewModel.ExitEditor) }
                .Select(method => MainMenuScene.Button(list.transform, options, method)).ToArray());
            var exit = MainMenuScene.Screen<LevelEditorExitPopupViewModel>();
            MainMenuScene.SelectAtStart(MainMenuScene.Button(exit.transform, exit, nameof(LevelEditorExitPopupViewModel.Confirm)));
            var cancel = MainMenuScene.Button(exit.transform, exit, nameof(LevelEditorExitPopupViewModel.Cancel));
            cancel.transform.localPosition = Vector3.right * 100f;
            MainMenuScene.PressedOnCancel(cancel.GetComponent<UnityEngine.UI.Button>());
            // The publish popup's confirm button, the share code's confirm button on the publish success screen and the
            // publish error popup's retry button.
            var publish = MainMenuScene.Screen<LevelEditorPublishPopupViewModel>();
            MainMenuScene.SelectAtStart(MainMenuScene.Button(publish.transform, publish, nameof(LevelEditorPublishPopupViewModel.Confirm)));
            var published = MainMenuScene.Screen<LevelEditorPublishSuccessViewModel>();
            MainMenuScene.SelectAtStart(MainMenuScene.Button(published.transform, published, nameof(LevelEditorPublishSuccessViewModel.Confirm)));
            var publishError = MainMenuScene.Screen<LevelEditorPublishErrorPopupViewModel>();
            MainMenuScene.SelectAtStart(MainMenuScene.Button(publishError.transform, publishError, nameof(LevelEditorPublishErrorPopupViewModel.Retry)));
            var uiConfig = ScriptableObject.CreateInstance<UIConfig>();
            BootScene.Set(uiConfig, "_screens", new List<ScreenViewModel> { undoScreen.AddComponent<LevelEditor_UndoScreenViewModel>(), BootScene.Prefab("ParameterMenu", typeof(RectTransform)).AddComponent<LevelEditorParameterMenuViewModel>(),
                options, BootScene.Prefab("TestOverlay", typeof(RectTransform)).AddComponent<LevelEditorTestOverlayViewModel>(), exit,
                howTo, welcome, MainMenuScene.Screen<LevelEditorNavigationScreenViewModel>(), Library(), MainMenuScene.Screen<LevelEditorMessagePanelViewModel>(), MainMenuScene.Screen<LevelEditorContextTooltipContainerScreenViewModel>(),
                MainMenuScene.Screen<LevelEditorSavingOverlayViewModel>(), MainMenuScene.Screen<LevelEditorIntroCamOverlayViewModel>(), MainMenuScene.Screen<ScrimViewModel>(), MainMenuScene.Screen<LoadingSpinnerScreenViewModel>(), MainMenuScene.Screen<LoadingScreenViewModel>(),
                MainMenuScene.Screen<LevelEditorCannotPublishErrorPopupViewModel>(), MainMenuScene.Screen<BrisaRa.UI.QualifiedScreenViewModel>(), publish, published, publishError });
            var loader = new GameObject("UIConfigLoader");
            loader.SetActive(false);
            BootScene.Set(loader.AddComponent<UIConfigLoader>(), "_sharedConfig", uiConfig);
            loader.SetActive(true);

            root.SetActive(true);
            return manager;
        }

        /// <summary>The player's character as its prefab holds it (the model blank): body, motor agent moving offline,
        /// input, data, triggers, a ragdoll of three joints, grab, IK, effects and VFX controllers (the latter with the
        /// common config's effect data), accessories, the rolling-ball carry object and collider; tagged as the player.</summary>
        public static GameObject Player()
        {
            var root = BootScene.Prefab("Player");
            root.layer = 9;
            root.tag = "Player";
            GameObject Child(string name, GameObject parent)
            {
                var go = new GameObject(name);
                go.transform.SetParent(parent.transform, false);
                return go;
            }
            AnimationCurve Flat(float value) => AnimationCurve.Linear(0f, value, 1f, value);
            FallGuysIK.IKBone Bone(GameObject parent)
            {
                var bone = Child("bone", parent).AddComponent<FallGuysIK.IKBone>();
                var tip = Child("tip", bone.gameObject);
                tip.transform.localPosition = Vector3.right * 0.5f;
                BootScene.Set(bone, "_child", tip.transform);
                return bone;
            }
            var body = root.AddComponent<Rigidbody>();
            var capsule = root.AddComponent<CapsuleCollider>();
            var motor = root.AddComponent<FG.Common.Character.MotorSystem.MotorAgent>();
            BootScene.Set(motor, "_motorFunctionsConfig", FG.Common.Character.MotorSystem.MotorAgent.MotorAgentConfiguration.Offline);
            var character = root.AddComponent<FallGuysCharacterController>();
            root.AddComponent<FallGuysCharacterControllerInput>();
            var grab = root.AddComponent<GrabController>();

            var data = ScriptableObject.CreateInstance<CharacterControllerData>();
            BootScene.Loaded(data);
            data.groundCheckLayers = ScriptableObject.CreateInstance<LayerMaskScriptableObject>();
            data.groundCheckLayers.layerMask = 1;
            data.normalMaxSpeed = 9.5f;
            data.normalTurnSpeed = 10f;
            data.normalVelocityScalingCurve = Flat(10f);
            data.normalDragScalingCurve = Flat(10f);
            data.aerialVelocityScalingCurve = Flat(5f);
            data.aerialDragScalingCurve = Flat(1f);
            data.forwardAccCurve = Flat(100f);
            data.turnModCurve = Flat(0f);
            data.jumpForce = new Vector3(0f, 17f, 0f);
            data.grabbableLayers = 1 << 10;

            var hand = Child("hand", root).AddComponent<TriggerTracker>();
            hand.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            BootScene.Set(grab, "_handTriggerTracker", hand);
            var ik = hand.gameObject.AddComponent<FallGuysIK.FallGuyIkController>();
            BootScene.Set(ik, "_rightArmBones", new[] { Bone(hand.gameObject) });
            BootScene.Set(ik, "_leftArmBones", new[] { Bone(hand.gameObject) });
            BootScene.Set(ik, "_chestBone", Bone(hand.gameObject));
            BootScene.Set(grab, "_fallGuysIKController", ik);

            var model = Child("model", root);
            var ragdoll = Child("ragdoll", root).AddComponent<RagdollController>();
            ragdoll.CharacterRoot = root.transform;
            ragdoll.Joints = new RagdollJoint[3];
            for (int i = 0; i < 3; i++)
            {
                var bone = Child("bone" + i, model);
                var part = Child("joint" + i, ragdoll.gameObject);
                var joint = ragdoll.Joints[i] = new RagdollJoint { Animation = bone.transform };
                var physicsJoint = part.AddComponent<ConfigurableJoint>();
                physicsJoint.connectedBody = body;
                BootScene.Set(joint, "_cachedTransform", part.transform);
                BootScene.Set(joint, "_physicsJoint", physicsJoint);
                BootScene.Set(joint, "_rigidbody", part.GetComponent<Rigidbody>() ?? part.AddComponent<Rigidbody>());
                BootScene.Set(joint, "_cachedCollider", part.AddComponent<SphereCollider>());
                BootScene.Set(joint, "_cachedColliderEvents", part.AddComponent<ColliderEvents>());
            }

            var close = Child("close", root).AddComponent<CharacterTriggerTracker>();
            BootScene.Set(close, "_collider", close.gameObject.AddComponent<SphereCollider>());
            var ball = root.AddComponent<FallGuyCarryObject>();
            var ballCollider = Child("ball", root);
            ballCollider.AddComponent<SphereCollider>().isTrigger = true;
            BootScene.Set(ball, "_collidersGameObject", ballCollider);
            var tail = Child("tail", root).AddComponent<Levels.Tag.TailTagAccessory>();
            BootScene.Set(tail, "_tail", Child("tailMesh", tail.gameObject));
            BootScene.Set(character, "_tailAnimator", tail.gameObject.AddComponent<Animator>());
            var fx = Child("fx", root).AddComponent<FG.Common.Audio.FallGuysCharacterFxController>();
            BootScene.Set(fx, "_characterController", character);
            var vfx = root.AddComponent<FallGuyVFXController>();
            BootScene.Set(vfx, "_characterVfx", BootScene.CharacterVfx); // the common config's, which the boot loads
            BootScene.Set(vfx, "_fxController", fx);
            BootScene.Set(fx, "_vfxController", vfx);

            BootScene.Set(character, "_motorAgent", motor);
            BootScene.Set(character, "_grabController", grab);
            BootScene.Set(character, "_data", data);
            BootScene.Set(character, "_collider", capsule);
            BootScene.Set(character, "_rollingBallCollider", root.AddComponent<SphereCollider>());
            var animator = model.AddComponent<Animator>();
            animator.runtimeAnimatorController = new RuntimeAnimatorController { m_Layers = new[] { "Base Layer", "UpperBody", "Arms", "FullBody" } };
            BootScene.Set(character, "_animator", animator);
            BootScene.Set(fx, "_animator", animator);
            BootScene.Set(character, "_visualSubObject", model);
            BootScene.Set(character, "_closeCharacterTrigger", close);
            BootScene.Set(character, "_ragdollController", ragdoll);
            BootScene.Set(character, "_carryTrigger", Child("carry", root).AddComponent<TriggerTracker>());
            BootScene.Set(character, "_rollingBallCarryObject", ball);
            BootScene.Set(character, "_tailTagAccessory", tail);
            BootScene.Set(character, "_infectedAccessory", Child("infected", root).AddComponent<Levels.Infected.InfectedAccessory>());
            BootScene.Set(character, "_invisibeansAccessory", Child("invisible", root).AddComponent<Levels.Tag.InvisibeansAccessory>());
            BootScene.Set(character, "_fxController", fx);
            BootScene.Loaded(root);
            return root;
        }

        /// <summary>The library's screen: a tile per object of the tab, made by the tiles' binding from the tile prefab
        /// (each highlights its object when selected), in a carousel the screen's input controller moves through with
        /// the stick and whose selected tile it picks on submit; the categories' and a folder's carousels beside it.</summary>
        private static ScreenViewModel Library()
        {
            ScreenViewModel screen = MainMenuScene.Screen<LevelEditorCarrouselViewModel>();
            SimpleCarrouselInputHandler Carrousel(string name)
            {
                var go = new GameObject(name, typeof(RectTransform));
                go.transform.SetParent(screen.transform, false);
                var carrousel = go.AddComponent<SimpleCarrouselInputHandler>();
                BootScene.Set(carrousel, "HorizontalAction", -1); // the controller reads the stick for it
                BootScene.Set(carrousel, "VerticalAction", -1);
                BootScene.Set(carrousel, "_menuOptions", new GameObject[0]);
                return carrousel;
            }
            // A tile is a toggle that turns on when selected, and its object is highlighted as it does.
            var tile = BootScene.Prefab("Tile", typeof(RectTransform)).AddComponent<LevelEditorCarrouselItemViewModel>();
            tile.gameObject.AddComponent<UICustomToggle>().onValueChanged.AddPersistentListener(tile, nameof(LevelEditorCarrouselItemViewModel.OnHighlight));
            var tween = tile.gameObject.AddComponent<TweenOnToggleSubMenu>();
            foreach (string state in new[] { "_toggleOn", "_toggleOff" })
            {
                var part = new GameObject(state, typeof(RectTransform), typeof(CanvasGroup));
                part.transform.SetParent(tile.transform, false);
                BootScene.Set(tween, state, part.GetComponent<RectTransform>());
            }
            SimpleCarrouselInputHandler items = Carrousel("Items");
            var tiles = MainMenuScene.Bind<ObjectCarrouselCollectionBinding>(items.gameObject, nameof(LevelEditorCarrouselViewModel.CarrouselItems));
            BootScene.Set(tiles, "_prefab", tile);
            BootScene.Set(tiles, "_inputHandler", items);
            BootScene.Set(tiles, "_rootRect", items.GetComponent<RectTransform>());
            BootScene.Set(tiles, "_tweenPause", items.gameObject.AddComponent<LevelEditor_TweenPauseMenu>());
            var controller = screen.gameObject.AddComponent<LevelEditorCarrouselInputController>();
            BootScene.Set(controller, "_categoriesCarrousel", Carrousel("Categories"));
            BootScene.Set(controller, "_itemsCarrousel", items);
            BootScene.Set(controller, "_folderCarrousel", Carrousel("Folder"));
            return screen;
        }

        /// <summary>As the engine loads a data asset: its serialized fields are set before it wakes.</summary>
        private static T Load<T>(string name, params (string field, object value)[] fields) where T : ScriptableObject
        {
            var saved = (T)Activator.CreateInstance(typeof(T), true);
            foreach (var (field, value) in fields) BootScene.Set(saved, field, value);
            T asset = UnityEngine.Object.Instantiate(saved);
            asset.name = name;
            return asset;
        }
    }
}
