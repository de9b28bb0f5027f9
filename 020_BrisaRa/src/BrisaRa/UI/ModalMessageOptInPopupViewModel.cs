/*
 * Runs a modal popup that has a checkbox. SetData fills the hint and checkbox labels from
 * localised string ids and keeps the close callback. Pressing OK closes the popup, passing the
 * callback both the OK result and the checkbox state, then hides the screen.
 */
using MIVAREX.Utility;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.UI
{
    public class ModalMessageOptInPopupViewModel : ModalMessageBaseViewModel
    {
        [SerializeField]
        private TMP_Text _labelHint;       // Text displayed next to the checkbox.

        [SerializeField]
        private TMP_Text _labelToggle;     // Label displayed at the checkbox.

        [SerializeField]
        private Toggle _toggle;            // Checkbox to toggle value.

        protected override void Start()
        {
            base.Start();

            // Require fields are defined.
            GDbg.assert(_toggle != null, null, null);
            GDbg.assert(_labelHint != null, null, null);
            GDbg.assert(_labelToggle != null, null, null);
        }

        public override void SetData(object data)
        {
            base.SetData(data);

            // Any other data type leaves the labels and callback untouched, so Close then invokes
            // the callback kept earlier, or none.
            if (data is ModalMessageOptInData modalMessageData)
            {
                SetModalBaseData(modalMessageData);
                _labelHint.text = _localisedStrings.GetString(modalMessageData.HintTextId);
                _labelToggle.text = _localisedStrings.GetString(modalMessageData.ToggleTextId);
                _onCloseButtonPressed = modalMessageData.OnCloseButtonPressed;
            }
        }

        protected override void HandleButtonOK()
        {
            base.HandleButtonOK();
            Close(true);
        }

        /// <summary>
        /// Overrides the base close without calling it, so this two-argument callback runs in its
        /// place.
        /// </summary>
        protected override void Close(bool wasOk)
        {
            _onCloseButtonPressed?.Invoke(wasOk, _toggle.isOn);
            HideScreen();
        }

        private System.Action<bool, bool> _onCloseButtonPressed = null;
    }
}
