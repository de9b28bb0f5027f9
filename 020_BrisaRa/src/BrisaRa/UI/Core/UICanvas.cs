/*
 * Keeps one ScreenStack per ScreenStackType value under this canvas and moves screens, scrims and
 * focus between them. Init must run first: it stores the prefab lookups, picks the render mode
 * from the optional camera and builds the stack containers. ShowScreen and CacheScreen create a
 * screen from the prefab for the requested view model type, with a platform-specific entry taking
 * precedence over the shared one, and push it onto the stack named in its metadata. Focus is never
 * stored. GetFocusedScreen works it out on each call, so every operation that changes a stack
 * compares the focused screen before and after to fire OnLoseFocus and OnGainFocus.
 */
using System;
using System.Collections.Generic;
using FG.Common.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.UI.Core {

   [RequireComponent(typeof(Canvas))]
   public class UICanvas : MonoBehaviour {

      /// <summary>
      /// Name of a scene object whose Camera Init uses for ScreenSpaceCamera rendering; when no
      /// such camera is found, the canvas falls back to ScreenSpaceOverlay.
      /// </summary>
      [SerializeField, Tooltip("Optional")]
      private string _uiCameraName = "";

      #region Stack Handling

      /// <summary>
      /// Filled by SetupScreenStacks with one entry per enum value; GetFocusedScreen indexes it
      /// directly, so calls made before Init fail.
      /// </summary>
      Dictionary<ScreenStackType, ScreenStack> _screenStacks = new Dictionary<ScreenStackType, ScreenStack>();
      /// <summary>
      /// SetScreenLookups replaces both maps with the caller's dictionaries, so later changes the
      /// caller makes to them are seen here; on a type lookup, an entry in the platform-specific
      /// map wins.
      /// </summary>
      Dictionary<Type, GameObject> _sharedScreensLookup = new Dictionary<Type, GameObject>();
      Dictionary<Type, GameObject> _platformSpecificScreensLookup = new Dictionary<Type, GameObject>();
      internal Dictionary<ScreenStackType, ScreenStack> ScreenStacks => _screenStacks;

      #endregion


      #region Methods

      /// <summary>
      /// Toggles only the Canvas component; the stacks and their screens stay alive and keep their
      /// state.
      /// </summary>
      public void SetEnabled(bool enabled)
      {
         Canvas canvas = GetComponent<Canvas>();
         canvas.enabled = enabled;
      }

      /// <summary>
      /// A stack type with no stack reports false, the same as a non-empty stack.
      /// </summary>
      public bool IsStackEmpty(ScreenStackType screenStackType)
      {
         if (_screenStacks.TryGetValue(screenStackType, out ScreenStack screenStack)) {
            return screenStack.IsEmpty;
         }
         return false;
      }

      public T GetScreen<T>(ScreenStackType screenStackType)
         where T : ScreenViewModel
      {
         if (_screenStacks.TryGetValue(screenStackType, out ScreenStack screenStack)) {
            return screenStack.GetScreen<T>();
         }
         return null;
      }

      /// <summary>
      /// Returns null rather than an empty sequence when the stack is missing, so callers must
      /// check before enumerating.
      /// </summary>
      public IEnumerable<T> GetScreens<T>(ScreenStackType screenStackType)
         where T : ScreenViewModel
      {
         if (_screenStacks.TryGetValue(screenStackType, out ScreenStack screenStack)) {
            return screenStack.GetScreens<T>();
         }
         return null;
      }

      public bool GetScreenStack(ScreenStackType screenStackType, out ScreenStack screenStack)
      {
         return _screenStacks.TryGetValue(screenStackType, out screenStack);
      }

      /// <summary>
      /// Precondition: metaData must be non-null, since its ScreenStack is read first to choose the
      /// stack. The screen is built as in ShowScreen, but it is flagged IsCached and no focus
      /// events fire. ShowCachedScreen later reveals it.
      /// </summary>
      public T CacheScreen<T>(ScreenMetaData metaData = null)
         where T : ScreenViewModel
      {
         if (_screenStacks.TryGetValue(metaData.ScreenStack, out ScreenStack screenStack)) {
            var screen = CreateScreen<T>(metaData, screenStack) as T;
            if (screen != null) {
               screen.IsCached = true;
               return screen;
            }
         }
         // Reached both when the stack is missing and when CreateScreen returns null.
         Debug.LogError($"UICanvas.CacheScreen: Failed to find screen stack '{metaData?.ScreenStack}'.");
         return null;
      }

      public T ShowScreen<T>(ScreenMetaData metaData = null)
         where T : ScreenViewModel
      {
         if (_screenStacks.TryGetValue(metaData.ScreenStack, out ScreenStack screenStack)) {
            // Captured before creation so the comparison below can tell whether the new screen
            // took focus away from it.
            var oldFocusedScreen = GetFocusedScreen();
            var screen = CreateScreen<T>(metaData, screenStack);

            // cached screens don't trigger focus events
            if (screen != null && !screen.MetaData.CacheDontDestroyOnPop) {
               // The new screen gains focus only if it is now the topmost focus-taking screen. For
               // example, a screen pushed onto stack value 0 while stack value 2 holds a
               // focus-taking screen stays unfocused, and no events fire.
               if (screen == GetFocusedScreen()) {
                  if (oldFocusedScreen != null) {
                     oldFocusedScreen.OnLoseFocus();
                  }
                  screen.OnGainFocus();
               }
            }
            return screen as T;
         }
         Debug.LogError($"UICanvas.ShowScreen: Failed to find screen stack '{metaData?.ScreenStack}'.");
         return null;
      }

      private ScreenViewModel CreateScreen<T>(ScreenMetaData metaData, ScreenStack screenStack)
         where T : ScreenViewModel
      {
         // The scrim is handled before the new screen is pushed, so it ends up beneath that screen
         // in the stack. An existing scrim is moved to the front; only when BringToFront reports
         // false is a new one shown.
         if (metaData.UseScrim) {
            if (!screenStack.BringToFront<ScrimViewModel>()) {
               // ShouldTakeFocus is false, so GetFocusedScreen always skips the scrim, and its own
               // ShowScreen call fires no focus events.
               ShowScreen<ScrimViewModel>(new ScreenMetaData() {
                  ScreenStack = metaData.ScreenStack,
                  Transition = metaData.ScrimTransition,
                  TransitionTime = metaData.TransitionTime,
                  ShouldTakeFocus = false
               });
            }
         }

         var activeScreen = screenStack.GetActiveScreen();
         // The old top screen is asked to hide before the new one is pushed. Without the flag, the
         // new screen simply stacks on top of it.
         if (metaData.ReplaceActiveScreenInStack && activeScreen != null) {
            activeScreen.HideScreen();
         }
         return InstantiateAndPushScreen<T>(screenStack, metaData);
      }

      public void ShowCachedScreen<T>(ScreenStackType screenStackType)
          where T : ScreenViewModel
      {
         // Returns silently when the stack is missing or the screen is not flagged as cached.
         if (!_screenStacks.TryGetValue(screenStackType, out var screenStack)) {
            return;
         }
         T screen = screenStack.GetScreen<T>();
         if (screen == null || !screen.IsCached) {
            return;
         }
         var oldFocusedScreen = GetFocusedScreen();

         screenStack.BringToFront(screen);
         // The screen is moved to the front before it is toggled back from the cache, so the focus
         // check afterwards sees it in its final position.
         screen.ToggleScreenFromCache(true);

         if (screen == GetFocusedScreen()) {
            if (oldFocusedScreen != null) {
               oldFocusedScreen.OnLoseFocus();
            }
            screen.OnGainFocus();
         }
      }


      /// <summary>
      /// Returns the top of one stack whatever its focus flags are. This can differ from
      /// GetFocusedScreen, which skips non-focusing screens and looks across stacks.
      /// </summary>
      public ScreenViewModel Peek(ScreenStackType screenStackType = ScreenStackType.Default)
      {
         if (_screenStacks.TryGetValue(screenStackType, out ScreenStack screenStack)) {
            return screenStack.GetActiveScreen();
         }
         return null;
      }

      public void HideScreen<T>(ScreenStackType screenStackType = ScreenStackType.Default)
         where T : ScreenViewModel
      {
         if (_screenStacks.TryGetValue(screenStackType, out ScreenStack screenStack)) {
            var screen = screenStack.GetActiveScreen();
            // Requires an exact type match with the top screen: a subclass of T, or a T lower in
            // the stack, is left alone.
            if (screen != null && screen.GetType() == typeof(T)) {
               screen.HideScreen();
            }
         }
         else {
            Debug.LogError($"UICanvas.ShowScreen: Failed to find screen stack '{screenStackType}'.");
         }
      }

      internal void HideScreenImmediate<T>(T screen)
          where T : ScreenViewModel
      {
         // IsBeingRemoved guards against popping and destroying the same screen twice. The scrim
         // update runs before the pop, which skips the fade that HideScreen would go through.
         if (!screen.IsBeingRemoved) {
            OnScreenFadeOutStarted(screen);
            PopAndDestroyScreen(screen);
         }
      }

      /// <summary>
      /// Unlike HideScreen&lt;T&gt;, a missing stack is ignored without logging.
      /// </summary>
      public void HideActiveScreenInStack(ScreenStackType screenStackType = ScreenStackType.Default)
      {
         if (_screenStacks.TryGetValue(screenStackType, out ScreenStack screenStack)) {
            var screen = screenStack.GetActiveScreen();
            if (screen != null) {
               screen.HideScreen();
            }
         }
      }

      public void RemoveAllScreens()
      {
         var focusedScreen = GetFocusedScreen();
         // Focus is withdrawn once, up front, and every stack is then cleared; unlike the per-type
         // overload, no screen is given focus afterwards.
         if (focusedScreen != null && !focusedScreen.MetaData.KeepInStackDuringRemoveAll) {
            focusedScreen.OnLoseFocus();
         }

         foreach (var screenStack in _screenStacks) {
            RemoveAllScreensInStack(screenStack.Value);
         }
      }

      public void RemoveAllScreensInStack(ScreenStackType screenStackType = ScreenStackType.Default)
      {
         // Give the ability to keep the focused screen in the stack after it's been removed
         // For example Logout with the escape key. It should bring the current state to the front without
         // zero'ing out the stack
         bool wasFocused = false;
         var focusedScreen = GetFocusedScreen();
         // Focus is withdrawn only when the focused screen lives on the stack being cleared;
         // otherwise the other stack keeps its focus undisturbed.
         if (focusedScreen != null && !focusedScreen.MetaData.KeepInStackDuringRemoveAll && focusedScreen.MetaData.ScreenStack == screenStackType) {
            wasFocused = true;
            focusedScreen.OnLoseFocus();
         }

         if (_screenStacks.TryGetValue(screenStackType, out ScreenStack screenStack)) {
            RemoveAllScreensInStack(screenStack);
         }

         // After clearing, focus is worked out again, so a kept screen or a screen on a
         // lower-priority stack gains it.
         if (wasFocused) {
            focusedScreen = GetFocusedScreen();
            if (focusedScreen != null) {
               focusedScreen.OnGainFocus();
            }
         }
      }

      public void BringScreenToFront<T>(T screen)
         where T : ScreenViewModel
      {
         if (_screenStacks.TryGetValue(screen.MetaData.ScreenStack, out ScreenStack screenStack)) {
            // Returns early even when a screen on a higher-priority stack currently holds focus.
            if (screen == screenStack.GetActiveScreen()) {
               // This screen is already at the top of this stack
               return;
            }
            // lose focus on the current screen
            GetFocusedScreen()?.OnLoseFocus();

            screenStack.BringToFront(screen);

            // Called without rechecking GetFocusedScreen, unlike ShowScreen, so the screen gains
            // focus even when another stack outranks it.
            screen.OnGainFocus();
         }
         else {
            Debug.LogError($"UICanvas.BringScreenToFront: Failed to find screen stack '{screen.MetaData.ScreenStack}'.");
         }
      }

      public void PurgeScreens(Type screenViewModelType)
      {
         foreach (var screenStack in _screenStacks) {
            // Delegates to each stack and fires no focus events.
            screenStack.Value.PurgeAllScreensOfType(screenViewModelType);
         }
      }

      #endregion


      #region Private Helper Methods

      private void RemoveAllScreensInStack(ScreenStack screenStack)
      {
         // Unity defers Destroy until the end of the frame, so the list can be walked intact and
         // then cleared in one step by the stack.
         for (int j = 0; j < screenStack.AllScreens.Count; j++) {
            var screen = screenStack.AllScreens[j];
            if (screen != null && !screen.MetaData.KeepInStackDuringRemoveAll) {
               screen.KillTweens();
               Destroy(screen.gameObject);
            }
         }
         screenStack.RemoveAllScreens();
      }

      /// <summary>
      /// Stacks are indexed by casting 0..n-1, where n is the number of enum names. This assumes
      /// the enum values are contiguous from zero. For example, with three types it checks 2, then
      /// 1, then 0, and within each stack it checks from the last (top) entry down.
      /// </summary>
      internal ScreenViewModel GetFocusedScreen()
      {
         // loop over the stacks from most to least priority
         int stackCount = Enum.GetNames(typeof(ScreenStackType)).Length;
         for (int stack = stackCount - 1; stack >= 0; --stack) {
            List<ScreenViewModel> list = _screenStacks[(ScreenStackType)stack].AllScreens;
            ScreenViewModel screen = null;
            for (int i = list.Count - 1; i >= 0; --i) {
               ScreenViewModel viewModel = list[i];
               // skip cached screens or screens that shouldn't take focus
               if (viewModel.MetaData.ShouldTakeFocus) {
                  // A CacheDontDestroyOnPop screen counts for focus only while it is not flagged
                  // IsCached.
                  if (viewModel.MetaData.CacheDontDestroyOnPop && viewModel.IsCached) {
                     continue;
                  }
                  else {
                     screen = viewModel;
                     break;
                  }
               }
            }
            if (screen != null) {
               return screen;
            }
         }
         return null;
      }

      private T InstantiateAndPushScreen<T>(ScreenStack screenStack, ScreenMetaData metaData)
         where T : ScreenViewModel
      {
         // Both lookups always run; the platform-specific prefab is used whenever it exists, even
         // if a shared prefab is also registered.
         bool hasPlatformSpecificOverride = _platformSpecificScreensLookup.TryGetValue(typeof(T), out GameObject platformSpecificScreensPrefab);
         _sharedScreensLookup.TryGetValue(typeof(T), out GameObject screenPrefab);
         var screenPrefabToUse = hasPlatformSpecificOverride ? platformSpecificScreensPrefab : screenPrefab;
         if (screenPrefabToUse != null) {
            GameObject go = Instantiate(screenPrefabToUse);
            var vm = go.GetComponent<T>();
            if (vm != null) {

               // A screen the stack rejects is destroyed and not returned, so callers never
               // receive an uninitialised screen.
               if (screenStack.Push(vm, false)) {
                  // Init runs only after a successful push, so the screen's setup sees itself
                  // already on the stack.
                  vm.Init(this, metaData);
                  return vm;
               }
               Destroy(go);
            }
            else {
               Debug.LogError($"UICanvas.InstantiateAndPushScreen: Failed to find component '{typeof(T)}' in the screen GameObject.");
            }
         }
         else {
            Debug.LogError($"UICanvas.InstantiateAndPushScreen: Failed to find screen prefab for '{typeof(T)}'.");
         }
         return null;
      }

      #endregion


      #region Internal Methods

      internal void OnScreenFadeInStarted(ScreenViewModel screen)
      {
      }

      internal void OnScreenFadeOutStarted(ScreenViewModel screen)
      {
         // Only screens that use a scrim affect it. If the closing screen is the last one in its
         // stack using a scrim, the scrim is hidden. Otherwise it is pushed back behind the
         // remaining ones, and it is hidden if that PushBack fails.
         if (screen.MetaData.UseScrim) {
            if (_screenStacks.TryGetValue(screen.MetaData.ScreenStack, out ScreenStack screenStack)) {
               var screens = screenStack.AllScreens.FindAll(sc => sc != screen && sc.MetaData.UseScrim);
               bool showScrim = screens.Count == 0;
               var scrimViewModel = screenStack.GetScreen<ScrimViewModel>(true);
               if (scrimViewModel != null) {
                  if (showScrim || !screenStack.PushBack<ScrimViewModel>()) {
                     scrimViewModel.HideScreen();
                  }
               }
            }
         }

      }


      internal void PopAndDestroyScreen<T>(T screen)
         where T : ScreenViewModel
      {
         if (_screenStacks.TryGetValue(screen.MetaData.ScreenStack, out ScreenStack screenStack)) {
            // Focus is tested before removal, because once removed the screen can no longer be
            // found by GetFocusedScreen.
            bool wasFocused = screen == GetFocusedScreen();
            if (screenStack.RemoveScreen<T>(screen)) {
               if (wasFocused) {
                  screen.OnLoseFocus();
                  // Loss fires on the old screen before gain fires on whichever screen now ranks
                  // highest, possibly one on another stack.
                  GetFocusedScreen()?.OnGainFocus();
               }
               screen.KillTweens();
               // Screens flagged CacheDontDestroyOnPop leave the stack but keep their GameObject;
               // all others are flagged IsBeingRemoved and destroyed.
               if (!screen.MetaData.CacheDontDestroyOnPop) {
                  screen.IsBeingRemoved = true;
                  Destroy(screen.gameObject);
               }
            }
         }
         else {
            Debug.LogError($"UICanvas.PopAndDestroyScreen: Failed to find screen stack '{screen.MetaData.ScreenStack}'.");
         }
      }


      /// <summary>
      /// The order matters: the lookups must exist before any screen is created, and the stacks are
      /// built last, under the configured canvas.
      /// </summary>
      internal void Init(Dictionary<Type, GameObject> sharedScreensLookup, Dictionary<Type, GameObject> platformSpecificScreensLookup)
      {
         SetScreenLookups(sharedScreensLookup, platformSpecificScreensLookup);
         SetupCanvas(GameObject.Find(_uiCameraName)?.GetComponent<Camera>());
         SetupScreenStacks();
      }

      internal void SetScreenLookups(Dictionary<Type, GameObject> sharedScreensLookup, Dictionary<Type, GameObject> platformSpecificScreensLookup)
      {
         _sharedScreensLookup = sharedScreensLookup;
         _platformSpecificScreensLookup = platformSpecificScreensLookup;
      }

      #endregion


      #region Private Methods
      /// <summary>
      /// Each container is named after its enum value, shares the canvas layer and stretches to
      /// fill the canvas with zero offsets. Containers are created in enum order, so later,
      /// higher-priority stacks draw on top as later siblings. Dictionary.Add throws on a repeated
      /// key, so this runs once per canvas.
      /// </summary>
      void SetupScreenStacks()
      {
         ScreenStackType[] modalTypes = (ScreenStackType[])Enum.GetValues(typeof(ScreenStackType));
         for (int i = 0; i < modalTypes.Length; ++i) {
            var screenStackContainerGo = new GameObject() {
               name = modalTypes[i].ToString(),
               layer = gameObject.layer
            };
            var rectComponent = screenStackContainerGo.AddComponent<RectTransform>();
            rectComponent.SetParent(transform, false);
            rectComponent.anchorMin = Vector2.zero;
            rectComponent.anchorMax = Vector2.one;
            rectComponent.offsetMin = Vector2.zero;
            rectComponent.offsetMax = Vector2.zero;
            var screenStack = screenStackContainerGo.AddComponent<ScreenStack>();

            screenStack.Init(modalTypes[i]);
            _screenStacks.Add(modalTypes[i], screenStack);
         }
      }

      /// <summary>
      /// Only used in ScreenSpaceCamera mode.
      /// </summary>
      [SerializeField]
      bool _scaleCanvasToMatchCamera = true;

      void SetupCanvas(Camera uiCamera)
      {
         Canvas canvas = GetComponent<Canvas>();
         if (uiCamera != null) {
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = uiCamera;
            canvas.planeDistance = .5f;

            if (_scaleCanvasToMatchCamera) {
               ScaleCanvasToMatchCamera(canvas, uiCamera);
            }
         }
         else {
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
         }
      }

      /// <summary>
      /// The camera rect is a normalized viewport, so dividing enlarges the reference resolution.
      /// For example, 1920x1080 with a rect 0.5 wide and 1 high becomes 3840x1080. Each call
      /// divides the current value again.
      /// </summary>
      void ScaleCanvasToMatchCamera(Canvas canvas, Camera uiCamera)
      {
         var canvasScaler = canvas.GetComponent<CanvasScaler>();
         if (canvasScaler != null) {
            float newW = uiCamera.rect.width;
            float newH = uiCamera.rect.height;
            canvasScaler.referenceResolution = new Vector2(
               canvasScaler.referenceResolution.x / newW,
               canvasScaler.referenceResolution.y / newH);
         }
      }

      #endregion


      #region Unity Methods

      /// <summary>
      /// Keeps the canvas, and with it every stack and screen, across scene loads.
      /// </summary>
      private void Awake()
      {
         DontDestroyOnLoad(gameObject);
      }

      #endregion
   }
}
