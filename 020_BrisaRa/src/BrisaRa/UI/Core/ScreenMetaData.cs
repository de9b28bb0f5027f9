using System;

namespace BrisaRa.UI.Core
{
    /// <summary>
    /// Per-screen settings read when the screen is pushed, shown and hidden.
    /// </summary>
    public class ScreenMetaData
    {
        /// <summary>
        /// One shared instance. Setting properties on it changes the defaults for every screen that
        /// uses it.
        /// </summary>
        public static readonly ScreenMetaData Default = new ScreenMetaData();
        
        public string CanvasName { get; set; } = null;
        public ScreenStackType ScreenStack { get; set; } = ScreenStackType.Default;
        public InputHandlersManager.InputHandlerType InputHandlerType { get; set; } = InputHandlersManager.InputHandlerType.None;
        public ScreenTransitionType Transition { get; set; } = ScreenTransitionType.None;
        /// <summary>
        /// Default value of -1 means no special behaviour. Otherwise the value is used as the Rewired map to activate.
        /// </summary>
        public int RewiredMap { get; set; } = -1;
        public bool KeepInStackDuringRemoveAll { get; set; } = false; 
        /// <summary>
        /// A negative value falls back to the screen's serialized fade time; 0 means the change is
        /// instant.
        /// </summary>
        public float TransitionTime { get; set; } = -1.0f;
        /// <summary>
        /// Transition FadeIn animates only on show and FadeOut only on hide. Any other value other
        /// than None animates both ways.
        /// </summary>
        public ScreenTransitionType ScrimTransition { get; set; } = ScreenTransitionType.FadeInAndOut;
        public bool UseScrim { get; set; } = false;
        public object Data { get; set; } = null;
        public bool ReplaceActiveScreenInStack { get; set; } = false;
        public bool ShouldTakeFocus { get; set; } = true;
        /// <summary>
        /// When true, RemoveScreen hides the screen but keeps it in the stack, so it can be shown
        /// again with ToggleScreenFromCache.
        /// </summary>
        public bool CacheDontDestroyOnPop { get; set; } = false;

        /// <summary>
        /// An Action that is called when this screen begins to fade in.
        /// </summary>
        public Action<ScreenViewModel> OnFadeInStarted { get; set; } = null;

        /// <summary>
        /// An Action that is called when the screen has finished fading in.
        /// </summary>
        public Action OnOpenedAction { get; set; } = null;

        /// <summary>
        /// An Action that is called when the screen begins fading out.
        /// </summary>
        public Action<ScreenViewModel> OnFadeOutStarted { get; set; } = null;

        /// <summary>
        /// An Action that is called when the screen has finished fading out.
        /// </summary>
        public Action OnClosedAction { get; set; }  = null;

        /// <summary>
        /// The name of the audio that will play when this screen is shown.
        /// </summary>
        public string AudioOnShow { get; set; } = null;
    }

}
