/*
 * Tracks a single active modal message popup and decides whether a new one may replace it. Show<T>
 * validates the data and checks it against the current PopupMessage's priority and type. It then
 * destroys any active popup, opens screen T on the ModalMessage stack through UIManager, records
 * the new PopupMessage, broadcasts ModalMessageShowedEvent and reports error popups. ActivePopup
 * is the shown view and _currentPopupMessage the priority record it is judged by. The hide and
 * destroy methods clear ActivePopup and notify the cursor manager when they act, and the screen's
 * close action clears the record.
 */
using System;
using UnityEngine;
using Events;
using UnityEngine.EventSystems;
using MIVAREX.Utility;
using BrisaRa.UI.Core;
using FG.Common;
using FG.Common.CMS;
using Object = UnityEngine.Object;

namespace BrisaRa.UI
{
	public class PopupManager : Singleton<PopupManager>
	{
		[SerializeField] private float _popupFadeInOutTime = 1.0f;

		private PopupMessage _currentPopupMessage = null;
		private bool _mousePreviouslyVisible = false;

		public bool HasActivePopup { get { return ActivePopup != null;  } }
		public ModalMessageBaseViewModel ActivePopup { get; private set; }

        #region /*------------- Monobehaviour -------------*/
        public void Awake()
        {
			// The debug popup handler is registered only when a Broadcaster exists at Awake.
			if (Broadcaster.Instance != null)
			{
				Broadcaster.Instance.Register<SROptions.DebugShowPopupEvent>(Debug_ShowPopup);
			}
        }
		#endregion


		#region /*--------------- Public -----------------*/

		private void Debug_ShowPopup(SROptions.DebugShowPopupEvent evt)
		{
			int popupInteractionType = (int)evt.PopupInteractionType;

			// The debug popup uses an OK layout with three fixed message parameters and an empty
			// close callback.
			ModalMessageData modalMessageData = new ModalMessageData
			{
				Title = evt.Title,
				Message = evt.Message,
				MessageParams = new string[] { "Blah", "Blah 2", "Blah 3" },
				ModalType = UIModalMessage.ModalType.MT_OK,
				OnCloseButtonPressed = (pressed) => { }
			};

			Show((PopupInteractionType)popupInteractionType, modalMessageData);
		}

		/// <summary>
		/// Each overload picks the view model from the static type of the data, so a
		/// ModalMessageImageData held in a ModalMessageData variable opens the plain
		/// ModalMessagePopupViewModel.
		/// </summary>
		public bool Show(PopupInteractionType popupInteractionType, ModalMessageData data, UIModalMessage.ModalMessageFailedToShow onFailedCallback = null)
		{
			return Show<ModalMessagePopupViewModel>(popupInteractionType, data, onFailedCallback);
		}

		public bool Show(PopupInteractionType popupInteractionType, ModalMessageImageData data, UIModalMessage.ModalMessageFailedToShow onFailedCallback = null)
		{
			return Show<ModalMessageImagePopupViewModel>(popupInteractionType, data, onFailedCallback);
		}

		public bool Show(PopupInteractionType popupInteractionType, ModalMessageWithInputFieldData data, UIModalMessage.ModalMessageFailedToShow onFailedCallback = null)
		{
			return Show<ModalMessageWithInputFieldViewModel>(popupInteractionType, data, onFailedCallback);
		}

		public bool Show(PopupInteractionType popupInteractionType, ModalMessageWithOptionSelectionData data, UIModalMessage.ModalMessageFailedToShow onFailedCallback = null)
		{
			return Show<ModalMessageWithOptionSelectionPopupViewModel>(popupInteractionType, data, onFailedCallback);
		}

		public bool Show(PopupInteractionType popupInteractionType, ModalMessageWithDropdownFieldData data, UIModalMessage.ModalMessageFailedToShow onFailedCallback = null)
		{
			return Show<ModalMessageWithDropdownFieldViewModel>(popupInteractionType, data, onFailedCallback);
		}

		public bool Show(PopupInteractionType popupInteractionType, ModalMessageWithDropdownFieldWithFilterData data, UIModalMessage.ModalMessageFailedToShow onFailedCallback = null)
		{
			return Show<ModalMessageWithDropdownFieldWithFilterViewModel>(popupInteractionType, data, onFailedCallback);
		}

