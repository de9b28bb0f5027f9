using System;

namespace BrisaRa.Store
{
    /// <summary>
    /// Data for the store's generic popup: Title and Message are localisation keys; the OK button
    /// shows unless turned off, the cancel button only when asked for.
    /// </summary>
    public class SymphonyStorePopupData
    {
        public string Title;
        public string Message;
        public bool HasOkButton = true;
        public bool HasCancelButton;
        public Action OkButtonAction;
        public Action CancelButtonAction;
    }
}
