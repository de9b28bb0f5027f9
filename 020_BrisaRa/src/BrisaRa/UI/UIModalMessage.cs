/*
 * ModalMessageBaseData carries everything a caller sets for a modal popup, and UIModalMessage is
 * the screen view model that turns it into bindable text. SetModalBaseData, which derived popups
 * call with the data, resolves the OK and Cancel labels, localises the title and message as
 * requested, appends an error-code line when ErrorInfo is set and keeps the focus callbacks. Each
 * text property raises a change notification when set, and focus changes run the stored callbacks
 * after the base handling.
 */
using System;
using Events;
using BrisaRa.UI.Core;
using TMPro;
using UniRx;
using UnityEngine;

namespace BrisaRa.UI
{
    public abstract class ModalMessageBaseData
    {
		public string Title;
        public string Message;
        public string[] MessageParams;

		public string OkTextOverrideId;
        public string CancelTextOverrideId;
        public TextAlignmentOptions MessageTextAlignment = TextAlignmentOptions.Center;
		public FG.Common.ErrorPopupInfo ErrorInfo;
        /// <summary>
        /// Because Localised is LocaliseOption's first member, title and message are localised
        /// unless a caller says otherwise.
        /// </summary>
        public UIModalMessage.LocaliseOption LocaliseTitle;
        public UIModalMessage.LocaliseOption LocaliseMessage;
        /// <summary>
        /// When null, PopupManager uses its own default input map.
        /// </summary>
        public int? RewiredMapOverride = null;
        public System.IObservable<UniRx.Unit> AcceptWaitObservable = null;
        public bool UseTMPLink;
        /// <summary>
        /// When true, an empty Message passes PopupManager's check and skips the message assert.
        /// </summary>
        public bool AllowBlankMessage = false;

        public Action<bool> OnClosed = null;
        public Action OnFocusLost = null;
        public Action OnFocusGained = null;

        public PopupMessagePriority Priority;

        public abstract PopupMessage.Types PopupType {get;}

        public static System.IObservable<UniRx.Unit> CreateTimerObservable(float secs)
        {
            // Returns an observable that emits once after secs seconds, or null when secs is zero
            // or negative; for example, 2.5 gives a 2.5-second timer.
            if (secs > 0.0f)
            {
                return UniRx.Observable.Timer(TimeSpan.FromSeconds(secs)).AsUnitObservable();
            }

            return null;
        }
    }

    public abstract class UIModalMessage : BrisaRa.UI.Core.ScreenViewModel
    {
        [DefaultToFirstInstanceAttribute(typeof(LocalisedStrings))]
        [SerializeField] protected LocalisedStrings _localisedStrings;

        //If a custom popup does not provide ok text, use this localised string instead
        protected string _defaultOkText = null;

        //If a custom popup does not provide cancel text, use this localised string instead
        protected string _defaultCancelText = null;

        private Action _onFocusLost = null;
		private Action _onFocusGained = null;

        /// <summary>
        /// Names after MT_NO_BUTTONS are aliases sharing the five base values, so a switch can hold
        /// only one name per value and ToString on a shared value may return either name.
        /// </summary>
        public enum ModalType
        {
            MT_OK,
            MT_OK_CANCEL,
            MT_BLOCKING,
            MT_WAIT_FOR_EVENT,
            MT_NO_BUTTONS,
            Error = MT_OK,
            Status = MT_NO_BUTTONS,
            Single = MT_OK,
            Double = MT_OK_CANCEL,
            OK = MT_OK,
            OK_Cancel = MT_OK_CANCEL,
            TwoButton = MT_OK_CANCEL,
            ToastMessage = MT_NO_BUTTONS,
        }

        public enum OKButtonType
        {
            Default,
            Disruptive,
            Positive,
            CallToAction,
            /// <summary>
            /// RetryBack and Retry share Default's value.
            /// </summary>
            RetryBack = Default,
            Retry = RetryBack
        }

        private const string OkTextId = "ok";
        private const string CancelTextId = "cancel";
        private const string ErrorCodeTextId = "popup_error_code_tag";
        
        private string _title;
        

