/*
 * A debug entry that exposes a popup's title key, message key, type and three message parameters
 * as editable properties, grouped by Category attributes, plus a method that shows a modal built
 * from them. The error flag chooses both the interaction type and the modal type: an exclusive
 * Error popup, or otherwise a non-interactive Status popup. The three parameters are sent as
 * strings through PopupManager.
 */
using Rennelor.RemoteDebugger;
using UnityEngine;
using MIVAREX.Utility;
using BrisaRa.UI;
using Rewired;
using System.ComponentModel;

namespace BrisaRa.Developer
{
    public class PopupRemoteDebug : IRemoteDebugger
    {
        [Category("Properties")]
        public string Title { get; set; } = "challenge_criteria_single_round";

        [Category("Properties")]
        public string Message { get; set; } = "challenge_desc_010";

        [Category("Properties")]
        [DisplayName("Is Error Popup")]
        public bool IsErrorPopup { get; set; } = true;


        [Category("Message Parameters")]
        [DisplayName("Message Param 1 (int)")]
        public int MessageParamInt { get; set; } = -1;

        [Category("Message Parameters")]
        [DisplayName("Message Param 2 (float)")]
        public float MessageParamFloat{ get; set; } = 1.618f;

        [Category("Message Parameters")]
        [DisplayName("Message Param 3 (string)")]
        public string MessageParamString { get; set; }


        [Category("Methods")]
        [DisplayName("Show Popup")]
        public void ShowPopup()
        {
            PopupManager popupManager = PopupManager.Instance;

            // IsErrorPopup drives both this choice and ModalType below, so the two always change
            // together.
            PopupInteractionType popupInteractionType = IsErrorPopup ? PopupInteractionType.Exclusive : PopupInteractionType.NonInteractive;

            ModalMessageData modalMessageData = new ModalMessageData()
            {
                Title = Title,
                Message = Message,
                MessageParams = new string[]
                {
                    MessageParamInt.ToString(),
                    MessageParamFloat.ToString(),
                    MessageParamString
                },
                ModalType = IsErrorPopup ? UIModalMessage.ModalType.Error : UIModalMessage.ModalType.Status,
                OnCloseButtonPressed = (pressed) =>
                {
                    
                },
            };

            popupManager.Show(popupInteractionType, modalMessageData, null);
        }
    }
}
