/*
 * Carries the settings for a permission-needed popup: a second text id and a callback told whether
 * OK closed it.
 */
using System;
using BrisaRa.UI.Core;
using TMPro;
using UnityEngine;

namespace BrisaRa.UI
{
    public class ModalMessagePermissionNeededData: ModalMessageBaseData
    {
        public string AuxiliaryTextId;
        public Action<bool> OnCloseButtonPressed;
        public override PopupMessage.Types PopupType => PopupMessage.Types.Regular;
    }
}