        /// <summary>
        /// Each text setter raises the change notification on every set, with no equality check.
        /// </summary>
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                RaisePropertyChanged(nameof(Title), value);
            }
        }

        private string _message;
        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                RaisePropertyChanged(nameof(Message), value);
            }
        }

        private TextAlignmentOptions _messageAlignment;
        public TextAlignmentOptions MessageAlignment
        {
            get => _messageAlignment;
            set
            {
                _messageAlignment = value;
                RaisePropertyChanged(nameof(MessageAlignment), value);
            }
        }

        private string _confirmText;
        public string ConfirmText
        {
            get => _confirmText;
            set
            {
                _confirmText = value;
                RaisePropertyChanged(nameof(ConfirmText), value);
            }
        }

        private string _cancelText;
        public string CancelText
        {
            get => _cancelText;
            set
            {
                _cancelText = value;
                RaisePropertyChanged(nameof(CancelText), value);
            }
        }

        public enum LocaliseOption
        {
            Localised,
            NotLocalised
        }

        public delegate void ModalMessageFailedToShow(PopupMessage existingPopup);

        /// <summary>
        /// Precedence: an explicit text id is localised; otherwise a subclass default text is used
        /// as is; otherwise the built-in id is localised. For example, with no override and no
        /// _defaultOkText, the OK label is GetString("ok").
        /// </summary>
        private string ResolveLocalizedString(string textId, string defaultText, string defaultTextId)
        {
            if(!string.IsNullOrEmpty(textId))
            {
                return _localisedStrings.GetString(textId);
            }
            else
            {
                if(string.IsNullOrEmpty(defaultText))
                {
                    return _localisedStrings.GetString(defaultTextId);
                }
                else
                {             
                    return defaultText;                    
                }
            }
        }

        protected virtual void SetModalBaseData(ModalMessageBaseData args)
		{
			string title = args.Title;
            string message = args.Message;
            string[] messageParams = args.MessageParams;
            
            MIVAREX.Utility.GDbg.assert(!string.IsNullOrEmpty(title));

            // The message assert is skipped when a blank message is allowed.
            if(!args.AllowBlankMessage)
            {
                MIVAREX.Utility.GDbg.assert(!string.IsNullOrEmpty(message));
            }
            
			ConfirmText = ResolveLocalizedString(args.OkTextOverrideId, _defaultOkText, OkTextId);
            CancelText = ResolveLocalizedString(args.CancelTextOverrideId, _defaultCancelText, CancelTextId);
            
			// An empty title leaves the previous Title in place.
			if (!string.IsNullOrEmpty(title))
            {
				Title = args.LocaliseTitle == LocaliseOption.Localised ? _localisedStrings.GetString(title) : title;
            }

            if (!string.IsNullOrEmpty(message))
            {
                if (args.LocaliseMessage == LocaliseOption.Localised)
                {
                    // Parameters reach GetString only when the array is non-empty; NotLocalised
                    // messages are shown raw and ignore MessageParams.
                    message = (messageParams == null || messageParams.Length == 0) ?
                        _localisedStrings.GetString(message) :
                        _localisedStrings.GetString(message, messageParams);
                }

                // The error line is added whether or not the message was localised. For example,
                // message text M with ErrorInfo becomes M, a blank line, then the localised error
                // tag formatted with ErrorInfo.
                if (args.ErrorInfo != null)
                {
					message = $"{message}\n\n{_localisedStrings.GetString(ErrorCodeTextId, args.ErrorInfo)}";
				}
                
				Message = message;
				// With an empty message, neither Message nor MessageAlignment is updated, so both
				// keep earlier values.
				MessageAlignment = args.MessageTextAlignment;
			}

            // Focus callbacks are always replaced, so null entries in the data clear any earlier
            // ones.
            _onFocusGained = args.OnFocusGained;            
            _onFocusLost = args.OnFocusLost;           
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            _onFocusGained?.Invoke();

            // NavPromptChanged is raised after the focus callback on every focus gain.
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            _onFocusLost?.Invoke();
        }                    

        /// <summary>
        /// Appends to the resolved label, so call it after SetModalBaseData, which would otherwise
        /// overwrite ConfirmText.
        /// </summary>
        public virtual void AddIconOnOkTextAfterLocalise(string iconName)
        {
            ConfirmText += iconName;
        }
	}
}