		public bool Show<T>(PopupInteractionType popupInteractionType, ModalMessageBaseData data, UIModalMessage.ModalMessageFailedToShow onFailedCallback = null) where T : ModalMessageBaseViewModel
        {			
			// Invalid data logs an error and returns false without calling onFailedCallback.
			if (IsValid(data))
			{
				// A refused popup reports the popup currently in the way through onFailedCallback.
				if (CanShowPopup(data.Priority, data.PopupType, data.Message))
				{
					Debug.LogFormat("<color=lime>PopupManager.show: Showing modal message</color>");

						// Destroy always since an override might also be of a different type
					DestroyActivePopup();

					// This map is used unless the data sets RewiredMapOverride.
					int rewiredMapToUse = 5;
					if(data.RewiredMapOverride.HasValue)
					{
						rewiredMapToUse = data.RewiredMapOverride.Value;
					}
					
					// Created before the screen so the close action can capture this exact
					// instance.
					PopupMessage popupMessage = new PopupMessage(data.Priority, data.PopupType);
					// The close action clears the record only while it still refers to this
					// popup's PopupMessage, so an old popup closing late cannot wipe the record of
					// a newer one.
					ActivePopup = UIManager.Instance.ShowScreen<T>(new ScreenMetaData
					{
						ScreenStack = ScreenStackType.ModalMessage,
						RewiredMap = rewiredMapToUse,
						UseScrim = true,
						Transition = ScreenTransitionType.FadeInAndOut,
						TransitionTime = _popupFadeInOutTime,
						Data = data,
						OnClosedAction = () => { if (ReferenceEquals(_currentPopupMessage, popupMessage)) _currentPopupMessage = null; }
					}) as ModalMessageBaseViewModel;

					NotifyCursorManager(true);

					// Returns true only when UIManager produced a ModalMessageBaseViewModel;
					// otherwise it returns false with the previous popup already destroyed.
					if (ActivePopup != null)
					{
						_currentPopupMessage = popupMessage;
						Broadcaster.Instance.Broadcast<ModalMessageShowedEvent>(new ModalMessageShowedEvent { Data = data });

						if(popupInteractionType == PopupInteractionType.Error)
						{
							// Error popups are also sent for tracking; ErrorInfo is passed as null
							// when absent.
							FGReporting.SendForErrorPopupTracking(data.Title, data.Message, data.MessageParams, data.ErrorInfo?.ToString());
						}

						return true;
					}
				}
				else
				{
					onFailedCallback?.Invoke(_currentPopupMessage);
				}
			}
			else
			{
				Debug.LogError("<PopupManager.Show: ModalMessage 'Title' or 'Message' is not valid.");
			}

            return false;
        }

		public void Hide(ModalMessageBaseViewModel popup)
		{
			// Only the active popup can be hidden this way; any other popup logs an error and
			// changes nothing.
			if (ActivePopup == popup)
			{		
				UIManager.Instance.HideScreen<ModalMessageBaseViewModel>(ActivePopup);
				// _currentPopupMessage is not cleared here; the OnClosedAction from Show<T> is the
				// shown code that clears it.
				ActivePopup = null;

				NotifyCursorManager(false);
			}
			else
			{
				Debug.LogError("<PopupManager.Hide: Trying to hide a popup that's not active.");
			}
			
		}

        public void HideActivePopup()
        {
            if (ActivePopup != null)
            {
			    // Unlike Hide, this hides immediately and clears the priority record at once.
			    UIManager.Instance.HideScreenImmediate<ModalMessageBaseViewModel>(ActivePopup);
			    ActivePopup = null;
			    _currentPopupMessage = null;

			    NotifyCursorManager(false);
            }
        }

        public void DestroyActivePopup()
        {
            if (ActivePopup != null)
            {
                // If the popup's canvas is not found, nothing is cleared and ActivePopup stays
                // set.
                if (UIManager.Instance.GetCanvas(ActivePopup.MetaData.CanvasName, out UICanvas popupCanvas))
                {
                    popupCanvas.PopAndDestroyScreen<ModalMessageBaseViewModel>(ActivePopup);
                    ActivePopup = null;
                    _currentPopupMessage = null;

                    NotifyCursorManager(false);
                }
            }
        }

        private bool CanShowPopup(PopupMessagePriority priority, PopupMessage.Types popupType, string msg)
        {
            // With no recorded popup any request is allowed; otherwise
            // PopupMessage.CanBeOverridenBy decides.
            if (_currentPopupMessage == null)
            {
				return true;
            }
			else if (_currentPopupMessage.CanBeOverridenBy(priority, popupType))
            {
				Debug.LogWarning($"PopupManager.CanShowPopup: Modal message is overriding one with a lower priority or non-blocking already showing ({priority}/{_currentPopupMessage.Priority}, type: {popupType})");
				return true;
			}
            else
            {
				Debug.LogWarning($"PopupManager.CanShowPopup: Modal message is not being shown due to a higher priority/blocking one already showing ({priority}/{_currentPopupMessage.Priority}, type: {popupType}/{_currentPopupMessage.Type})");
				return false;
			}
        }

        private bool IsValid(ModalMessageBaseData evt)
        {
            // A title is always required, and the message may be empty only with
            // AllowBlankMessage; for example, Title "t" with Message "" passes only when
            // AllowBlankMessage is true.
            return !string.IsNullOrEmpty(evt.Title) && (!string.IsNullOrEmpty(evt.Message) || evt.AllowBlankMessage);
        }

        public void NotifyCursorManager(bool visible)
        {
            // Nothing happens when no CursorManager instance exists.
            if (!CursorManager.Instance)
            {
                return;
            }

            CursorManager.Instance.hasActivePopup = visible;
		}
		#endregion
	}
}
