/*
 * Opt-in popup data with hint and toggle text ids and a two-flag close callback, reporting the
 * Regular popup type.
 */
using System;

namespace BrisaRa.UI
{
    public class ModalMessageOptInData : ModalMessageBaseData
    {
        public string HintTextId;
        public string ToggleTextId;

        public Action<bool, bool> OnCloseButtonPressed;

        public override PopupMessage.Types PopupType => PopupMessage.Types.Regular;
    }
}
