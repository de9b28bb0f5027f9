/*
 * One row in the player report list. It shows a reason text, and when selected or clicked it gives
 * its complaint type and description to the owning report view model; a click also asks that view
 * model to open the confirmation popup.
 */
using Rennelor.Tools.ParsingUtils;
using Rennelor.Tools.MVVM;

namespace BrisaRa.UI
{
    public class PlayerReportElementReasonViewModel : ViewModel
    {
        public string ReasonText
        {
            get
            {
                return _reasonText;
            }
            private set
            {
                _reasonText = value;
                RaisePropertyChanged("ReasonText", _reasonText);
            }
        }

        private PlayerReportViewModel _playerReportViewModel = null;
        private string _complaintType = null;
        private string _reasonDescriptionId = null;
        private string _reasonText = null;

        /// <summary>
        /// PlayerReportViewModel passes already localised text in reasonTextId and
        /// reasonDescriptionId, so both stored values are display strings, not ids.
        /// </summary>
        public void Init(string complaintType, string reasonTextId, string reasonDescriptionId, PlayerReportViewModel viewModel)
        {
            _complaintType = complaintType;
            _reasonDescriptionId = reasonDescriptionId;
            _playerReportViewModel = viewModel;

            ReasonText = reasonTextId;
        }

        /// <summary>
        /// Used after a language change; it keeps the complaint type and owner and replaces only
        /// the texts.
        /// </summary>
        public void ReApplyLocalisation(string reasonTextId, string reasonDescriptionId)
        {
            _reasonDescriptionId = reasonDescriptionId;

            ReasonText = reasonTextId;
        }

        public void OnSelected()
        {
            // Until Init has set an owner, selection does nothing.
            if (_playerReportViewModel != null)
            {
                _playerReportViewModel.SetReason(_complaintType, _reasonDescriptionId);
            }
        }

        public void OnClicked()
        {
            if (_playerReportViewModel != null)
            {
                _playerReportViewModel.SetReason(_complaintType, _reasonDescriptionId);
                // The owner opens the confirmation only if the stored description is non-empty, so
                // a row with an empty description never opens it.
                _playerReportViewModel.OpenConfirmationPopUp();
            }
        }
    }
}
