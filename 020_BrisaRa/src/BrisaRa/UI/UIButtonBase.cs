/*
 * Base button view model that invokes a UnityEvent either at once on a left click or after a hold
 * lasting _holdTimeRequired seconds. Hold progress builds up in InvokeComponent, which must be
 * called every frame while the button is held; InFocusUpdate does this while PointerDown is set.
 * LateUpdate resets the progress in any frame where InvokeComponent did not run, so letting go
 * restarts the hold. _heldThisFrame limits progress to one step per frame, and _completed makes a
 * hold fire once until it resets. PointerDown, HoldProgress and IsInteractable raise
 * property-changed notifications for bound views.
 */
using System;
using Events;
using FG.Common;
using Rennelor.Tools.MVVM;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace BrisaRa.UI
{
    public class UIButtonBase : ViewModel, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        #region Serializable Variables

        [SerializeField] private UnityEvent _onClick;
        [SerializeField] protected bool _isInteractable = true;

        /// <summary>
        /// Zero or less makes a left release fire the click at once; a positive value switches the
        /// button to hold mode.
        /// </summary>
        [SerializeField] private float _holdTimeRequired = 0;
        #endregion

        #region Private variables

        private float _holdProgress;
        private float _timeHeld;
        private bool  _completed;
        private bool  _heldThisFrame;
        private bool  _pointerDown;
        /// <summary>
        /// Derived from _holdTimeRequired in Start and in SetHoldTimeRequired; it is not recomputed
        /// anywhere else.
        /// </summary>
        private bool  _shouldHoldToInvokeAction;
        
        /// <summary>
        /// Only assigned when the hold time is positive at Awake.
        /// </summary>
        private Events.EventSystem.Handle? _onEOSOverlayOpened;
        #endregion

        #region Public Variables

        public bool PointerDown
        {
            get { return _pointerDown; }
            set
            {
                _pointerDown = value;
                RaisePropertyChanged(nameof(PointerDown));
            }
        }

        private void AddListeners()
        {
            if (_holdTimeRequired > 0)
            {
                // Any change of the overlay drops PointerDown, which stops InFocusUpdate from
                // advancing the hold.
                _onEOSOverlayOpened = ((Events.EventSystem)Broadcaster.Instance).Register<OnEOSOverlayChangedEvent>(evt => HaltInput());
            }
        }

        private void RemoveListeners()
        {
            ((Events.EventSystem)Broadcaster.Instance).Deregister(_onEOSOverlayOpened);
        }
        
        protected virtual void HaltInput()
        {
            // Writes the field directly, so no PointerDown property-changed notification is
            // raised.
            _pointerDown = false;
        }

        public float HoldProgress
        {
            get => _holdProgress;
            set
            {
                _holdProgress = value;
                RaisePropertyChanged(nameof(HoldProgress));
            }
        }

        public bool IsInteractable
        {
            get => _isInteractable;
            set
            {
                _isInteractable = value;
                RaisePropertyChanged(nameof(IsInteractable));
            }
        }
        #endregion

        #region Unity functions

        private void Awake()
        {
            AddListeners();
        }

        private void OnDestroy()
        {
            RemoveListeners();
            base.OnDestroy();
        }

        private void Start()
        {
            _shouldHoldToInvokeAction = _holdTimeRequired > 0;
        }
        #endregion

        #region Event Handling

        protected void SetData(Action callback)
        {
            if (callback != null)
            {
                // Each call adds another listener, so calling twice with the same callback runs it
                // twice per click.
                _onClick.AddListener(callback.Invoke);
            }
        }
        #endregion

        #region IPointerHandling

        public void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                PointerDown = true;
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Releasing at the end of a drag neither clicks nor clears PointerDown.
            if (eventData.dragging)
                return;
            
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                // In hold mode a release only ends the hold; the action fires from InFocusUpdate
                // once enough time has passed.
                if (_shouldHoldToInvokeAction)
                {
                    PointerDown = false;
                }
                else
                {
                    InvokeComponent();
                }
            }

        }

        public void OnPointerExit(PointerEventData eventData)
        {
            PointerDown = false;
        }
        #endregion

        protected void InvokeComponent()
        {
            if (!IsInteractable)
                return;

            // Calls after the first in the same frame are ignored, so time is added once per frame
            // at most.
            if (_heldThisFrame)
            {
                return;
            }

            _heldThisFrame = true;

            if (_completed)
            {
                return;
            }

            // Example: with a 0.5 second hold at 60 frames per second, each call adds about 0.0167
            // seconds. HoldProgress reaches 1 after about 30 consecutive frames, the click fires
            // once, and _completed blocks repeats until a frame without a call resets it.
            if (_holdTimeRequired <= 0)
            {
                _completed = true;
            }
            else if (!_completed)
            {
                _timeHeld += Time.deltaTime;
                // The ratio can pass 1 on the last frame, for example 1.02.
                HoldProgress = _timeHeld / _holdTimeRequired;

                if (HoldProgress >= 1)
                {
                    _completed = true;
                }
            }

            if (_completed)
            {
                _onClick?.Invoke();
            }
        }

        #region Update Functions
        
        public virtual void InFocusUpdate()
        {
            // Clearing the flag here lets this frame's hold step count even if InvokeComponent
            // already ran earlier in the frame, for example from a Click.
            _heldThisFrame = false;

            if (_shouldHoldToInvokeAction && PointerDown)
            {
                InvokeComponent();
            }
        }


        protected override void LateUpdate()
        {
            base.LateUpdate();
            // A frame with no call to InvokeComponent resets the hold, so only unbroken holds
            // complete.
            if (!_heldThisFrame)
            {
                //we havent held this frame at all, reset
                _completed    = false;
                _timeHeld     = 0;
                HoldProgress  = 0;
            }

            _heldThisFrame = false;
        }
        #endregion

        #region Focus Functions
        public virtual void OnLoseFocus()
        {
            PointerDown = false;
        }
        #endregion

        #region UI States

        //--------------------------------------------------------------------------
        protected virtual void OnDisable()
        {
            // Disabling discards any partial hold so that it does not resume on enable.
            _completed   = false;
            _timeHeld    = 0;
            HoldProgress = 0;
            PointerDown  = false;
        }

        //--------------------------------------------------------------------------
        public virtual void Reset()
        {
            // Removes listeners added at runtime through SetData; listeners set up in the
            // inspector are kept by UnityEvent.
            _onClick?.RemoveAllListeners();
        }
        #endregion

        public void SetHoldTimeRequired(float holdTime)
        {
            _holdTimeRequired = holdTime;
            // Keeps the mode flag in step with the new time.
            _shouldHoldToInvokeAction = _holdTimeRequired > 0;
        }
    }
}
