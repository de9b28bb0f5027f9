using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FG.Common;
using LevelEditor.Runtime.ScriptableObjects;
using MIVAREX.Utility;
using ScriptableObjects;
using Tests.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tests.Game
{
    // The level editor scene as its prefab wires it, on what the game has up when the editor opens: the manager with its
    // UI, camera, game-mode and cost parts, the reticle and player, a theme and a game mode, the editor's singleton assets,
    // and the scene's own screen system (undo menu and parameters menu), audio manager, input manager and main camera.
    // Use: `using var scene = new LevelEditorScene();` (or one per test in a test class's constructor / Dispose), then
    // scene.Manager; scene.AddLibraryObject(cost, stock) gives a placeable library object.
    // Disposing closes it: what it made goes (but for singletons the game made on demand, which live for the process as
    // in the game), and what it changed process-wide is put back: singleton instances, the registrations of what it made
    // (Broadcaster, the input library's controller events), Rewired map states, addressables/resources content, the asset
    // registry's records, the editor's launch context, the CMS
    // loader, the game state view, the active scene, the main camera's tag, the editor flag, its tutorial pref and the
    // current level.
    public sealed class LevelEditorScene : IDisposable
    {
        private const BindingFlags Static = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        private static List<FieldInfo> s_SingletonFields;

        private HashSet<GameObject> _before;
        private object[] _singletons;
        private Dictionary<Type, Delegate> _handlers;
        private readonly Dictionary<FieldInfo, Delegate> _inputEvents = new Dictionary<FieldInfo, Delegate>();
        private List<Action<Rewired.Controller>> _lastActiveChanged;
        private readonly List<(FieldInfo field, object owner, object value)> _saved = new List<(FieldInfo, object, object)>();
        private readonly List<(Rewired.ControllerMap map, bool enabled)> _maps = new List<(Rewired.ControllerMap, bool)>();
        private readonly List<UnityEngine.Object> _assets = new List<UnityEngine.Object>();
        private readonly Scene _activeScene = SceneManager.GetActiveScene();
        private readonly GameObject _otherMainCamera;
        private readonly bool _wasInLevelEditor;
        private bool _firstEntry;
        private bool _disposed;
        private int _libraryCount;
        private readonly System.IO.MemoryStream _registry = new System.IO.MemoryStream();
        private readonly FG.Common.CMS.CMSLoader _cmsLoader = FG.Common.CMS.CMSLoader.Instance;
        private readonly IGameStateView _gameState = GameStateView.Instance;

        public LevelEditorManager Manager { get; }

        private readonly GameObject _playerPrefab;

        /// <summary>The scene; a player prefab, if given, in place of the plain bean (a test run plays it); a saved level, if
        /// given, opened for editing as the load screen's edit button opens it (its library objects added first).</summary>
        public LevelEditorScene(GameObject playerPrefab = null, LevelEditorLevel level = null, Action<LevelEditorScene> library = null)
        {
            _playerPrefab = playerPrefab;
            EngineLoop.RunFrames(1); // what an earlier test destroyed goes first, as at the end of the engine's frame
            Save();
            _otherMainCamera = Camera.main != null ? Camera.main.gameObject : null;
            if (_otherMainCamera != null) _otherMainCamera.tag = "Untagged"; // the editor's camera is the main one while it is open
            _wasInLevelEditor = Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor;
            Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor = true; // as the menu's create button leaves it
            StartGame();
            library?.Invoke(this);
            if (level == null) ClearLevel(); // the editor opens on a new level
            else
            {
                level.MakeCurrent();
                Singleton<LevelEditorOptionsSingleton>.Instance.LaunchContext = LevelEditorOptionsSingleton.LevelEditorLaunchContext.LoadLocalLevel;
            }
            Manager = Open();
        }

        // Copies of every singleton's instance, the Broadcaster's handlers, the addressables and resources content, the
        // editor's singleton-asset cache and the input maps' states, to put back on dispose.
        private void Save()
        {
            s_SingletonFields ??= AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                .Where(t => !t.IsGenericTypeDefinition && t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>))
                .Select(t => t.BaseType).Distinct()
                .SelectMany(s => new[] { s.GetField("s_Instance", Static), s.GetField("s_ApplicationIsQuitting", Static) }).ToList();
            _before = new HashSet<GameObject>(UnityEngine.Object.FindObjectsOfType<GameObject>(true));
            _singletons = s_SingletonFields.Select(f => f.GetValue(null)).ToArray();
            _handlers = new Dictionary<Type, Delegate>(Handlers);
            foreach (var e in s_InputEvents) _inputEvents.Add(e, (Delegate)e.GetValue(null));
            _lastActiveChanged = new List<Action<Rewired.Controller>>(LastActiveChanged);
            Keep(typeof(UnityEngine.AddressableAssets.AddressableContent).GetField("s_Assets", Static), null);
            Keep(typeof(Resources).GetField("s_Assets", Static), null);
            Keep(typeof(Albenia.Framework.UGCSingletonScriptableObject).GetField("_singletonScriptableObjectsByType", Static), null);
            Keep(typeof(Albenia.Framework.UGCSingletonScriptableObject).GetField("_isLoaded", Static), null);
            Keep(typeof(BrisaRa.AssetRegistry).GetField("_registry", BindingFlags.Instance | BindingFlags.NonPublic), BrisaRa.AssetRegistry.Instance);
            Keep(typeof(LevelEditorOptionsSingleton).GetField("<LaunchContext>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic), Singleton<LevelEditorOptionsSingleton>.Instance);
            foreach (Rewired.Player player in Rewired.ReInput.players.Players)
                foreach (Rewired.ControllerMap map in player.controllers.maps.GetAllMaps()) _maps.Add((map, map.enabled));
        }

        private static readonly FieldInfo[] s_InputEvents = new[] { "ControllerConnectedEvent", "ControllerPreDisconnectEvent", "ControllerDisconnectedEvent" }.Select(n => typeof(Rewired.ReInput).GetField(n, Static)).ToArray();
        private static List<Action<Rewired.Controller>> LastActiveChanged => (List<Action<Rewired.Controller>>)typeof(Rewired.ReInput.ControllerHelper).GetField("_lastActiveChanged", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Rewired.ReInput.controllers);
        private static Dictionary<Type, Delegate> Handlers => (Dictionary<Type, Delegate>)typeof(Events.EventSystem).GetField("_handlersByType", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Events.Broadcaster.Instance);

        // A handler of an object the scene made and that is now destroyed (itself, or what its closure holds).
        private static bool IsDead(object target) => target is UnityEngine.Object o ? o == null
            : target != null && target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f => f.GetValue(target) is UnityEngine.Object held && held == null);

        // The handlers now, less those added since that belong to destroyed objects.
        private static Delegate Live(Delegate now, Delegate before) =>
            now == null ? null : Delegate.Combine(now.GetInvocationList().Where(h => (before?.GetInvocationList().Contains(h) ?? false) || !IsDead(h.Target)).ToArray());

        // A field's value; a dictionary's (of lists) contents are copied, as the dictionary itself changes in place.
        private void Keep(FieldInfo field, object owner)
        {
            object value = field.GetValue(owner);
            if (value is IDictionary dictionary)
            {
                var copy = new List<DictionaryEntry>();
                foreach (DictionaryEntry e in dictionary) copy.Add(new DictionaryEntry(e.Key, e.Value is IList list && !(e.Value is Array) ? Activator.CreateInstance(list.GetType(), list) : e.Value));
                value = copy;
            }
            _saved.Add((field, owner, value));
        }

        // What the scene made goes, but for the singletons the game made on demand (kept for the process, as the game keeps
        // them and statics hold them); a singleton whose instance went with the scene gets back the one it had.
        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>(true))
                if (!_before.Contains(go) && go.transform.parent == null && !go.name.StartsWith("(singleton) ")) UnityEngine.Object.Destroy(go);
            EngineLoop.RunFrames(1);
            foreach (var asset in _assets) UnityEngine.Object.DestroyImmediate(asset);
            for (int i = 0; i < s_SingletonFields.Count; i += 2)
            {
                if (s_SingletonFields[i].GetValue(null) is UnityEngine.Object instance && instance == null || !Equals(s_SingletonFields[i + 1].GetValue(null), _singletons[i + 1]))
                {
                    s_SingletonFields[i].SetValue(null, _singletons[i]);
                    s_SingletonFields[i + 1].SetValue(null, _singletons[i + 1]);
                }
            }
            foreach (var (field, owner, value) in _saved)
            {
                if (value is List<DictionaryEntry> entries)
                {
                    var dictionary = (IDictionary)field.GetValue(owner);
                    dictionary.Clear();
                    foreach (DictionaryEntry e in entries) dictionary[e.Key] = e.Value;
                }
                else field.SetValue(owner, value);
            }
            // Registrations by what the scene made go with it: the Broadcaster's, and the input manager's on the input
            // library's controller events (which it never removes).
            foreach (var type in Handlers.Keys.ToArray())
            {
                Delegate live = Live(Handlers[type], _handlers.TryGetValue(type, out Delegate d) ? d : null);
                if (live == null) Handlers.Remove(type);
                else Handlers[type] = live;
            }
            foreach (var (field, before) in _inputEvents) field.SetValue(null, Live((Delegate)field.GetValue(null), before));
            LastActiveChanged.RemoveAll(h => !_lastActiveChanged.Contains(h) && IsDead(h.Target));
            foreach (var (map, enabled) in _maps) map.enabled = enabled;
            if (_activeScene.isLoaded) SceneManager.SetActiveScene(_activeScene);
            if (_otherMainCamera != null) _otherMainCamera.tag = "MainCamera";
            if (Singleton<FG.Common.Fraggle.FraggleCommonManager>.HasInstance) Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor = _wasInLevelEditor;
            typeof(FG.Common.CMS.CMSLoader).GetProperty("Instance").SetValue(null, _cmsLoader);
            GameStateView.Instance = _gameState;
            PlayerPrefsWrapper.SetBool("EditorFTUE", _firstEntry);
            ClearLevel();
        }

        private static void ClearLevel()
        {
            if (LevelEditorManagerProxy.LevelEditorLevels?.CurrentLevel != null) LevelEditorManagerProxy.LevelEditorLevels.ResetCurrentLevel();
        }

        public T Asset<T>() where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            _assets.Add(asset);
            return asset;
        }

        // A prefab as the content holds it: an active object under an inactive holder, so its clones wake.
        public static GameObject Prefab(string name, params Type[] components)
        {
            var holder = new GameObject(name + " asset");
            holder.SetActive(false);
            var go = new GameObject(name, components);
            go.transform.SetParent(holder.transform);
            return go;
        }

        // As the engine loads a prefab: serialized lists, arrays, strings and curves are never null.
        private static void Loaded(GameObject root)
        {
            foreach (var c in root.GetComponentsInChildren<Component>(true))
                for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null) continue;
                        var ft = f.FieldType;
                        if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                        else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                        else if (ft == typeof(string)) f.SetValue(c, "");
                        else if (ft == typeof(AnimationCurve)) f.SetValue(c, new AnimationCurve());
                    }
        }

        // This scene's own instance of a singleton, in place of one an earlier test may have left (put back on dispose).
        private static T Own<T>(GameObject go) where T : Singleton<T>
        {
            var instance = go.AddComponent<T>();
            typeof(Singleton<T>).GetField("s_Instance", Static).SetValue(null, instance);
            typeof(Singleton<T>).GetField("s_ApplicationIsQuitting", Static).SetValue(null, false);
            return instance;
        }

        // What the game has up before its level editor opens: game state, input, cursor, customisation, CMS, the editor's
        // singleton assets, theme and mode lists, the audio manager and the screen system with the editor's screens.
        private void StartGame()
        {
            MotorTests.EnsureGameState();
            new GameObject("Cursor").AddComponent<CursorManager>();
            Keep(typeof(CustomisationManager).GetField("_defaultEmoteOptions", BindingFlags.Instance | BindingFlags.NonPublic), Singleton<CustomisationManager>.Instance);
            Fields.Set(Singleton<CustomisationManager>.Instance, "_defaultEmoteOptions", new[] { Asset<EmotesOption>(), Asset<EmotesOption>(), Asset<EmotesOption>(), Asset<EmotesOption>() });
            Rewired.ReInput.players.GetPlayer(0);
            var input = new GameObject("Input");
            input.SetActive(false);
            var rewired = Own<RewiredManager>(input);
            Fields.Set(rewired, "_inputManagerPrefab", Prefab("InputManager"));
            Fields.Set(rewired, "_rewiredEventSystemPrefab", Prefab("InputEvents"));
            input.SetActive(true);
            var audio = new GameObject("Audio");
            audio.SetActive(false);
            var audioManager = Own<AudioManager>(audio);
            Fields.Set(audioManager, "_eventMasterData", Asset<FG.Common.Audio.AudioEventMasterData>());
            var soundtracks = Asset<FG.Common.Definition.AudioLevelsSoundtracksSO>();
            soundtracks.Init(new FG.Common.CMS.LevelsSoundtracksData()); // as the CMS loader does, with no soundtracks listed
            Fields.Set(audioManager, "_soundtracks", soundtracks);
            audio.SetActive(true);
            EngineLoop.RunFrames(1);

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
            GameModeManager.InitializeGameModeData(new Albenia.LevelEditor.Runtime.GameModeData[] { gameMode });
            GameModeManager.SetGameMode(gameMode);

            var cms = new FG.Common.CMS.FallGuysCMSData { Settings = new FG.Common.CMS.SettingsData(), FraggleRejectedLevelNamePairs = new FG.Common.CMS.FraggleRejectedLevelNamePairsData(), CreativeEditorValues = new FG.Common.CMS.CreativeEditorValuesData() };
            CMSGlobalSettings.Load("pc", cms);
            var cmsLoader = new GameObject("CMS");
            cmsLoader.SetActive(false);
            typeof(FG.Common.CMS.CMSLoader).GetProperty("Instance").SetValue(null, cmsLoader.AddComponent<FG.Common.CMS.CMSLoader>());
            typeof(FG.Common.CMS.CMSLoader).GetProperty("CMSData").SetValue(FG.Common.CMS.CMSLoader.Instance, cms);
            // The editor's singleton assets, as the addressables content holds them.
            UnityEngine.AddressableAssets.AddressableContent.Register(Albenia.Framework.UGCSingletonScriptableObject.AddressablesLocationKey, Asset<global::LevelEditor.LevelEditorSnappableSettings>());
            UnityEngine.AddressableAssets.AddressableContent.Register(Albenia.Framework.UGCSingletonScriptableObject.AddressablesLocationKey, Asset<global::LevelEditor.LevelEditorWallControllerSettings>());
            UnityEngine.AddressableAssets.AddressableContent.Register(Albenia.Framework.UGCSingletonScriptableObject.AddressablesLocationKey, Asset<global::LevelEditor.LevelEditorFilletSettings>());
            for (var cache = Albenia.Framework.UGCSingletonScriptableObject.CacheInstances(); cache.MoveNext();) { }
            UnityEngine.AddressableAssets.AddressableContent.Register("Code/AssetRegistry", new TextAsset()); // the asset registry (records of the library objects added)
            Fields.Set(Singleton<LevelEditorManagerProxy>.Instance, "_localisedStrings", Asset<LocalisedStrings>());

            _firstEntry = PlayerPrefsWrapper.GetBool("EditorFTUE", true);
            PlayerPrefsWrapper.SetBool("EditorFTUE", false); // the editor's tutorial was seen before
            var screens = new GameObject("UIManager");
            screens.SetActive(false);
            var uiManager = Own<BrisaRa.UI.Core.UIManager>(screens);
            Fields.Set(uiManager, "_defaultCanvas", "Client");
            Fields.Set(uiManager, "_canvases", new[] { new BrisaRa.UI.Core.UIManager.UICanvasEntry { Name = "Client", CanvasPrefab = Prefab("Canvas").AddComponent<BrisaRa.UI.Core.UICanvas>() } });
            screens.SetActive(true);
            var uiConfig = Asset<BrisaRa.UI.Core.UIConfig>();
            var undoScreen = Prefab("UndoScreen", typeof(RectTransform)); // the undo menu: its history list runs top (oldest) to bottom
            Fields.Set(undoScreen.AddComponent<LevelEditor_UndoListInputHandler>(), "_IsVertical", true);
            Fields.Set(undoScreen.GetComponent<LevelEditor_UndoListInputHandler>(), "_canWrap", false);
            Loaded(undoScreen);
            Fields.Set(uiConfig, "_screens", new List<BrisaRa.UI.Core.ScreenViewModel> { undoScreen.AddComponent<LevelEditor_UndoScreenViewModel>(), Prefab("ParameterMenu", typeof(RectTransform)).AddComponent<LevelEditorParameterMenuViewModel>(),
                Prefab("Options", typeof(RectTransform)).AddComponent<LevelEditorOptionsViewModel>(), Prefab("TestOverlay", typeof(RectTransform)).AddComponent<LevelEditorTestOverlayViewModel>() });
            uiManager.AddUIConfig(uiConfig, false);
        }

        /// <summary>A library object (a block with a scale parameter) of this cost, and stock if any; its prefab's placeable.
        /// Its variant's GUID (of its cost, stock and place among the scene's library objects) is the same in every scene;
        /// the asset registry holds it (name, GUID, address of the variant).</summary>
        public LevelEditorPlaceableObject AddLibraryObject(int cost, int stock = 0)
        {
            var prefab = Prefab("Block");
            prefab.AddComponent<BoxCollider>();
            var mesh = new GameObject("Mesh", typeof(MeshFilter), typeof(MeshRenderer));
            mesh.transform.SetParent(prefab.transform);
            var placeable = prefab.AddComponent<LevelEditorPlaceableObject>();
            placeable.Objects = new[] { mesh };
            prefab.AddComponent<LevelEditorScaleParameter>();
            var scaleItem = Asset<LevelEditorParameterOrderItemComponent>();
            Fields.Set(scaleItem, "_parameterType", Enum.Parse(scaleItem.GetType().GetNestedType("OrderComponentTypes", BindingFlags.NonPublic), "Scale"));
            var orderList = Asset<LevelEditorParameterOrderList>();
            Fields.Set(orderList, "_parameterOrderedItems", new LevelEditorParameterOrderItem[] { scaleItem });
            Fields.Set(placeable, "_overrideOrderList", orderList);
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
            variant.Guid = new Guid(cost, (short)stock, (short)_libraryCount++, new byte[8]);
            _assets.Add(UnityEngine.Object.Instantiate(data)); // loaded: its variants learn their owner
            string address = "Library/" + variant.Guid;
            UnityEngine.AddressableAssets.AddressableContent.Register(address, variant);
            using (var writer = new System.IO.BinaryWriter(_registry, System.Text.Encoding.UTF8, true))
            {
                writer.Write($"Block_{_libraryCount}");
                writer.Write(variant.Guid.ToString());
                writer.Write(address);
            }
            UnityEngine.AddressableAssets.AddressableContent.Unregister("Code/AssetRegistry");
            UnityEngine.AddressableAssets.AddressableContent.Register("Code/AssetRegistry", new TextAsset(System.Text.Encoding.UTF8.GetString(_registry.ToArray())));
            FG.Common.Loadables.AddressableLoadableAssetFactory.GetLoadableForAddress("Code/AssetRegistry").Unload(); // the next read gets this one
            return placeable;
        }

        private LevelEditorManager Open()
        {
            var uiRoot = new GameObject("----------------UI");
            new GameObject("WorldSpaceUI", typeof(Canvas)).AddComponent<LevelEditorWorldSpaceUIManager>();
            var mainCamera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            mainCamera.AddComponent<Cinemachine.CinemachineBrain>();

            // The reticle with its camera rig and wall controller.
            var reticle = Prefab("Reticle");
            var pivot = new GameObject("Pivot");
            pivot.transform.SetParent(reticle.transform);
            var rigCamera = new GameObject("Camera");
            rigCamera.transform.SetParent(pivot.transform);
            reticle.AddComponent<LevelEditorCameraController>()._camera = rigCamera.AddComponent<Camera>();
            Loaded(reticle);
            new GameObject("Walls").AddComponent<global::LevelEditor.LevelEditorWallController>().transform.SetParent(reticle.transform);

            var root = new GameObject("LevelEditorManager");
            root.SetActive(false);
            var costManager = root.AddComponent<LevelEditorCostManager>();
            foreach (var f in new[] { "_usedBuildPoints", "_previewBuildPoints", "_highlightBuildPoints", "_totalBuildPoints" })
                Fields.Set(costManager, f, Asset<IntVariable>());
            var ui = root.AddComponent<LevelEditorManagerUI>();
            Fields.Set(ui, "_spectatorUIPrefab", Prefab("SpectatorUI"));
            ui.defaultPrompts = Asset<LevelEditorContextualPromptList>();
            Fields.Set(ui.defaultPrompts, "_prompts", new List<LevelEditorContextualPrompt>());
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
            Fields.Set(nav.defaultScreenPrompts, "_prompts", new List<LevelEditorScreenPrompts>());
            nav.m_messageManager = nav.gameObject.AddComponent<LevelEditorHUDMessageManager>();
            Fields.Set(ui, "_navigationUIController", nav);
            Fields.Set(ui, "_uiLibraryHint", new GameObject("LibraryHint"));
            var camera = root.AddComponent<LevelEditorManagerCamera>();
            var director = new GameObject("Director");
            director.SetActive(false);
            director.AddComponent<PlayerCameraController>();
            var cameras = director.AddComponent<CameraDirector>();
            Fields.Set(cameras, "_closeCamera", new GameObject("Close", typeof(Cinemachine.CinemachineFreeLookRecenterExtension)).AddComponent<Cinemachine.CinemachineCustomFreeLook>());
            Fields.Set(cameras, "_playerSpectatorCamera", new GameObject("Spectator").AddComponent<Cinemachine.CinemachineFreeLook>());
            Fields.Set(cameras, "_spectatorFreeCamera", new GameObject("Free").AddComponent<Cinemachine.CinemachineVirtualCamera>());
            director.SetActive(true);
            Fields.Set(camera, "_cameraDirector", cameras);
            Fields.Set(camera, "TestIntroCameraPrefab", new GameObject("IntroCamera"));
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
            var bean = Prefab("Bean");
            bean.tag = "Player";
            var character = bean.AddComponent<FallGuysCharacterController>();
            Fields.Set(character, "_collider", bean.AddComponent<CapsuleCollider>());
            Fields.Set(character, "_rollingBallCollider", bean.AddComponent<SphereCollider>());
            Fields.Set(character, "additionalBodyColliders", new Collider[0]);
            manager.ShadowProjectorPrefab = Prefab("Shadow", typeof(LevelEditorShadowProjector));
            manager.PlayerPrefab = _playerPrefab ?? bean;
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
