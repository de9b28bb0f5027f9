/*
 * Defines the three payloads that show, update and hide the loading screen through the
 * broadcaster. LoadingScreenManager handles one of each. Show carries the initial visibility flags
 * and a completion callback, Modify carries message, progress and byte counts for a screen already
 * shown, and Hide carries an instant flag and a callback.
 */
using System;
using Events;

#pragma warning disable 0649

namespace BrisaRa
{
    #region Structs

    public struct ShowLoadingScreenEvent : IEvent
    {
        public bool Instant;
        public string MessageId;
        public bool HideMessageText;
        public bool HideSpinner;
        public bool HideProgressBar;
        public bool HideBytesDownloaded;
        public Action OnComplete;
        public bool IsCreatorMode;

        /// <summary>
        /// By default the progress bar and byte counter are hidden while the message text and
        /// spinner show. If a screen is already up, the manager ignores these flags and just
        /// invokes OnComplete.
        /// </summary>
        public ShowLoadingScreenEvent(bool instant, 
                                      string messageId = null, 
                                      bool hideMessageText = false, 
                                      bool hideSpinner = false, 
                                      bool hideProgressBar = true, 
                                      bool hideBytesDownloaded=true, 
                                      Action onComplete = null, 
                                      bool isCreatorMode = false)
        {
            this.Instant = instant;
            this.MessageId = messageId;
            this.HideMessageText = hideMessageText;
            this.HideSpinner = hideSpinner;
            this.HideProgressBar = hideProgressBar;
            this.HideBytesDownloaded = hideBytesDownloaded;
            this.OnComplete = onComplete;
            this.IsCreatorMode = isCreatorMode;
        }
    }

    public struct ModifyLoadingScreenEvent : IEvent
    {
        public string MessageId;
        public  bool HideMessageText;
        public  bool HideSpinner;
        public bool HideProgressBar;
        public  float ProgressPercentage;
        public bool HideBytesDownloaded;
        public long DownloadedBytesCurrent;
        public long DownloadedBytesTotal;
        
        /// <summary>
        /// Unlike Show, this defaults the byte counter to visible. The progress bar still defaults
        /// to hidden, so a sender of progress has to pass hideProgressBar as false for the bar to
        /// appear. Modify is dropped when no screen is showing.
        /// </summary>
        public ModifyLoadingScreenEvent(
                                        string messageId = null,
                                        bool hideMessageText = false, 
                                        bool hideSpinner = false, 
                                        bool hideProgressBar = true,
                                        float progressBarPercentage = 0.0f, 
                                        bool hideBytesDownloaded=false, 
                                        long downloadedBytesCurrent=0, long downloadedBytesTotal=0)
        {
            this.MessageId = messageId;
            this.HideMessageText= hideMessageText;
            this.HideSpinner= hideSpinner;
            this.HideProgressBar = hideProgressBar;
            this.ProgressPercentage = progressBarPercentage;
            this.HideBytesDownloaded = hideBytesDownloaded;
            this.DownloadedBytesCurrent = downloadedBytesCurrent;
            this.DownloadedBytesTotal = downloadedBytesTotal;
        }
    }

    public struct HideLoadingScreenEvent : IEvent
    {
        public bool Instant;
        public Action OnComplete;
        
        /// <summary>
        /// If no screen is showing, the manager invokes OnComplete at once. Otherwise the whole
        /// event is handed to the view model's Hide.
        /// </summary>
        public HideLoadingScreenEvent(bool instant, Action onComplete = null)
        {
            this.Instant = instant;
            this.OnComplete = onComplete;
        }
    }

    #endregion
}
