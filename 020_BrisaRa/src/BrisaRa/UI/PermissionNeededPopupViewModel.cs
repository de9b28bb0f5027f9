/*
 * Shows a permission-needed popup with an extra localised label and an icon appended to the OK
 * text. Pressing OK runs the base handler and then closes with true. Close passes the OK flag to
 * the data's callback and hides the screen.
 */
using System;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace BrisaRa.UI
{
    public class PermissionNeededPopupViewModel : ModalMessageBaseViewModel

    {
        protected override void Start()
        {
            base.Start();

            GDbg.assert(_labelAuxiliaryText != null);
        }

        public override void SetData(object data)
        {
            base.SetData(data);

            if (!(data is ModalMessagePermissionNeededData modalData))
                return;

            SetModalBaseData(modalData);
            
            AddIconOnOkTextAfterLocalise(" <sprite=\"ATL_TMP_UIExtraIcon\" name=\"ATL_TMP_UIExtraIcon_0\">");
            
            _labelAuxiliaryText.text = _localisedStrings.GetString(modalData.AuxiliaryTextId);

            // Stored so that Close can report whether OK was pressed.
            _onCloseButtonPressed = modalData.OnCloseButtonPressed;
        }
        
        protected override void HandleButtonOK()
        {
            base.HandleButtonOK();
            Close(true);
        }

        protected override void Close(bool wasOk)
        {
            _onCloseButtonPressed?.Invoke(wasOk);
            HideScreen();
        }
        
        [SerializeField]
        private TMPro.TMP_Text _labelAuxiliaryText;
        
        private Action<bool> _onCloseButtonPressed = null;
    }
}
