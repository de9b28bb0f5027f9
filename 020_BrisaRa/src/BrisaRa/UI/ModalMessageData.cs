/*
 * Carries the settings for a modal message. A blocking modal type maps to a blocking popup, and
 * every other type maps to a regular one.
 */
using System;
using UnityEngine;
using static BrisaRa.UI.UIModalMessage;

namespace BrisaRa.UI
{
    public class ModalMessageData : ModalMessageBaseData
    {
        public override PopupMessage.Types PopupType => ModalType == ModalType.MT_BLOCKING ? PopupMessage.Types.Blocking : PopupMessage.Types.Regular;
        public ModalType ModalType;
        public OKButtonType OkButtonType = OKButtonType.Default;
        public bool ShowExternalLinkIcon = false;
        public Action<bool> OnCloseButtonPressed;
    }
}
