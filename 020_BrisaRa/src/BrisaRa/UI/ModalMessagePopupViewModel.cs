/*
 * Drives a general modal popup. SetData reads a ModalMessageData, fills in defaults for blocking
 * popups, and decides which buttons show and what colour the OK button has. Pressing OK either
 * closes at once or, when the data supplies an accept-wait observable, subscribes to it and closes
 * when that observable completes or fails. Cancel is still accepted during that wait. Every close
 * goes through Close, which drops the wait subscription, notifies the cursor manager, runs the
 * data's close callback and then the base close. _selectedOption records the first choice, so
 * repeated presses are ignored until the next SetData.
 */
using System;
using Catapult;
using MIVAREX.Utility;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.UI
{
    public class ModalMessagePopupViewModel : ModalMessageBaseViewModel
    {
        protected override void Start()
        {
            base.Start();

            GDbg.assert(_buttonOKFill != null);
            GDbg.assert(_buttonCancelFill != null);
        }

        public override void SetData(object data)
        {
            base.SetData(data);

            if (!(data is ModalMessageData modalData))
                return;

            // Blocking popups get the "exit" text id and, unless a callback is given, a callback
            // that quits the application. Both values are written back into the passed data
            // object.
            if (modalData.ModalType == UIModalMessage.ModalType.MT_BLOCKING && string.IsNullOrEmpty(modalData.OkTextOverrideId))
                modalData.OkTextOverrideId = ExitTextId;

            if (modalData.ModalType == UIModalMessage.ModalType.MT_BLOCKING && modalData.OnCloseButtonPressed == null)
                modalData.OnCloseButtonPressed = (wasOk) =>
                {
                    FG.Common.ApplicationUtils.Quit();
                };

            _showExternalLinkIcon = modalData.ShowExternalLinkIcon;
            SetModalBaseData(modalData);
            _type = modalData.ModalType;
            _okButtonType = modalData.OkButtonType;
            // Resetting the choice here lets a reused popup accept OK again after an earlier
            // press.
            _selectedOption = SelectedOption.None;
            _onCloseButtonPressed = modalData.OnCloseButtonPressed;

            UpdateButtons(modalData.AcceptWaitObservable);
        }

        private void OnDisable()
        {
            // Disposing the subscription on disable keeps a later completion or error from closing
            // a popup that is no longer active.
            _acceptWaitSubscription?.Dispose();
            _acceptWaitSubscription = null;
        }

        private void UpdateButtons(IObservable<Unit> acceptWaitObservable)
        {
            _acceptWaitObservable = acceptWaitObservable;

            var shouldShowOkButton = ShouldShowOkButton();
            _buttonOK.gameObject.SetActive(shouldShowOkButton);

            // When there is an accept-wait observable, a DelayedButton OK shows its waiting
            // animation; otherwise the animation is turned off.
            if (_buttonOK is DelayedButton delayedButton)
                delayedButton.WaitingAnimationEnabled = _acceptWaitObservable != null;

            var shouldShowCancelButton = ShouldShowCancelButton();
            _buttonCancel.gameObject.SetActive(shouldShowCancelButton);

            // Each OK button type maps to a fixed fill colour. An enum value without a case throws
            // ArgumentOutOfRangeException.
            switch (_okButtonType)
            {
                case UIModalMessage.OKButtonType.Default:
                    _buttonOKFill.color = new Color32(50, 201, 235, 255);
                    break;
                case UIModalMessage.OKButtonType.Disruptive:
                    _buttonOKFill.color = new Color32(239, 22, 68, 255);
                    break;
                case UIModalMessage.OKButtonType.Positive:
                    _buttonOKFill.color = new Color32(115, 205, 75, 255);
                    break;
                case UIModalMessage.OKButtonType.CallToAction:
                    _buttonOKFill.color = new Color32(255, 185, 56, 255);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// MT_NO_BUTTONS hides OK. MT_BLOCKING shows it only where CanQuitGame is true, because its
        /// default callback quits. Every other type shows it. For example, a blocking popup where
        /// CanQuitGame is false has no OK button.
        /// </summary>
        private bool ShouldShowOkButton()
        {
            if (_type == UIModalMessage.ModalType.MT_NO_BUTTONS)
                return false;
            
            return !(_type == UIModalMessage.ModalType.MT_BLOCKING) || FG.Common.ApplicationUtils.CanQuitGame;
        }

        /// <summary>
        /// Only MT_OK_CANCEL and MT_WAIT_FOR_EVENT show Cancel. HandleButtonCancel uses the same
        /// test to ignore cancel input on every other type.
        /// </summary>
        private bool ShouldShowCancelButton()
        {
            return _type == UIModalMessage.ModalType.MT_OK_CANCEL || _type == UIModalMessage.ModalType.MT_WAIT_FOR_EVENT;
        }

        /// <summary>
        /// Only the first OK press after SetData counts. With an accept-wait observable the popup
        /// stays open until the observable terminates: HandleAcceptWaitError then closes with
        /// false, and HandleAcceptWaitCompleted closes with true.
        /// </summary>
        protected override void HandleButtonOK()
        {
            if (_selectedOption != SelectedOption.None)
                return;

            _selectedOption = SelectedOption.Ok;
            
            base.HandleButtonOK();

            if (_acceptWaitObservable != null)
                _acceptWaitSubscription =
                    _acceptWaitObservable.SubscribeWithOnTerminate(HandleAcceptWaitError, HandleAcceptWaitCompleted);
            else
                Close(true);
        }

        protected override void HandleButtonCancel()
        {
            if (!ShouldShowCancelButton())
                return;

            // A choice already made blocks Cancel, except while an OK press is still waiting on
            // its observable, so that wait can be cancelled.
            if (_selectedOption != SelectedOption.None && _acceptWaitSubscription == null)
                return;
            
            _selectedOption = SelectedOption.Cancel;
            
            base.HandleButtonCancel();
        }

        private void HandleAcceptWaitError(Exception error)
        {
            Debug.LogWarning("[ModalMessagePopupViewModel] Error occurred on wait observable, other code should handle this!\n" + error);
            Close(false);
        }

        private void HandleAcceptWaitCompleted()
        {
            // Skipped when the popup is already being removed, so a completion arriving during
            // teardown does not close it a second time.
            if (!IsBeingRemoved)
                Close(true);
        }

        protected override void CheckForIconOnText()
        {
            base.CheckForIconOnText();

            if (_showExternalLinkIcon)
                AddIconOnOkTextAfterLocalise(" <sprite=\"ATL_TMP_UIExtraIcon\" name=\"ATL_TMP_UIExtraIcon_0\">");
        }

        /// <summary>
        /// The subscription is disposed first so the wait handlers cannot call Close again. The
        /// data's callback runs before the base close. Subclasses that pass on to base.Close reach
        /// this point after their own steps.
        /// </summary>
        protected override void Close(bool wasOk)
        {
            _acceptWaitSubscription?.Dispose();
            _acceptWaitSubscription = null;
            PopupManager.Instance.NotifyCursorManager(false);
            _onCloseButtonPressed?.Invoke(wasOk);
            base.Close(wasOk);
        }

        [SerializeField]
        protected Image _buttonOKFill;

        [SerializeField]
        protected Image _buttonCancelFill;

        /// <summary>
        /// Set on each SetData; null means OK closes immediately.
        /// </summary>
        private IObservable<Unit> _acceptWaitObservable;
        /// <summary>
        /// Non-null only between an OK press that has an accept-wait observable and the next close
        /// or disable. HandleButtonCancel reads it to tell whether a wait is pending.
        /// </summary>
        private IDisposable _acceptWaitSubscription;
        private const string ExitTextId = "exit";
        private UIModalMessage.ModalType _type = UIModalMessage.ModalType.MT_OK;
        private UIModalMessage.OKButtonType _okButtonType = UIModalMessage.OKButtonType.Default;
        private SelectedOption _selectedOption = SelectedOption.None;

        enum SelectedOption
        {
            None,
            Ok,
            Cancel
        }

        private bool _showExternalLinkIcon = false;

        private Action<bool> _onCloseButtonPressed = null;
    }
}
