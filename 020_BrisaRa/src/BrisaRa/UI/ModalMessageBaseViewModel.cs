/*
 * Base behaviour for modal message popups with OK and Cancel buttons. SetModalBaseData stores the
 * caller's close callback, switches an optional TMP link handler and starts the appear tween,
 * which also wires the button listeners. Cancel disables the buttons and calls Close(false). Close
 * records the result before HideScreen, and OnClosed later hands that result to the stored
 * callback.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Events;

namespace BrisaRa.UI
{
    public abstract class ModalMessageBaseViewModel : UIModalMessage
    {
        private Action<bool> _onClosed = null;

        [SerializeField] protected Button _buttonOK;
        [SerializeField] protected Button _buttonCancel;

        [SerializeField] private TweenOnPopup _tweenAppear;

        private bool _wasOk = false;




        /// <summary>
        /// Asserts that all three serialized references are assigned on the component.
        /// </summary>
        protected virtual void Start()
        {
            MIVAREX.Utility.GDbg.assert(_buttonOK != null);
            MIVAREX.Utility.GDbg.assert(_buttonCancel != null);
            MIVAREX.Utility.GDbg.assert(_tweenAppear != null);
        }
        

        #region /*------------- UIModalMessage Implementation --------------*/
        protected override void SetModalBaseData(ModalMessageBaseData args)
        {
            base.SetModalBaseData(args);
            
            _onClosed = args.OnClosed;
            
            CheckForIconOnText();

            // The link handler is optional; when the component is absent the UseTMPLink flag has
            // no effect.
            if(TryGetComponent<TMPUrlLinkHandler>(out var linkHandler))
            {
                linkHandler.enabled = args.UseTMPLink;
            }
            
            BeginTween();
        }
        #endregion


        private void BeginTween()
        {
            _tweenAppear.BeginTween();

            // Listeners are attached only here, so clicks before data is set reach no handler of
            // this class.
            _buttonOK.onClick.AddListener(HandleButtonOK);
            _buttonCancel.onClick.AddListener(HandleButtonCancel);
        }

        #region /*--------------- Button Handling ---------------*/
        /// <summary>
        /// Here OK only plays the accept sound; it neither disables the buttons nor closes the
        /// popup.
        /// </summary>
        protected virtual void HandleButtonOK()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept);           
        }

        protected virtual void HandleButtonCancel()
        {
            // A missing or hidden cancel button turns the call into a no-op, so no cancel sound
            // plays and nothing closes.
            if (_buttonCancel == null || !_buttonCancel.gameObject.activeSelf) { return; }
            
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericCancel);
            DisableButtons(true);
            Close(false);
        }        
        #endregion

        public void DisableButtons(bool disableCancel)
        {
            // OK is always made non-interactable; Cancel only when disableCancel is true.
            if (disableCancel) 
            {
                _buttonCancel.interactable = false;
            }
            
            _buttonOK.interactable = false;
        }

        protected virtual void Close(bool wasOk)
        {
            // A popup already being removed ignores further closes, so the first recorded result
            // stands.
            if (IsBeingRemoved) return;
            
            // Stored before hiding so OnClosed can report whether the popup was accepted.
            _wasOk = wasOk;
            HideScreen();
        }

        protected override void OnClosed()
        {
            base.OnClosed();
            _onClosed?.Invoke(_wasOk);
        }

        protected virtual void CheckForIconOnText()
        {
        }
    }
}
