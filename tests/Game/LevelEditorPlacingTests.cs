using System;
using FG.Common;
using LevelEditor.Runtime.ScriptableObjects;
using ScriptableObjects;
using Tests.UI;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    // The level editor scene as its prefab wires it: the manager with its UI, camera, game-mode and cost
    // parts, a theme, and one placeable object in the library.
    public class LevelEditorPlacingTests : IDisposable
    {
        private readonly System.Collections.Generic.HashSet<GameObject> _before;

        public LevelEditorPlacingTests()
        {
            StartGame();
            _before = new System.Collections.Generic.HashSet<GameObject>(UnityEngine.Object.FindObjectsOfType<GameObject>(true));
        }

        // The editor scene is closed again; what the game had before it opened stays.
        public void Dispose()
        {
            MIVAREX.Utility.Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor = false;
            RewiredManager.Instance.SetActiveMap(global::RewiredConsts.Category.Default); // gameplay input again
            foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>(true))
                if (!_before.Contains(go) && go.transform.parent == null && !Array.Exists(go.GetComponents<MonoBehaviour>(), c => c.GetType().BaseType?.Name == "Singleton`1"))
                    UnityEngine.Object.Destroy(go);
            EngineLoop.RunFrames(1);
        }

        private static T Asset<T>() where T : ScriptableObject => ScriptableObject.CreateInstance<T>();

        // As the engine loads a prefab: serialized lists, arrays, strings and curves are never null.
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

        // A prefab as the content holds it: an active object under an inactive holder, so its clones wake.
        private static GameObject Prefab(string name, params Type[] components)
        {
            var holder = new GameObject(name + " asset");
            holder.SetActive(false);
            var go = new GameObject(name, components);
            go.transform.SetParent(holder.transform);
            return go;
        }

        private static bool s_GameStarted;

        // What the game has up before its level editor opens: game state, input, cursor, customisation,
        // CMS settings, the editor's singleton assets, theme and mode lists, and the screen system with the
        // editor's undo history screen.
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
            var theme = Asset<ThemeData>();
            Fields.Set(theme, "id", "THEME_VANILLA");
            Fields.Set(theme, "carouselItemData", new FG.Common.Fraggle.FraggleCommonManager.CarouselItemData());
            ThemeManager.InitializeThemeData(new[] { theme });
            ThemeManager.SetLevelTheme(theme);
            GameModeManager.InitializeGameModeData(new Albenia.LevelEditor.Runtime.GameModeData[0]);

            UnityEngine.AddressableAssets.AddressableContent.Register(Albenia.Framework.UGCSingletonScriptableObject.AddressablesLocationKey, Asset<global::LevelEditor.LevelEditorSnappableSettings>());
            UnityEngine.AddressableAssets.AddressableContent.Register(Albenia.Framework.UGCSingletonScriptableObject.AddressablesLocationKey, Asset<global::LevelEditor.LevelEditorWallControllerSettings>());
            UnityEngine.AddressableAssets.AddressableContent.Register(Albenia.Framework.UGCSingletonScriptableObject.AddressablesLocationKey, Asset<global::LevelEditor.LevelEditorFilletSettings>());
            var cache = Albenia.Framework.UGCSingletonScriptableObject.CacheInstances();
            while (cache.MoveNext()) { }
            CMSGlobalSettings.Load("pc", new FG.Common.CMS.FallGuysCMSData { Settings = new FG.Common.CMS.SettingsData() });
            _ = MIVAREX.Utility.Singleton<LevelEditorManagerProxy>.Instance;

            PlayerPrefsWrapper.SetBool("EditorFTUE", false); // the editor's tutorial was seen before
            var screens = new GameObject("UIManager");
            screens.SetActive(false);
            var uiManager = screens.AddComponent<BrisaRa.UI.Core.UIManager>();
            Fields.Set(uiManager, "_defaultCanvas", "Client");
            Fields.Set(uiManager, "_canvases", new[] { new BrisaRa.UI.Core.UIManager.UICanvasEntry { Name = "Client", CanvasPrefab = Prefab("Canvas").AddComponent<BrisaRa.UI.Core.UICanvas>() } });
            screens.SetActive(true);
            var uiConfig = Asset<BrisaRa.UI.Core.UIConfig>();
            Fields.Set(uiConfig, "_screens", new System.Collections.Generic.List<BrisaRa.UI.Core.ScreenViewModel> { Prefab("UndoScreen", typeof(RectTransform)).AddComponent<LevelEditor_UndoScreenViewModel>(), Prefab("ParameterMenu", typeof(RectTransform)).AddComponent<LevelEditorParameterMenuViewModel>() });
            uiManager.AddUIConfig(uiConfig, false);
        }

        private static LevelEditorManager OpenEditor(int cost, out GameObject prefab, int stock = 0)
        {
            MIVAREX.Utility.Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor = true; // as the menu's create button leaves it
            var uiRoot = new GameObject("----------------UI");
            new GameObject("WorldSpaceUI", typeof(Canvas)).AddComponent<LevelEditorWorldSpaceUIManager>();
            var mainCamera = Camera.main != null ? Camera.main.gameObject : new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            if (mainCamera.GetComponent<Cinemachine.CinemachineBrain>() == null) mainCamera.AddComponent<Cinemachine.CinemachineBrain>();

            // The reticle with its camera rig and wall controller.
            var reticle = Prefab("Reticle");
            var pivot = new GameObject("Pivot");
            pivot.transform.SetParent(reticle.transform);
            var rigCamera = new GameObject("Camera");
            rigCamera.transform.SetParent(pivot.transform);
            var rig = reticle.AddComponent<LevelEditorCameraController>();
            rig._camera = rigCamera.AddComponent<Camera>();
            Loaded(reticle);
            new GameObject("Walls").AddComponent<global::LevelEditor.LevelEditorWallController>().transform.SetParent(reticle.transform);

            // A library item: its data, cost rule and prefab.
            prefab = Prefab("Block");
            prefab.AddComponent<BoxCollider>();
            var mesh = new GameObject("Mesh", typeof(MeshFilter), typeof(MeshRenderer));
            mesh.transform.SetParent(prefab.transform);
            prefab.AddComponent<LevelEditorPlaceableObject>().Objects = new[] { mesh };
            prefab.AddComponent<LevelEditorScaleParameter>();
            var scaleItem = Asset<LevelEditorParameterOrderItemComponent>();
            Fields.Set(scaleItem, "_parameterType", Enum.Parse(scaleItem.GetType().GetNestedType("OrderComponentTypes", System.Reflection.BindingFlags.NonPublic), "Scale"));
            var orderList = Asset<LevelEditorParameterOrderList>();
            Fields.Set(orderList, "_parameterOrderedItems", new LevelEditorParameterOrderItem[] { scaleItem });
            Fields.Set(prefab.GetComponent<LevelEditorPlaceableObject>(), "_overrideOrderList", orderList);
            Loaded(prefab);
            var variant = Asset<PlaceableVariant_Prefab>();
            Fields.Set(variant, "prefab", prefab);
            var costs = Asset<PlaceableObjectCostHandler>();
            Fields.Set(costs, "_baseCost", cost);
            Fields.Set(costs, "_useStock", stock > 0);
            Fields.Set(costs, "_stockCountAllowed", stock);
            var data = Asset<PlaceableObjectData>();
            Fields.Set(data, "objectVariants", new PlaceableVariant_Base[] { variant });
            Fields.Set(data, "defaultVariant", variant);
            Fields.Set(data, "costHandler", costs);
            Fields.Set(data, "rotationHandler", Asset<PlaceableObjectRotationHandler>());
            UnityEngine.Object.Instantiate(data);

            var root = new GameObject("LevelEditorManager");
            root.SetActive(false);
            var costManager = root.AddComponent<LevelEditorCostManager>();
            foreach (var f in new[] { "_usedBuildPoints", "_previewBuildPoints", "_highlightBuildPoints", "_totalBuildPoints" })
                Fields.Set(costManager, f, Asset<IntVariable>());
            var ui = root.AddComponent<LevelEditorManagerUI>();
            Fields.Set(ui, "_spectatorUIPrefab", Prefab("SpectatorUI"));
            ui.defaultPrompts = Asset<LevelEditorContextualPromptList>();
            Fields.Set(ui.defaultPrompts, "_prompts", new System.Collections.Generic.List<LevelEditorContextualPrompt>());
            Fields.Set(ui, "_publishOverlayPrefab", Prefab("PublishOverlay"));
            var nav = new GameObject("Navigation").AddComponent<LevelEditorNavigationUIController>();
            nav.transform.SetParent(uiRoot.transform);
            nav.m_buttonTemplate = new GameObject("Button");
            nav.m_timedButtonTemplate = new GameObject("Timed");
            nav.m_timedButtonRoundTemplate = new GameObject("TimedRound");
            nav.m_timedButtonSpaceTemplate = new GameObject("TimedSpace");
            nav._navigationOverlayPrefab = Prefab("NavigationOverlay");
            nav._navigationOverlayPrefab.AddComponent<NavigationOverlayManager>();
            nav.defaultScreenPrompts = Asset<LevelEditorScreenPromptList>();
            Fields.Set(nav.defaultScreenPrompts, "_prompts", new System.Collections.Generic.List<LevelEditorScreenPrompts>());
            nav.m_messageManager = nav.gameObject.AddComponent<LevelEditorHUDMessageManager>();
            Fields.Set(ui, "_navigationUIController", nav);
            Fields.Set(ui, "_uiLibraryHint", new GameObject("LibraryHint"));
            var camera = root.AddComponent<LevelEditorManagerCamera>();
            var director = new GameObject("Director");
            director.SetActive(false);
            director.AddComponent<PlayerCameraController>();
            var cameras = director.AddComponent<CameraDirector>();
            Fields.Set(cameras, "_closeCamera", new GameObject("Close").AddComponent<Cinemachine.CinemachineCustomFreeLook>());
            Fields.Set(cameras, "_playerSpectatorCamera", new GameObject("Spectator").AddComponent<Cinemachine.CinemachineFreeLook>());
            Fields.Set(cameras, "_spectatorFreeCamera", new GameObject("Free").AddComponent<Cinemachine.CinemachineVirtualCamera>());
            director.SetActive(true);
            Fields.Set(camera, "_cameraDirector", director.GetComponent<CameraDirector>());
            Fields.Set(camera, "TestIntroCameraPrefab", new GameObject("IntroCamera"));
            var mode = root.AddComponent<LevelEditorManagerGameMode>();
            var manager = root.AddComponent<LevelEditorManager>();
            Fields.Set(manager, "_levelEditorCostManager", costManager);
            Fields.Set(manager, "_levelEditorManagerUI", ui);
            Fields.Set(manager, "_levelEditorManagerCamera", camera);
            Fields.Set(manager, "_levelEditorManagerGameMode", mode);
            Fields.Set(manager, "_selectedObject", Asset<PlaceableObjectVariable>());
            Fields.Set(manager, "_selectedObjects", Asset<PlaceableObjectArrayVariable>());
            Fields.Set(manager, "_highlightedObject", Asset<PlaceableObjectVariable>());
            var bean = Prefab("Bean");
            var character = bean.AddComponent<FallGuysCharacterController>();
            Fields.Set(character, "_collider", bean.AddComponent<CapsuleCollider>());
            Fields.Set(character, "_rollingBallCollider", bean.AddComponent<SphereCollider>());
            Fields.Set(character, "additionalBodyColliders", new Collider[0]);
            manager.ShadowProjectorPrefab = new GameObject("ShadowProjector");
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

        // Job 1: a library object is placed from the reticle, moved, rotated and scaled through the scale
        // parameter of its parameters menu; the budget counts each placed object and refuses one that would
        // pass its limit.
        [Fact]
        public void PlacedObjects_MoveRotateScale_AndTheBudgetRefusesPastItsLimit()
        {
            var manager = OpenEditor(400, out GameObject prefab);
            var placeable = prefab.GetComponent<LevelEditorPlaceableObject>();
            var reticle = manager.GetCurrentState<BrisaRa.LevelEditorStateReticle>();

            Assert.True(manager.PlaceObjectFromLibrary(placeable));
            var block = reticle.SelectedObject;
            Assert.NotSame(placeable, block);
            block.Position = new Vector3(10f, 0f, 5f);
            block.RotationHandler.Rotate(block.RotationData, LevelEditorHelper.RotationDirection.RotateRight);
            manager.UI.ShowParametersMenu(LevelEditorManager.ParamMenuContext.Show, block);
            var scale = UnityEngine.Object.FindObjectOfType<LevelEditorParameterMenuViewModel>().ParameterEntries[3];
            Assert.Equal("wle_scale", scale.NodeData.UnmodifiedParamName);
            scale.NodeData.OnChangedIndex(7); // 0.25 + 7 x 0.25
            reticle.OnCloseParams();
            reticle.PlaceSelectedObject();
            EngineLoop.RunFrames(3);

            Assert.Null(reticle.SelectedObject);
            Assert.Equal(new Vector3(10f, 0f, 5f), block.transform.position);
            Assert.Equal(PlaceableObjectRotationHandler.RotationSteps, block.transform.eulerAngles.y, 3);
            Assert.Equal(new Vector3(2f, 2f, 2f), block.transform.localScale);
            Assert.Equal(400, manager.CostManager.UsedBuildPoints);

            Assert.True(manager.PlaceObjectFromLibrary(placeable));
            reticle.PlaceSelectedObject();
            EngineLoop.RunFrames(3);
            Assert.Equal(800, manager.CostManager.UsedBuildPoints);

            // 800 + 400 passes the 1000 limit: nothing is made and the count stays.
            int objects = UnityEngine.Object.FindObjectsOfType<LevelEditorPlaceableObject>().Length;
            Assert.False(manager.PlaceObjectFromLibrary(placeable));
            EngineLoop.RunFrames(3);
            Assert.Equal(objects, UnityEngine.Object.FindObjectsOfType<LevelEditorPlaceableObject>().Length);
            Assert.Equal(800, manager.CostManager.UsedBuildPoints);
        }

        private static void Settle(LevelEditorManager manager)
        {
            EngineLoop.RunFrames(2);
            Assert.True(EngineLoop.RunUntil(() => !manager.IsRestoring, 120));
            EngineLoop.RunFrames(3);
        }

        // Job 2: undo steps a move back and then the placing itself (the object and its cost go); redo
        // repeats each in turn.
        [Fact]
        public void UndoAndRedo_ReverseAndRepeatEachChange()
        {
            var manager = OpenEditor(400, out GameObject prefab);
            var reticle = manager.GetCurrentState<BrisaRa.LevelEditorStateReticle>();
            Assert.True(manager.PlaceObjectFromLibrary(prefab.GetComponent<LevelEditorPlaceableObject>()));
            var block = reticle.SelectedObject;
            block.Position = new Vector3(10f, 0f, 5f);
            reticle.PlaceSelectedObject();
            Settle(manager);

            // Picked up as the select button does (its state before the change is recorded), moved, put down.
            reticle.SetSelectedObject(block, true);
            manager.ObjectChange(block, global::LevelEditor.RecordFlags.Initial | global::LevelEditor.RecordFlags.Deleted, global::LevelEditor.RecordType.Transformed);
            block.Position = new Vector3(30f, 0f, 5f);
            reticle.PlaceSelectedObject();
            Settle(manager);
            Assert.Equal(2, manager.GUIIndex);

            manager.DoUndo(false, -1, true);
            Settle(manager);
            Assert.Equal(1, manager.GUIIndex);
            Assert.Equal(new Vector3(10f, 0f, 5f), block.transform.position);

            manager.DoUndo(false, -1, true);
            Settle(manager);
            Assert.Equal(0, manager.GUIIndex);
            Assert.False(block.gameObject.activeInHierarchy);
            Assert.Equal(0, manager.CostManager.UsedBuildPoints);

            manager.DoRedo(-1, true);
            Settle(manager);
            Assert.True(block.gameObject.activeInHierarchy);
            Assert.Equal(new Vector3(10f, 0f, 5f), block.transform.position);
            Assert.Equal(400, manager.CostManager.UsedBuildPoints);

            manager.DoRedo(-1, true);
            Settle(manager);
            Assert.Equal(2, manager.GUIIndex);
            Assert.Equal(new Vector3(30f, 0f, 5f), block.transform.position);

            // Picked up again, its scale parameter set to 2 in the parameters menu, put down; undo takes the
            // scale back.
            reticle.SetSelectedObject(block, true);
            manager.ObjectChange(block, global::LevelEditor.RecordFlags.Initial | global::LevelEditor.RecordFlags.Deleted, global::LevelEditor.RecordType.Transformed);
            manager.UI.ShowParametersMenu(LevelEditorManager.ParamMenuContext.Show, block);
            var menu = UnityEngine.Object.FindObjectOfType<LevelEditorParameterMenuViewModel>();
            menu.ParameterEntries[3].NodeData.OnChangedIndex(7);
            reticle.OnCloseParams();
            reticle.PlaceSelectedObject();
            Settle(manager);
            Assert.Equal(new Vector3(2f, 2f, 2f), block.transform.localScale);
            manager.DoUndo(false, -1, true);
            Settle(manager);
            Assert.Equal(Vector3.one, block.transform.localScale);
        }

        // An object with a stock of one is refused a second time whatever the budget, and undoing the
        // placing gives its stock back.
        [Fact]
        public void StockedObject_RefusedPastItsStock_UntilUndoTakesThePlacingBack()
        {
            var manager = OpenEditor(100, out GameObject prefab, stock: 1);
            var reticle = manager.GetCurrentState<BrisaRa.LevelEditorStateReticle>();
            var placeable = prefab.GetComponent<LevelEditorPlaceableObject>();
            Assert.True(manager.PlaceObjectFromLibrary(placeable));
            reticle.PlaceSelectedObject();
            Settle(manager);

            Assert.False(manager.PlaceObjectFromLibrary(placeable));
            manager.DoUndo(false, -1, true);
            Settle(manager);
            Assert.True(manager.PlaceObjectFromLibrary(placeable));
        }
    }
}
