/*
 * Runs a store popup view model. SetData copies a SymphonyStorePopupData's localised title and
 * message, its button flags and its button callbacks into fields, then sends one change
 * notification for all properties. Button presses run the stored callbacks. When the popup gains
 * or loses focus, it switches the Rewired input maps to ids 1 and 5 and back, and broadcasts a
 * MenuSubscreenOpenCloseEvent. OnRequestRestarted and OnRequestFinished toggle the OK button and
 * raise that same event.
 */
using Events;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrisaRa.Store
{
    public class SymphonyStoreGenericPopup : ScreenViewModel
    {
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                RaisePropertyChanged("Title");
            }
        }

        public string Message
        {
            get => _messsage;
            set
            {
                _messsage = value;
                RaisePropertyChanged("Message");
            }
        }

        public bool HasOkButton
        {
            get => _hasOkButton;
            set
            {
                _hasOkButton = value;
                RaisePropertyChanged("HasOkButton");
            }
        }

        public bool HasCancelButton
        {
            get => _hasCancelButton;
            set
            {
                _hasCancelButton = value;
                RaisePropertyChanged("HasCancelButton");
            }
        }

        [SerializeField]
        [DefaultToFirstInstance(typeof(LocalisedStrings))]
        protected LocalisedStrings _localisedStrings;

        private bool _hasOkButton;

        private bool _hasCancelButton;

        private string _title;

        private string _messsage;

        private Action _okButtonAction;

        private Action _cancelButtonAction;

        /// <summary>
        /// These are the input map ids made active while the popup has focus. The constructor fills
        /// the set and nothing replaces it afterwards.
        /// </summary>
        private readonly HashSet<int> _rewiredMaps;

        /// <summary>
        /// The fields are written directly, bypassing the property setters, so bindings see nothing
        /// until RaiseAllPropertiesChanged runs at the end.
        /// </summary>
        public override void SetData(object data)
        {
            base.SetData(data);
            // Any other data type gets only the base handling, which leaves the previous title,
            // message, buttons and callbacks in place.
            if (data is SymphonyStorePopupData)
            {
                SymphonyStorePopupData symphonyStoreBasePopupData = data as SymphonyStorePopupData;

                // The Title and Message in the data are lookup keys for GetString, so the popup
                // shows the localised result rather than the raw value.
                _title = _localisedStrings.GetString(symphonyStoreBasePopupData.Title);

                _messsage = _localisedStrings.GetString(symphonyStoreBasePopupData.Message);

                _hasOkButton = symphonyStoreBasePopupData.HasOkButton;

                _hasCancelButton = symphonyStoreBasePopupData.HasCancelButton;

                _okButtonAction = symphonyStoreBasePopupData.OkButtonAction;

                _cancelButtonAction = symphonyStoreBasePopupData.CancelButtonAction;

                RaiseAllPropertiesChanged();
            }
        }

        public void OnOkButtonPressed()
        {
            // If no callback was supplied, the press does nothing.
            _okButtonAction?.Invoke();
        }

        public void OnCancelButtonPressed()
        {
            _cancelButtonAction?.Invoke();
        }

        public void OnRequestRestarted()
        {
            // This uses the setter rather than the field, so the bound OK button updates at once.
            HasOkButton = false;
            ShowNavBarAboveScrim(true);
        }

        public void OnRequestFinished()
        {
            HasOkButton = true;
            ShowNavBarAboveScrim(false);
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            // This is paired with RestorePreviousMapState in OnLoseFocus, so gaining and losing
            // focus should alternate.
            RewiredManager.Instance.SetActiveMaps(_rewiredMaps);
            ShowNavBarAboveScrim(true);
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            RewiredManager.Instance.RestorePreviousMapState();
            ShowNavBarAboveScrim(false);
        }

        private void ShowNavBarAboveScrim(bool show)
        {
            // Both events pass false and true; only the last argument differs, 3 when showing and
            // 1 when hiding.
            Broadcaster.Instance.RaiseEvent(show ? new MenuSubscreenOpenCloseEvent(false, true, 3) : new MenuSubscreenOpenCloseEvent(false, true, 1));
        }

        public SymphonyStoreGenericPopup()
        {
            HashSet<int> hashSet = new HashSet<int>();
            hashSet.Add(1);
            hashSet.Add(5);
            _rewiredMaps = hashSet;
        }
    }
}
