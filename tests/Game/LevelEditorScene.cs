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
    // The level editor scene as the start builds it (Start.LevelEditorScene: the editor's content and the scene's
    // objects), on what the game has up when the editor opens, which this test process lacks and makes here: game state,
    // input, audio and UI managers, cursor, customisation, CMS, and the theme and game mode the editor's data initialiser
    // loads, set as the editor's scene load sets them.
    // Use: `using var scene = new LevelEditorScene();` (or one per test in a test class's constructor / Dispose), then
    // scene.Manager; scene.AddLibraryObject(cost, stock) gives a placeable library object.
    // Disposing closes it: what it made goes (objects and data assets, but for singletons the game made on demand, which
    // live for the process as in the game), and what it changed process-wide is put back: singleton instances, the
    // registrations of what it made (Broadcaster, the input library's controller events), Rewired map states,
    // addressables/resources content, the asset registry's records, the editor's launch context and completion criteria, the CMS loader, the game
    // state view, the active scene, the main camera's tag, the editor flag, its tutorial pref and the current level.
    public sealed class LevelEditorScene : IDisposable
    {
        private const BindingFlags Static = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        private static List<FieldInfo> s_SingletonFields;

        private HashSet<GameObject> _before;
        private HashSet<ScriptableObject> _assetsBefore;
        private object[] _singletons;
        private Dictionary<Type, Delegate> _handlers;
        private readonly Dictionary<FieldInfo, Delegate> _inputEvents = new Dictionary<FieldInfo, Delegate>();
        private List<Action<Rewired.Controller>> _lastActiveChanged;
        private readonly List<(FieldInfo field, object owner, object value)> _saved = new List<(FieldInfo, object, object)>();
        private readonly List<(Rewired.ControllerMap map, bool enabled)> _maps = new List<(Rewired.ControllerMap, bool)>();
        private readonly Scene _activeScene = SceneManager.GetActiveScene();
        private readonly GameObject _otherMainCamera;
        private readonly bool _wasInLevelEditor;
        private bool _firstEntry;
        private bool _disposed;
        private readonly FG.Common.CMS.CMSLoader _cmsLoader = FG.Common.CMS.CMSLoader.Instance;
        private readonly IGameStateView _gameState = GameStateView.Instance;

        public LevelEditorManager Manager { get; }

        /// <summary>The scene; a player prefab, if given, in place of the plain bean (a test run plays it); a saved level, if
        /// given, opened for editing as the load screen's edit button opens it (its library objects added first).</summary>
        public LevelEditorScene(GameObject playerPrefab = null, LevelEditorLevel level = null, Action<LevelEditorScene> library = null)
        {
            EngineLoop.RunFrames(1); // what an earlier test destroyed goes first, as at the end of the engine's frame
            MotorTests.MakeScene(); // the managers the player's character asks for, kept for the process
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
            Manager = Start.LevelEditorScene.Create(playerPrefab);
            EngineLoop.RunFrames(3);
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
            _assetsBefore = new HashSet<ScriptableObject>(Resources.FindObjectsOfTypeAll<ScriptableObject>());
            _singletons = s_SingletonFields.Select(f => f.GetValue(null)).ToArray();
            _handlers = new Dictionary<Type, Delegate>(Handlers);
            foreach (var e in s_InputEvents) _inputEvents.Add(e, (Delegate)e.GetValue(null));
            _lastActiveChanged = new List<Action<Rewired.Controller>>(LastActiveChanged);
            Keep(typeof(UnityEngine.AddressableAssets.AddressableContent).GetField("s_Assets", Static), null);
            Keep(typeof(Resources).GetField("s_Assets", Static), null);
            Keep(typeof(Albenia.Framework.UGCSingletonScriptableObject).GetField("_singletonScriptableObjectsByType", Static), null);
            Keep(typeof(Albenia.Framework.UGCSingletonScriptableObject).GetField("_isLoaded", Static), null);
            Keep(typeof(BrisaRa.AssetRegistry).GetField("_registry", BindingFlags.Instance | BindingFlags.NonPublic), BrisaRa.AssetRegistry.Instance);
            foreach (string field in new[] { "<LaunchContext>k__BackingField", "<CompletionCriteria>k__BackingField" })
                Keep(typeof(LevelEditorOptionsSingleton).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic), Singleton<LevelEditorOptionsSingleton>.Instance);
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
            foreach (var asset in Resources.FindObjectsOfTypeAll<ScriptableObject>()) if (!_assetsBefore.Contains(asset)) UnityEngine.Object.DestroyImmediate(asset);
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

        public T Asset<T>() where T : ScriptableObject => ScriptableObject.CreateInstance<T>();

        // A prefab as the content holds it: an active object under an inactive holder, so its clones wake.
        public static GameObject Prefab(string name, params Type[] components)
        {
            var holder = new GameObject(name + " asset");
            holder.SetActive(false);
            var go = new GameObject(name, components);
            go.transform.SetParent(holder.transform);
            return go;
        }

        // This scene's own instance of a singleton, in place of one an earlier test may have left (put back on dispose).
        private static T Own<T>(GameObject go) where T : Singleton<T>
        {
            var instance = go.AddComponent<T>();
            typeof(Singleton<T>).GetField("s_Instance", Static).SetValue(null, instance);
            typeof(Singleton<T>).GetField("s_ApplicationIsQuitting", Static).SetValue(null, false);
            return instance;
        }

        // What the game has up before its level editor opens: game state, input, customisation, CMS, the editor's content
        // (its theme and mode set), the audio manager and the screen system.
        private void StartGame()
        {
            MotorTests.EnsureGameState();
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
            var events = Asset<FG.Common.Audio.AudioEventMasterData>();
            Start.BootScene.Loaded(events); // each event and parameter name empty, as the start's
            Fields.Set(audioManager, "_eventMasterData", events);
            var soundtracks = Asset<FG.Common.Definition.AudioLevelsSoundtracksSO>();
            soundtracks.Init(new FG.Common.CMS.LevelsSoundtracksData()); // as the CMS loader does, with no soundtracks listed
            Fields.Set(audioManager, "_soundtracks", soundtracks);
            audio.SetActive(true);
            EngineLoop.RunFrames(1);

            var cms = new FG.Common.CMS.FallGuysCMSData { Settings = new FG.Common.CMS.SettingsData(), FraggleRejectedLevelNamePairs = new FG.Common.CMS.FraggleRejectedLevelNamePairsData(), CreativeEditorValues = new FG.Common.CMS.CreativeEditorValuesData() };
            CMSGlobalSettings.Load("pc", cms);
            var cmsLoader = new GameObject("CMS");
            cmsLoader.SetActive(false);
            typeof(FG.Common.CMS.CMSLoader).GetProperty("Instance").SetValue(null, cmsLoader.AddComponent<FG.Common.CMS.CMSLoader>());
            typeof(FG.Common.CMS.CMSLoader).GetProperty("CMSData").SetValue(FG.Common.CMS.CMSLoader.Instance, cms);
            // The editor's content; its theme and game mode as the data initialiser loads them and the editor's scene
            // load sets them, its singleton assets cached and its localised strings loaded.
            Start.LevelEditorScene.RegisterContent(Asset<LocalisedStrings>());
            ThemeManager.InitializeThemeData(UnityEngine.AddressableAssets.Addressables.LoadAssetsAsync<ThemeData>("ThemeData", null).Result.ToArray());
            GameModeManager.InitializeGameModeData(UnityEngine.AddressableAssets.Addressables.LoadAssetsAsync<Albenia.LevelEditor.Runtime.GameModeData>("ModeData", null).Result.ToArray());
            ThemeManager.SetLevelTheme(ThemeManager.DefaultThemeID);
            GameModeManager.SetGameMode(GameModeManager.GetAvailableGameMode("GAMEMODE_GAUNTLET"));
            for (var cache = Albenia.Framework.UGCSingletonScriptableObject.CacheInstances(); cache.MoveNext();) { }
            Fields.Set(Singleton<LevelEditorManagerProxy>.Instance, "_localisedStrings", UnityEngine.AddressableAssets.Addressables.LoadAssetAsync<LocalisedStrings>("LocalisedStrings").Result);

            _firstEntry = PlayerPrefsWrapper.GetBool("EditorFTUE", true);
            PlayerPrefsWrapper.SetBool("EditorFTUE", false); // the editor's tutorial was seen before
            var screens = new GameObject("UIManager");
            screens.SetActive(false);
            var uiManager = Own<BrisaRa.UI.Core.UIManager>(screens);
            Fields.Set(uiManager, "_defaultCanvas", "Client");
            Fields.Set(uiManager, "_canvases", new[] { new BrisaRa.UI.Core.UIManager.UICanvasEntry { Name = "Client", CanvasPrefab = Prefab("Canvas").AddComponent<BrisaRa.UI.Core.UICanvas>() } });
            screens.SetActive(true);
        }

        /// <summary>A library object of this cost, and stock if any, added to the start's content; its prefab's placeable.
        /// Its variant's GUID (of its cost, stock and place among the scene's library objects) is the same in every scene.</summary>
        public LevelEditorPlaceableObject AddLibraryObject(int cost, int stock = 0) => Start.LevelEditorScene.AddLibraryObject(cost, stock);
    }
}
