/*
 * A persistent singleton that owns every UI canvas and routes screen requests to them. Awake
 * instantiates one canvas per serialized entry and files each under its name. Registered UIConfigs
 * supply screen prefabs, which are sorted into a shared and a platform-specific type-to-prefab
 * lookup; both lookups are rebuilt after each successful add or remove and pushed to every canvas.
 * Public calls turn a null or empty canvas name into the default canvas key and then delegate to
 * that canvas, logging an error when the key is unknown. Game-state change events unload configs
 * tied to the new state, and a counter shares one loading spinner among its callers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa.UI.Core
{
    public class UIManager : Singleton<UIManager>
    {
        public static List<string> GameStateNames;

        /// <summary>
        /// The one spinner screen shared by all ShowSpinner callers; it is null while no spinner is
        /// shown.
        /// </summary>
        public LoadingSpinnerScreenViewModel CurrentSpinner { get; private set; }

        /// <summary>
        /// Pairs a registered config with the flag that RegenerateScreenLookups uses to pick the
        /// platform-specific lookup instead of the shared one.
        /// </summary>
        public readonly struct UIConfigEntry
        {
            public UIConfig Config { get; }
            public bool IsPlatformSpecificOverride { get; }
            public UIConfigEntry(UIConfig config, bool isPlatformSpecificOverride)
            {
                Config = config;
                IsPlatformSpecificOverride = isPlatformSpecificOverride;
            }
        }

        /// <summary>
        /// A serialized name and prefab pair; Awake instantiates the prefab once and files the
        /// instance under Name, the key that canvasName arguments are matched against.
        /// </summary>
        [Serializable]
            public struct UICanvasEntry
        {
            public string Name;
            public UICanvas CanvasPrefab;
        }

        /// <summary>
        /// These names only resolve to a canvas if a _canvases entry carries the same Name.
        /// </summary>
        public const string ClientCanvasKey = "Client";
        public const string ServerCanvasKey = "Server";

        /// <summary>
        /// Counts ShowSpinner calls that have not yet been matched by HideSpinner; the spinner is
        /// hidden only when this count falls to zero or below.
        /// </summary>
        private int _waitingForSpinners = 0;

        /// <summary>
        /// Used whenever a caller passes a null or empty canvas name, so it must match a Name in
        /// _canvases, or every default-canvas call logs an error.
        /// </summary>
        [SerializeField] private string _defaultCanvas = "";
        [SerializeField] private UICanvasEntry[] _canvases = null;

        /// <summary>
        /// Keyed by the config object itself; this is the only source the two screen lookups are
        /// rebuilt from.
        /// </summary>
        private readonly Dictionary<UIConfig, UIConfigEntry> _registeredUIConfigs = new Dictionary<UIConfig, UIConfigEntry>();
        /// <summary>
        /// Both lookups map a screen view-model type to its prefab GameObject. They are cleared and
        /// refilled in place, so these same dictionary instances are the ones handed to the
        /// canvases.
        /// </summary>
        private readonly Dictionary<Type, GameObject> _sharedScreensLookup = new Dictionary<Type, GameObject>();
        private readonly Dictionary<Type, GameObject> _platformSpecificScreensLookup = new Dictionary<Type, GameObject>();
        private readonly Dictionary<string, UICanvas> _canvasLookup = new Dictionary<string, UICanvas>();

        internal UICanvasEntry[] Canvases => _canvases;
        internal Dictionary<UIConfig, UIConfigEntry> RegisteredUIConfigs => _registeredUIConfigs;

        #region Public Methods

        /// <summary>
        /// Registering a config rebuilds both lookups for every canvas, so a config's screen types
        /// become showable only after it has been added.
        /// </summary>
        public void AddUIConfig(UIConfig config, bool isPlatformSpecificOverride)
        {
            AddUIConfig(config, isPlatformSpecificOverride, _registeredUIConfigs);
        }

        /// <summary>
        /// Permanent configs stay registered; others are dropped, their instantiated screens are
        /// purged from every canvas and the lookups are rebuilt.
        /// </summary>
        public void RemoveUIConfig(UIConfig config)
        {
            RemoveUIConfig(config, _registeredUIConfigs);
        }

        public bool IsStackEmpty(ScreenStackType screenStackType = ScreenStackType.Default)
        {
            return IsStackEmpty(null, screenStackType);
        }

        /// <summary>
        /// When the canvas is unknown this logs and returns false, so a missing canvas reads as a
        /// non-empty stack.
        /// </summary>
        public bool IsStackEmpty(string canvasName, ScreenStackType screenStackType)
        {
            string canvasKey = GetCanvasKey(canvasName);

            if (_canvasLookup.TryGetValue(canvasKey, out UICanvas uiCanvas))
            {
                return uiCanvas.IsStackEmpty(screenStackType);
            }

            Debug.LogError($"UIManager.IsStackEmpty: Failed to find UICanvas '{canvasKey}'.");
            return false;
        }

        public bool GetScreenStack(string canvasName, ScreenStackType screenStackType, out ScreenStack screenStack)
        {
            string canvasKey = GetCanvasKey(canvasName);

            if (_canvasLookup.TryGetValue(canvasKey, out UICanvas uiCanvas))
            {
                return uiCanvas.GetScreenStack(screenStackType, out screenStack);
            }

            Debug.LogError($"UIManager.GetScreenStack: Failed to find UICanvas '{canvasKey}'.");
            screenStack = null;
            return false;
        }

        public T GetScreen<T>(ScreenStackType screenStackType = ScreenStackType.Default) where T : ScreenViewModel
        {
            return GetScreen<T>(null, screenStackType);
        }

        /// <summary>
        /// Returns null after logging for an unknown canvas; TryGetScreen relies on this to report
        /// failure.
        /// </summary>
        public T GetScreen<T>(string canvasName, ScreenStackType screenStackType) where T : ScreenViewModel
        {
            string canvasKey = GetCanvasKey(canvasName);

            if (_canvasLookup.TryGetValue(canvasKey, out UICanvas uiCanvas))
            {
                return uiCanvas.GetScreen<T>(screenStackType);
            }

            Debug.LogError($"UIManager.GetScreen: Failed to find UICanvas '{canvasKey}'.");
            return null;
        }

        public bool TryGetScreen<T>(out T result, ScreenStackType screenStackType = ScreenStackType.Default) where T : ScreenViewModel
        {
            return TryGetScreen<T>(null, screenStackType, out result);
        }

        /// <summary>
        /// Returns true exactly when GetScreen produced a non-null screen, whether it failed
        /// through a missing canvas or a missing screen.
        /// </summary>
        public bool TryGetScreen<T>(string canvasName, ScreenStackType screenStackType, out T result) where T : ScreenViewModel
        {
            result = GetScreen<T>(canvasName, screenStackType);
            return result != null;
        }

        public IEnumerable<T> GetScreens<T>(ScreenStackType screenStackType = ScreenStackType.Default) where T : ScreenViewModel
        {
            return GetScreens<T>(null, screenStackType);
        }

        /// <summary>
        /// Returns null rather than an empty sequence for an unknown canvas, so callers must check
        /// for null, as NumScreenInstances does.
        /// </summary>
        public IEnumerable<T> GetScreens<T>(string canvasName, ScreenStackType screenStackType) where T : ScreenViewModel
        {
            string canvasKey = GetCanvasKey(canvasName);

            if (_canvasLookup.TryGetValue(canvasKey, out UICanvas uiCanvas))
            {
                return uiCanvas.GetScreens<T>(screenStackType);
            }

            Debug.LogError($"UIManager.GetScreens: Failed to find UICanvas '{canvasKey}'.");
            return null;
        }

        /// <summary>
        /// The screen argument is only checked for null. The result counts every screen of type T
        /// in the stack on the default canvas, so two T instances in the Popup stack give 2
        /// whichever instance is passed.
        /// </summary>
        public int NumScreenInstances<T>(T screen, ScreenStackType screenStackType) where T : ScreenViewModel
        {
            if(screen != null)
            {
                var instances = GetScreens<T>(screenStackType);
                return instances == null ? 0 : instances.Count();
            }

            return 0;
        }

        /// <summary>
        /// Unlike the other lookups this logs nothing; it only returns false.
        /// </summary>
        public bool GetCanvas(string canvasName, out UICanvas uiCanvas)
        {
            string canvasKey = GetCanvasKey(canvasName);
            return _canvasLookup.TryGetValue(canvasKey, out uiCanvas);
        }

        /// <summary>
        /// The show sound plays before the canvas is looked up, so it still plays when the canvas
        /// is missing. CacheDontDestroyOnPop chooses CacheScreen over ShowScreen, and any failure
        /// returns null.
        /// </summary>
        public T ShowScreen<T>(ScreenMetaData metaData = null) where T : ScreenViewModel
        {
            metaData = metaData ?? ScreenMetaData.Default;

            if (!string.IsNullOrEmpty(metaData.AudioOnShow))
            {
                AudioManager.PlayOneShot(metaData.AudioOnShow);
            }

            string canvasKey = GetCanvasKey(metaData.CanvasName);

            if (_canvasLookup.TryGetValue(canvasKey, out UICanvas uiCanvas))
            {
                T resultScreen = metaData.CacheDontDestroyOnPop ? uiCanvas.CacheScreen<T>(metaData) : uiCanvas.ShowScreen<T>(metaData);
                if (resultScreen != null)
                {
                    return resultScreen;
                }
            }
            else
            {
                Debug.LogError($"UIManager.ShowScreen: Failed to find UICanvas '{canvasKey}'.");
            }

            return null;
        }

        /// <summary>
        /// Always targets the default canvas, and does nothing silently if that canvas is missing.
        /// </summary>
        public void ShowCachedScreen<T>(ScreenStackType stackType) where T : ScreenViewModel
        {
            string canvasKey = GetCanvasKey(null);
            if (_canvasLookup.TryGetValue(canvasKey, out UICanvas uiCanvas))
            {
                uiCanvas.ShowCachedScreen<T>(stackType);
            }
        }

        /// <summary>
        /// This asks the screen to hide itself and does no canvas lookup.
        /// </summary>
        public void HideScreen<T>(T screen) where T : ScreenViewModel
        {
            if (screen != null)
            {
                screen.HideScreen();
            }
            else
            {
                Debug.LogError($"UIManager.HideScreen: 'screen' cannot be null.");
            }
        }

        public void HideScreen<T>(ScreenStackType screenStackType = ScreenStackType.Default) where T : ScreenViewModel
        {
            HideScreen<T>(null, screenStackType);
        }

        public void HideScreen<T>(string canvasName, ScreenStackType screenStackType) where T : ScreenViewModel
        {
            string canvasKey = GetCanvasKey(canvasName);

            if (_canvasLookup.TryGetValue(canvasKey, out UICanvas uiCanvas))
            {
                uiCanvas.HideScreen<T>(screenStackType);
            }
            else
            {
                Debug.LogError($"UIManager.HideScreen: Failed to find UICanvas '{canvasName}'.");
            }
        }

        /// <summary>
        /// The canvas comes from the screen's own MetaData, so a screen shown on a named canvas is
        /// hidden on that canvas. A null screen is ignored without logging.
        /// </summary>
        public void HideScreenImmediate<T>(T screen) where T : ScreenViewModel
        {
            if (screen != null)
            {
                string canvasKey = GetCanvasKey(screen.MetaData.CanvasName);
                if (_canvasLookup.TryGetValue(canvasKey, out UICanvas uiCanvas))
                {
                    uiCanvas.HideScreenImmediate(screen);
                }
                else
                {
                    Debug.LogError($"UIManager.HideScreenImmediate: Failed to find UICanvas '{canvasKey}'.");
                }
            }
        }

        public void HideActiveScreenInStack(ScreenStackType screenStackType = ScreenStackType.Default)
        {
            HideActiveScreenInStack(null, screenStackType);
        }

        public void HideActiveScreenInStack(string canvasName = null, ScreenStackType screenStackType = ScreenStackType.Default)
        {
            string canvasKey = GetCanvasKey(canvasName);

            if (_canvasLookup.TryGetValue(canvasKey, out UICanvas uiCanvas))
            {
                uiCanvas.HideActiveScreenInStack(screenStackType);
            }
            else
            {
                Debug.LogError($"UIManager.HideActiveScreenInStack: Failed to find UICanvas '{canvasName}'.");
            }
        }

        /// <summary>
        /// Clears every stack on every canvas, not just the default one.
        /// </summary>
        public void RemoveAllScreens()
        {
            foreach (var kvp in _canvasLookup)
            {
                kvp.Value.RemoveAllScreens();
            }
        }

        /// <summary>
        /// Acts on one canvas and removes its popups through the canvas, whereas HideAllPopups
        /// walks every canvas and hides each popup on its own.
        /// </summary>
        public void RemoveAllPopups(string canvasName = null)
        {
            string canvasKey = GetCanvasKey(canvasName);

            if (_canvasLookup.TryGetValue(canvasKey, out UICanvas uiCanvas))
            {
                uiCanvas.RemoveAllScreensInStack(ScreenStackType.Popup);
            }
            else
            {
                Debug.LogError($"UIManager.RemoveAllPopups: Failed to find UICanvas '{canvasName}'.");
            }
        }

        public void BringScreenToFront<T>(T screen, string canvasName = null) where T : ScreenViewModel
        {
            string canvasKey = GetCanvasKey(canvasName);

            if (_canvasLookup.TryGetValue(canvasKey, out UICanvas uiCanvas))
            {
                uiCanvas.BringScreenToFront(screen);
            }
            else
            {
                Debug.LogError($"UIManager.MoveScreenToStack: Failed to find UICanvas '{canvasName}'.");
            }
        }

        /// <summary>
        /// Each popup is hidden through its own HideScreen, so its normal hide path runs instead of
        /// a removal through the canvas.
        /// </summary>
        public void HideAllPopups()
        {
            foreach (var kvp in _canvasLookup)
            {
                if(kvp.Value.GetScreenStack(ScreenStackType.Popup, out var screenStack))
                {
                    foreach(var screen in screenStack.AllScreens)
                    {
                        screen.HideScreen();
                    }
                }
            }
        }

        /// <summary>
        /// Reference counted: two ShowSpinner calls raise the count to 2 and show one spinner; the
        /// first HideSpinner leaves 1 with the spinner still up, and the second drops it to 0 and
        /// hides it.
        /// </summary>
        public void ShowSpinner()
        {
            _waitingForSpinners++;
             if (CurrentSpinner == null)
            {
                CurrentSpinner = ShowScreen<LoadingSpinnerScreenViewModel>(new ScreenMetaData
                {
                    ScreenStack = ScreenStackType.Popup,
                    UseScrim = true
                });
            }
        }

        /// <summary>
        /// When the spinner is hidden the count is reset to 0, so surplus earlier HideSpinner calls
        /// do not make later ShowSpinner calls need extra hides.
        /// </summary>
        public void HideSpinner()
        {
            _waitingForSpinners--;
            if(_waitingForSpinners < 0)
            {
                Debug.LogWarning("[UIManager] _waitingForSpinners is less than 0");
            }
            if (CurrentSpinner != null && _waitingForSpinners <= 0)
            {
                _waitingForSpinners = 0;
                CurrentSpinner.HideScreen();
                CurrentSpinner = null;
            }
        }

        #endregion

        #region Unity Methods

        /// <summary>
        /// Registers the event handlers, keeps the manager alive across scene loads, and
        /// instantiates the canvases with the current lookups, which stay empty unless configs were
        /// added before this ran.
        /// </summary>
        private void Awake()
        {
            Events.Broadcaster.Instance.Register<FG.Common.CommonEvents.OnGameStateChanged>(RemoveGameStateDependentUIConfigs);
            Events.Broadcaster.Instance.Register<FG.Common.CommonEvents.TriggerPopup>(OnTriggerPopup);
            DontDestroyOnLoad(gameObject);
            SetupCanvases(_sharedScreensLookup, _platformSpecificScreensLookup);
        }

        /// <summary>
        /// Deregisters the same two handlers so that broadcasts no longer reach a destroyed
        /// manager.
        /// </summary>
        protected override void OnDestroy()
        {
            Events.Broadcaster.Instance.Deregister<FG.Common.CommonEvents.OnGameStateChanged>(RemoveGameStateDependentUIConfigs);
            Events.Broadcaster.Instance.Deregister<FG.Common.CommonEvents.TriggerPopup>(OnTriggerPopup);
            base.OnDestroy();
        }

        /// <summary>
        /// Turns a broadcast popup request into an OK-only warning modal whose title and message
        /// are localised, with the message parameters passed through.
        /// </summary>
        private void OnTriggerPopup(FG.Common.CommonEvents.TriggerPopup args)
        {
            PopupManager.Instance.Show(PopupInteractionType.Warning, new ModalMessageData()
            {
                Title = args.Title,
                Message = args.Message,
                LocaliseTitle = UIModalMessage.LocaliseOption.Localised,
                LocaliseMessage = UIModalMessage.LocaliseOption.Localised,
                ModalType = UIModalMessage.ModalType.MT_OK,
                OnCloseButtonPressed = null,
                MessageParams = args.MessageParameters,
                OkButtonType = UIModalMessage.OKButtonType.Default,
                Priority = PopupMessagePriority.Default
            });
        }

        #endregion

        #region UIConfig Setup

        /// <summary>
        /// A null config throws. For a config that is already registered, a permanent or
        /// game-state-unloadable one is silently ignored and any other is logged as an error; in
        /// none of these cases are the lookups rebuilt.
        /// </summary>
        private void AddUIConfig(UIConfig config, bool isPlatformSpecificOverride, Dictionary<UIConfig, UIConfigEntry> targetRegistry)
        {
            GDbg.DebugLog($"[UIManager].AddUIConfig '{(config != null ? config.name : "null")}'");

            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }
            else if (targetRegistry.ContainsKey(config))
            {
                if (config.IsPermanent)
                {
                    return;
                }
                else if (config.HasUnloadInGameStates)
                {
                    return;
                }
                else
                {
                    GDbg.DebugLogError($"[UIManager] Tried to add an UIConfig that was already registered '{config.name}'.");
                }
            }
            else
            {
                var configEntry = new UIConfigEntry(config, isPlatformSpecificOverride);
                targetRegistry.Add(config, configEntry);
                RegenerateScreenLookups();
            }
        }

        /// <summary>
        /// A null config throws, an unregistered one is logged and skipped, and a permanent one is
        /// left in place. Otherwise the entry is removed before the rebuild so that the new lookups
        /// no longer contain its screen types.
        /// </summary>
        private void RemoveUIConfig(UIConfig config, Dictionary<UIConfig, UIConfigEntry> targetRegistry)
        {
            GDbg.DebugLog($"[UIManager].RemoveUIConfig '{(config != null ? config.name : "null")}'");

            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }
            else if (targetRegistry.ContainsKey(config))
            {
                if (config.IsPermanent)
                {
                    return;
                }
            }
            else
            {
                GDbg.DebugLogError($"[UIManager] Tried to remove a config that was not already registered '{config.name}'.");
                return;
            }

            targetRegistry.Remove(config);
            PurgeInstantiatedScreens(config);
            RegenerateScreenLookups();
        }

        /// <summary>
        /// Purges by each screen prefab's type, so every instance of that type on every canvas is
        /// purged, whichever config it came from.
        /// </summary>
        private void PurgeInstantiatedScreens(UIConfig config)
        {
            if (config.IsPermanent)
            {
                return;
            }

            foreach (var kvp in _canvasLookup)
            {
                var canvas = kvp.Value;
                foreach (var screen in config.Screens)
                {
                    canvas.PurgeScreens(screen.GetType());
                }
            }
        }

        /// <summary>
        /// The lookups are rebuilt from scratch rather than patched, so a removed config's types
        /// disappear and the platform flag is reapplied on each change.
        /// </summary>
        private void RegenerateScreenLookups()
        {
            _sharedScreensLookup.Clear();
            _platformSpecificScreensLookup.Clear();
            foreach (var configKvp in _registeredUIConfigs)
            {
                var configEntry = configKvp.Value;
                var targetLookup = configEntry.IsPlatformSpecificOverride ? _platformSpecificScreensLookup : _sharedScreensLookup;
                AddScreensToLookup(configEntry.Config, targetLookup);
            }
            RefreshCanvasesScreenLookups(_sharedScreensLookup, _platformSpecificScreensLookup);
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated type. The exception is caught and logged so that the
        /// earlier prefab for that type is kept and the remaining screens are still added.
        /// </summary>
        private void AddScreensToLookup(UIConfig config, Dictionary<Type, GameObject> lookup)
        {
            for (int i = 0; i < config.Screens.Count; i++)
            {
                var screen = config.Screens[i];
                var screenType = screen.GetType();

                try
                {
                    lookup.Add(screenType, screen.gameObject);
                }
                catch (Exception e)
                {
                    Debug.LogError($"UIManager.AddScreensToLookup: Failed to add screen of type '{screenType}'. Exception = {e}.");
                }
            }
        }

        /// <summary>
        /// Each Name must be unique, since _canvasLookup.Add throws on a repeated key and leaves
        /// later entries uninstantiated.
        /// </summary>
        private void SetupCanvases(Dictionary<Type, GameObject> sharedScreensLookup, Dictionary<Type, GameObject> platformSpecificScreensLookup)
        {
            if (_canvases.Length > 0)
            {
                for (int i = 0; i < _canvases.Length; i++)
                {
                    UICanvas canvas = Instantiate(_canvases[i].CanvasPrefab);
                    if (canvas != null)
                    {
                        canvas.Init(sharedScreensLookup, platformSpecificScreensLookup);
                        _canvasLookup.Add(_canvases[i].Name, canvas);
                    }
                    else
                    {
                        Debug.LogError($"UIManager.SetupCanvases: Canvas '{_canvases[i].Name}' is null. Please assign a valid 'UICanvas'.");
                    }
                }
            }
            else
            {
                Debug.LogError($"UIManager.SetupCanvases: 'Canvases' cannot be empty. At least one 'UICanvas' needs to be assigned.");
            }
        }

        private void RefreshCanvasesScreenLookups(Dictionary<Type, GameObject> sharedScreensLookup, Dictionary<Type, GameObject> platformSpecificScreensLookup)
        {
            foreach (var kvp in _canvasLookup)
            {
                kvp.Value.SetScreenLookups(sharedScreensLookup, platformSpecificScreensLookup);
            }
        }

        /// <summary>
        /// "Server" stays "Server", while null or "" becomes _defaultCanvas.
        /// </summary>
        private string GetCanvasKey(string canvasName)
        {
            return !string.IsNullOrEmpty(canvasName) ? canvasName : _defaultCanvas;
        }

        /// <summary>
        /// Finds a public method by name on the view model's runtime type and invokes it with no
        /// arguments. A null view model or an absent method does nothing, and Type.GetMethod throws
        /// AmbiguousMatchException if the name is overloaded.
        /// </summary>
        private void MethodInfoNullSafeInvoke(string methodName, ViewModel viewModel)
        {
            if (viewModel != null)
            {
                MethodInfo method = viewModel.GetType().GetMethod(methodName);
                if (method != null)
                {
                    method.Invoke(viewModel, null);
                }
            }
        }

        /// <summary>
        /// Calls to this vanish from builds that do not define UIMANAGER_VERBOSE_LOG.
        /// </summary>
        [System.Diagnostics.Conditional("UIMANAGER_VERBOSE_LOG")]
        private void VerboseLog(string log)
        {
            GDbg.DebugLog(log);
        }
        #endregion

        /// <summary>
        /// Configs are gathered first because RemoveUIConfig removes entries from
        /// _registeredUIConfigs, and changing a Dictionary while enumerating it throws. A config
        /// unloads when its UnloadInGameStateNames holds the new state's runtime type name.
        /// </summary>
        private void RemoveGameStateDependentUIConfigs(FG.Common.CommonEvents.OnGameStateChanged evt)
        {
            List<UIConfig> unloadedConfigs = new List<UIConfig>();
            foreach (var uiConfigKvp in _registeredUIConfigs)
            {
                if (!uiConfigKvp.Key.HasUnloadInGameStates)
                    continue;
                
                if (uiConfigKvp.Key.UnloadInGameStateNames.Contains(evt.NewState.GetType().Name))
                {
                    unloadedConfigs.Add(uiConfigKvp.Key);
                }
            }

            for (int i = unloadedConfigs.Count - 1; i >= 0; i--)
            {
                RemoveUIConfig(unloadedConfigs[i]);
            }
        }
    }
}
