/*
 * Runs the lifecycle of one screen. Init stores the canvas and metadata, passes on any data,
 * raises an input-focus event and starts the fade in. Fade in and fade out each use a
 * CanvasGroupFader plus a DOTween delayed call tagged with the object's hash code. Their
 * completion handlers call the virtual OnOpened or OnClosed and then the metadata callbacks. A
 * finished fade out asks the canvas to pop and destroy the screen. Focus changes switch and
 * restore a Rewired map when the metadata names one.
 */
using UnityEngine;
using DG.Tweening;
using MIVAREX.Utility;
using Rewired;
using Events;
using FG.Common.UI;

namespace BrisaRa.UI.Core
{
    public class ScreenViewModel : FocusableViewModel
    {
        /// <summary>
        /// Set only by Init, and most members read it without null checks, so Init must run first.
        /// </summary>
        public ScreenMetaData MetaData { get; private set; }
        public bool IsBeingRemoved { get; internal set; } = false;
        /// <summary>
        /// True while the screen is hidden through ToggleScreenFromCache(false).
        /// </summary>
        public bool IsCached { get; internal set; } = false;

        /// <summary>
        /// Fallback duration, used when the metadata TransitionTime is negative (its default is
        /// -1).
        /// </summary>
        [SerializeField]
        private float _screenFadeInAndOutTime = 1.0f;

        /// <summary>
        /// Created or reused in DoFadeIn and reused by DoFadeOut, which asserts that it exists.
        /// </summary>
        private CanvasGroupFader _fader = null;
        /// <summary>
        /// Chosen at fade in and reused for the fade out.
        /// </summary>
        private float _fadeTime = 0;
        private UICanvas _canvas = null;

        internal void Init(UICanvas canvas, ScreenMetaData metaData)
        {
            GDbg.assert(canvas != null);
            GDbg.assert(metaData != null);

            _canvas = canvas;
            MetaData = metaData;
            
            if(MetaData.Data != null)
            {
                SetData(MetaData.Data);
            }
            
            
            // Raises the same focus event as ScreenStack.TryUpdateInputHandler, here at
            // initialisation.
            if(MetaData?.InputHandlerType is { } inputHandler && inputHandler != InputHandlersManager.InputHandlerType.None)
            {
                ((EventSystem)Broadcaster.Instance).RaiseEvent<InputHandlersManager.FocusInputHandlerEvent>(new InputHandlersManager.FocusInputHandlerEvent(MetaData.InputHandlerType));
            }

            DoFadeIn();
        }

        private void DoFadeIn()
        {
            // Example: a TransitionTime of -1 gives _screenFadeInAndOutTime (1.0 unless changed in
            // the inspector), while 0 gives 0.
            _fadeTime = MetaData.TransitionTime >= 0 ? MetaData.TransitionTime : _screenFadeInAndOutTime;
            _canvas.OnScreenFadeInStarted(this);
            MetaData.OnFadeInStarted?.Invoke(this);
            float totalTransitionTime = 0.0f;
            if (MetaData.Transition != ScreenTransitionType.None)
            {
                _fader = base.gameObject.GetComponent<CanvasGroupFader>();
                if (_fader == null)
                {
                    _fader = base.gameObject.AddComponent<CanvasGroupFader>();
                }

                // A FadeOut-only transition gives a zero-length fade in.
                totalTransitionTime = MetaData.Transition == ScreenTransitionType.FadeOut ? 0.0f : _fadeTime;
                _fader.initialiseFader(0.0f, totalTransitionTime, 0.0f, 1.0f);
            }

            if (totalTransitionTime > 0)
            {
                // The id lets KillTweens cancel the call. With a zero duration, the opened
                // handlers run synchronously inside Init.
                DOVirtual.DelayedCall(totalTransitionTime, HandleFadeInFinished).SetId(GetHashCode());
            }
            else
            {
                HandleFadeInFinished();
            }
        }
        private void HandleFadeInFinished()
        {
            OnOpened();
            MetaData.OnOpenedAction?.Invoke();
        }
        
        protected virtual void OnOpened()
        {
            
        }

        protected internal void HideScreen()
        {
            // Unity's overloaded == treats a destroyed object as null.
            if (this == null)// guard for tween still happening after destroy
            {
                return;
            }

            // Repeated calls are ignored while the screen is being removed;
            // ToggleScreenFromCache(true) clears the flag.
            if (IsBeingRemoved == false)
            {
                IsBeingRemoved = true;
                DoFadeOut();
            }
        }

        private void DoFadeOut()
        {
            _canvas.OnScreenFadeOutStarted(this);
            MetaData.OnFadeOutStarted?.Invoke(this);
            float totalTransitionTime = 0.0f;
            if (MetaData.Transition != ScreenTransitionType.None)
            {
                GDbg.assert(_fader != null);
                // A FadeIn-only transition closes instantly.
                totalTransitionTime = MetaData.Transition == ScreenTransitionType.FadeIn ? 0.0f : _fadeTime;
                _fader.initialiseFader(0.0f, totalTransitionTime, 1.0f, 0.0f);
            }

            if (totalTransitionTime > 0)
            {
                DOVirtual.DelayedCall(totalTransitionTime, HandleFadeOutFinished).SetId(GetHashCode());
            }
            else
            {
                HandleFadeOutFinished();
            }
        }
        private void HandleFadeOutFinished()
        {
            if (this == null)// guard for tween still happening after destroy
            {
                return;
            }
            OnClosed();
			MetaData.OnClosedAction?.Invoke();
            // The canvas destroys the screen here, which is why a late tween needs the null guard
            // above.
            _canvas.PopAndDestroyScreen(this);
        }
                
        protected virtual void OnClosed()
        {
            
        }

        public virtual void ToggleScreenFromCache(bool showScreen)
        {
            // Hiding only marks the screen as cached, without fading it out or touching
            // IsBeingRemoved, while showing clears IsBeingRemoved and replays the fade in.
            if (showScreen)
            {
                IsBeingRemoved = false;
                DoFadeIn();
            }
            IsCached = !showScreen;
        }

        // MonoBehaviour - Callbacks
        protected override void OnDestroy()
        {
            KillTweens();
            base.OnDestroy();
        }

        // Functions
        protected internal void KillTweens()
        {
            // Kills every tween whose id is this hash code, which includes both delayed fade
            // calls.
            DG.Tweening.DOTween.Kill(GetHashCode());
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            // A value of -1 means no map switch; OnLoseFocus restores the previous map under the
            // same condition.
            if(MetaData.RewiredMap > -1)
            {
                Singleton<RewiredManager>.Instance.SetActiveMap(MetaData.RewiredMap);
            }
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            if (MetaData.RewiredMap > -1)
            {
                Singleton<RewiredManager>.Instance.RestorePreviousMapState();
            }

        }

        protected override void InFocusUpdate()
        {
            // Focus updates stop as soon as the fade out has begun.
            if(IsBeingRemoved)
            {
                return;
            }
            base.InFocusUpdate();
        }

        protected virtual void OnValidate()
        {
            if (GetComponent<ScreenFaderComponent>() == null)
            {
                Debug.Log("[Missing Required Component][ScreenViewModel][ScreenFaderComponent] " + gameObject.name, gameObject);
            }
        }
        
        public int NumScreenInstances
        {
            // Gives 0 when MetaData is null, such as before Init.
            get => MetaData?.ScreenStack is { } stackType ? Singleton<UIManager>.Instance.NumScreenInstances(this, stackType) : 0;
        }
    }
}
