/*
 * Drives a generic loading overlay through a CanvasGroupFader: Show fades it in, Hide fades it
 * out, and Modify updates its message, spinner, progress bar and download text. Show and Hide both
 * queue their OnComplete callbacks in _callbackList, and OnFadeFinished runs and empties that list
 * when a fade ends or is cut short by the opposite request; on the hide path it also calls
 * HideScreen. Modify only stores its event, and Update applies the stored event through
 * UpdateDisplay, which Show also uses to set the bindable properties. The fader's current state
 * decides whether a request runs its callback at once, joins a running fade or starts a new one.
 */
using System;
using System.Collections.Generic;
using Events;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
    [RequireComponent(typeof(CanvasGroupFader))]
    public class LoadingScreenViewModel : ScreenViewModel
    {
        /// <summary>
        /// Message key used when an event gives a null, empty or whitespace message id.
        /// </summary>
        private const string DefaultMessageId = "loading";
        /// <summary>
        /// Localised format key for download progress; it receives whole kilobytes downloaded and
        /// the total.
        /// </summary>
        private const string kBytesDownloaded = "kbytes_download";
        [SerializeField] private float _fadeDuration = 0.25f;
        /// <summary>
        /// Callbacks waiting for the fade in progress; OnFadeFinished runs them in the order added
        /// and clears the list.
        /// </summary>
        private List<Action> _callbackList = new List<Action>(2);
        /// <summary>
        /// Key of the message now shown, kept so OnPlayerPrefsRefreshed can look the text up again.
        /// </summary>
        private string _messageTextId = DefaultMessageId;

        // Optional animator component. If present, it will be triggered when the loading screen is hidden
        [SerializeField] private Animator transitionAnimator;
        [SerializeField] private string transitionAnimatorTrigger;

        [SerializeField]
        private LocalisedStrings _localisedStrings;
        
        [SerializeField]
        private GameObject _loadingScreenImage;
        
        [SerializeField]
        private GameObject _creatorModeLoadingScreenImage;

        /// <summary>
        /// Cached in Awake; RequireComponent makes sure the component exists on the same
        /// GameObject.
        /// </summary>
        private CanvasGroupFader _canvasFader;

        #region Viewmodel Properties
        private string _messageText;
        public string MessageText
        {
            get => _messageText;
            set
            {
                _messageText = value;
                RaisePropertyChanged(nameof(MessageText));
            }
        }

        private bool _showMessageText;
        public bool ShowMessageText
        {
            get => _showMessageText;
            set
            {
                // Unlike the text and percentage setters, the Show flags raise a notification only
                // when the value actually changes.
                if (_showMessageText == value) return;
                _showMessageText = value;
                RaisePropertyChanged(nameof(ShowMessageText));
            }
        }

        private bool _showSpinner;
        public bool ShowSpinner
        {
            get => _showSpinner;
            set
            {
                if (_showSpinner == value) return;
                _showSpinner = value;
                RaisePropertyChanged(nameof(ShowSpinner));
            }
        }

        private bool _showProgressBar;
        public bool ShowProgressBar
        {
            get => _showProgressBar;
            set
            {
                if (_showProgressBar == value) return;
                _showProgressBar = value;
                RaisePropertyChanged(nameof(ShowProgressBar));
            }
        }

        private float _progressBarPercentage;
        public float ProgressBarPercentage
        {
            get => _progressBarPercentage;
            set
            {
                _progressBarPercentage = value;
                RaisePropertyChanged(nameof(ProgressBarPercentage));
            }
        }

        private string _progressBarPercentageText;
        public string ProgressBarPercentageText
        {
            get => _progressBarPercentageText;
            set
            {
                _progressBarPercentageText = value;
                RaisePropertyChanged(nameof(ProgressBarPercentageText));
            }
        }

        private bool _showDownloadedBytesProgress;
        public bool ShowDownloadedBytesProgress
        {
            get => _showDownloadedBytesProgress;
            set
            {
                if (_showDownloadedBytesProgress == value) return;
                _showDownloadedBytesProgress = value;
                RaisePropertyChanged(nameof(ShowDownloadedBytesProgress));
            }
        }

        private string _downloadedBytesText;
        public string DownloadedBytesText
        {
            get => _downloadedBytesText;
            set
            {
                _downloadedBytesText = value;
                RaisePropertyChanged(nameof(DownloadedBytesText));
            }
        }
        #endregion

        protected override void Awake()
        {
            base.Awake();

            _canvasFader = GetComponent<CanvasGroupFader>();
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
        }

        /// <summary>
        /// Ignored: the overlay is driven by the Show, Modify and Hide events rather than by screen
        /// data.
        /// </summary>
        public override void SetData(object data)
        {
        }

        public void Show(ShowLoadingScreenEvent evt)
        {
            // Exactly one of the two images is active, chosen by the event's creator-mode flag.
            _creatorModeLoadingScreenImage.SetActive(evt.IsCreatorMode);
            _loadingScreenImage.SetActive(!evt.IsCreatorMode);

            // Progress and byte counts are passed as zero, but UpdateDisplay keeps the larger of
            // the old and new progress, so a bar that had reached 0.8 stays at 0.8 here.
            UpdateDisplay(evt.MessageId, evt.HideMessageText, evt.HideSpinner, evt.HideProgressBar, 0f, evt.HideBytesDownloaded, 0, 0);

            if (_canvasFader.CurrentStatus == CanvasGroupFader.Status.FadedIn)
            {
                // If the screen was already faded in and its content is also updated already, we can just call the callback
                if (evt.OnComplete != null)
                {
                    Debug.LogWarning("[LoadingScreen] Screen is already faded in, calling callback immediately");
                    evt.OnComplete();
                }
                return;
            }

            if (_canvasFader.CurrentStatus == CanvasGroupFader.Status.FadingOut)
            {
                // Fading was interrupted while fading out, so callbacks for fading out will be triggered, just log something for the debug
                if (_callbackList.Count > 0)
                {
                    Debug.LogWarning("[LoadingScreen] Screen was fading out, interrupted and calling those callbacks before we fade in");
                }
                else
                {
                    Debug.Log("[LoadingScreen] Screen was fading out, interrupted and fading in now (no callbacks were registered)");
                }
                // Passing false flushes the fade-out callbacks without calling HideScreen, so the
                // screen stays up for the fade-in that follows.
                OnFadeFinished(false);
            }

            if (evt.OnComplete != null)
            {
                _callbackList.Add(evt.OnComplete);
            }

            // A fade-in already running just gains the new callback; otherwise a fade-in starts,
            // and SetAsLastSibling moves the overlay after its siblings so it draws over them.
            if (_canvasFader.CurrentStatus != CanvasGroupFader.Status.FadingIn)
            {
                // Instant uses float.Epsilon, the smallest positive float, so the fader still runs
                // with a non-zero duration and ends through the same OnFadeFinished callback.
                var duration = evt.Instant ? float.Epsilon : _fadeDuration;
                _canvasFader.initialiseFader(0f, duration, 0f, 1f, () => OnFadeFinished(false));
                transform.SetAsLastSibling();
            }
            else
            {
                Debug.Log("[LoadingScreen] Screen is already fading in, any callback has been added to the list");
            }
        }

        public void Modify(ModifyLoadingScreenEvent evt)
        {
            // Only the latest event is kept: several Modify calls before the next Update overwrite
            // each other, and only the last one is shown.
            _pendingModifyEventArgs = evt;
        }

        public void Hide(HideLoadingScreenEvent evt)
        {
            if (_canvasFader.CurrentStatus == CanvasGroupFader.Status.FadedOut)
            {
                // If the screen was already faded out, we can just call the callback
                if (evt.OnComplete != null)
                {
                    Debug.LogWarning("[LoadingScreen] Screen is already faded out, calling callback immediately");
                    evt.OnComplete();
                }
                return;
            }

            if (_canvasFader.CurrentStatus == CanvasGroupFader.Status.FadingIn)
            {
                // Fading was interrupted while fading in, so callbacks for fading in will be triggered, just log something for the debug
                if (_callbackList.Count > 0)
                {
                    Debug.LogWarning("[LoadingScreen] Screen was fading in, interrupted and calling those callbacks before we fade out");
                }
                else
                {
                    Debug.Log("[LoadingScreen] Screen was fading in, interrupted and fading out now (no callbacks were registered)");
                }
                // Passing true runs the fade-in callbacks and also calls HideScreen before the
                // fade-out below starts.
                OnFadeFinished(true);
            }

            if (evt.OnComplete != null)
            {
                _callbackList.Add(evt.OnComplete);
            }

            if (_canvasFader.CurrentStatus != CanvasGroupFader.Status.FadingOut)
            {
                // The animator is optional; when assigned, its trigger fires each time a new
                // fade-out starts, not when a running one is joined.
                if (transitionAnimator != null) transitionAnimator.SetTrigger(transitionAnimatorTrigger);
                var duration = evt.Instant ? float.Epsilon : _fadeDuration;
                _canvasFader.initialiseFader(0f, duration, 1f, 0f, () => OnFadeFinished(true));
            }
            else
            {
                Debug.Log("[LoadingScreen] Screen is already fading out, any callback has been added to the list");
            }
        }

        private void UpdateDisplay(string messageId, bool hideMessageText, bool hideSpinner, bool hideProgressBar, float progressBarPercentage, bool hideDownloadBytesProgress, long bytesDownloaded, long bytesTotal)
        {
            if (!hideMessageText)
            {
                // Message text is only looked up when it will be shown; a hidden message keeps its
                // old key and text.
                if (string.IsNullOrWhiteSpace(messageId))
                {
                    messageId = DefaultMessageId;
                }
                _messageTextId = messageId;
                MessageText = _localisedStrings.GetString(_messageTextId);
            }
            ShowMessageText = !hideMessageText;

            ShowSpinner = !hideSpinner;

            ShowProgressBar = !hideProgressBar;
            // Progress never decreases, since Math.Max keeps the highest value seen. A value of
            // 0.4567 becomes 45.67 and is formatted with one decimal as 45.7%.
            ProgressBarPercentage = Math.Max(ProgressBarPercentage, progressBarPercentage);
            ProgressBarPercentageText = (ProgressBarPercentage * 100).ToString("F1") + "%";

            ShowDownloadedBytesProgress = !hideDownloadBytesProgress;
            // Integer division turns bytes into whole kilobytes, truncating: 1536000 of 3072000
            // bytes gives 1500 and 3000, and 1023 bytes gives 0.
            DownloadedBytesText = _localisedStrings.GetString(kBytesDownloaded, bytesDownloaded / 1024, bytesTotal / 1024);
        }

        #region Backing fields
        /// <summary>
        /// Nullable struct holding the Modify event not yet applied; null means nothing is pending.
        /// </summary>
        private ModifyLoadingScreenEvent? _pendingModifyEventArgs = null;
        #endregion

        protected override void Update()
        {
            base.Update();

            // The stored event is applied during Update rather than inside Modify, and clearing it
            // afterwards makes each stored event apply once.
            if (_pendingModifyEventArgs != null)
            {
                var evt = _pendingModifyEventArgs.Value;

                UpdateDisplay(evt.MessageId, evt.HideMessageText, evt.HideSpinner, evt.HideProgressBar, evt.ProgressPercentage, evt.HideBytesDownloaded, evt.DownloadedBytesCurrent, evt.DownloadedBytesTotal);

                _pendingModifyEventArgs = null;
            }
        }

        private void OnFadeFinished(bool hideScreen)
        {
            // Copying and clearing before invoking lets a callback call Show or Hide and queue new
            // callbacks without changing the list being iterated or having them wiped by the
            // Clear.
            var callbackListCopy = new List<Action>(_callbackList);
            _callbackList.Clear();

            for (int i = 0; i < callbackListCopy.Count; i++)
            {
                callbackListCopy[i]();
            }

            // True after a fade-out completes and when Hide interrupts a fade-in.
            if (hideScreen)
            {
                HideScreen();
            }
        }

        private void OnPlayerPrefsRefreshed()
        {
            // Reads the stored key again so a shown message is fetched anew from
            // _localisedStrings; a hidden message is left alone.
            if (ShowMessageText)
            {
                MessageText = _localisedStrings.GetString(_messageTextId);
            }
        }
    }
}
