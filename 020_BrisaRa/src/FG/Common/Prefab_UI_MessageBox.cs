/*
 * Fills a message box prefab with the title and message from MessageBox and wires its buttons when
 * it starts. OK runs, in order, a restore of the previous Rewired map, the caller's OkAction and
 * this box's self-removal. Cancel runs the same chain with CancelAction, and is hidden when no
 * cancel action is given. A timeout on OK invokes the OK button's click, so it runs the same
 * chain.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UI;
using MIVAREX.Utility;

namespace FG.Common
{
    public class Prefab_UI_MessageBox : MessageBox
    {
        [SerializeField] TMP_Text _LabelTitle = null;
        [SerializeField] TMP_Text _LabelMessage = null;

        public Button ButtonOK;
        public Button ButtonCancel;

        void Start()
        {
            GDbg.assert(_LabelTitle != null);
            GDbg.assert(_LabelMessage != null);
            GDbg.assert(ButtonOK != null);
            GDbg.assert(ButtonCancel != null);

            _LabelTitle.text = Title;
            _LabelMessage.text = Message;

            // Combined delegates run in the order they are added, so the input map is restored
            // before the caller's action runs and the box removes itself last.
            Action OnOkAction = RestorePreviousRewiredMap + OkAction + HandleButtonOk;
            ButtonOK.onClick.AddListener(OnOkAction.Invoke);

            if (CancelAction != null)
            {
                Action OnCancelAction = RestorePreviousRewiredMap + CancelAction + HandleButtonCancel;
                ButtonCancel.onClick.AddListener(OnCancelAction.Invoke);
            }
            else
            {
                ButtonCancel.gameObject.SetActive(false);
            }
        }

        private void RestorePreviousRewiredMap()
        {
            // Restores map state at index 0 in the Rewired manager.
            Singleton<RewiredManager>.Instance.RestorePreviousMapState(0);
        }

        private void HandleButtonOk()
        {
            HandleButtonPressed();
        }

        private void HandleButtonCancel()
        {
            HandleButtonPressed();
        }

        private void HandleButtonPressed()
        {
            // Destruction waits 0.1 s, and the buttons are made non-interactable at once so no
            // second click goes through in that window.
            GameObject.Destroy(this.gameObject, 0.1f);

            DisableButtons();
        }

        private void DisableButtons()
        {
            this.ButtonCancel.interactable = false;
            this.ButtonOK.interactable = false;
        }

        protected override void HandleOkTimeout()
        {
            ButtonOK.onClick.Invoke();
        }
    }
}
