/*
 * Backs the tutorial HUD. Property setters store their values and raise change notifications for
 * bound views, the skip button opens a confirmation popup, and an animator drives the countdown.
 * StartCountdown sets the animator's Countdown flag, then a coroutine polls that flag each frame.
 * Each new Enumerator value is reported through Countdown until the flag clears, after which 0 and
 * then CountdownFinished are sent.
 */
using System;
using System.Collections;
using BrisaRa.UI;
using MIVAREX.Utility;
using Rennelor.Tools.MVVM;
using UnityEngine;

namespace BrisaRa.Tutorial
{
	public class TutorialViewModel : ViewModel
	{
		#region Events
		public event Action<int> Countdown;
		public event Action CountdownFinished;
		#endregion
		
		#region Design
		[SerializeField]
		private Animator _countDownAnimator;

		[SerializeField]
		private BlackBoxViewModel _blackBoxViewModel;
		#endregion

		#region Private Vars
		private int _countDown;
		private int _enumerator;
		private string _objectiveText;
		private bool _showObjective;
		private bool _skipButtonActive;
		private bool _skipButtonInteractable;
		
		private string _reminderText;
		private bool _showReminder;
		#endregion

		public BlackBoxViewModel DropDownMessage
		{
			get => _blackBoxViewModel;
		}

		#region Default_Unity_Scripts
		private void Start()
		{
			// The parameter hashes are only filled in here, so StartCountdown needs Start to have
			// run first.
			_countDown = Animator.StringToHash("Countdown");
			_enumerator = Animator.StringToHash("Enumerator");
		}
		#endregion

		#region Private_Properties
		private bool CountDownActive
		{
			get => _countDownAnimator.GetBool(_countDown);
		}

		private int Enumerator
		{
			get => _countDownAnimator.GetInteger(_enumerator);
		}
		#endregion

		#region View_Model_Properties

		public bool ShowObjective
		{
			get
			{
				return _showObjective;
			}

			set
			{
				_showObjective = value;
				RaisePropertyChanged("ShowObjective", value);
			}
		}

		public bool SkipButtonActive
		{
			get
			{
				return _skipButtonActive;
			}

			set
			{
				_skipButtonActive = value;
				// Showing or hiding the skip button also sets whether it is interactable.
				SkipButtonInteractable = value;
				RaisePropertyChanged("SkipButtonActive", value);
			}
		}

		public bool SkipButtonInteractable
		{
			get
			{
				return _skipButtonInteractable;
			}

			set
			{
				_skipButtonInteractable = value;
				RaisePropertyChanged("SkipButtonInteractable", value);
			}
		}

		public string ObjectiveText
		{
			get
			{
				return _objectiveText;
			}

			set
			{
				_objectiveText = value;
				RaisePropertyChanged("ObjectiveText");
			}
		}

		public string ReminderText
		{
			get
			{
				return _reminderText;
			}

			set
			{
				_reminderText = value;
				RaisePropertyChanged("ReminderText");
			}
		}

		public bool ShowReminder
		{
			get
			{
				return _showReminder;
			}

			set
			{
				_showReminder = value;
				RaisePropertyChanged("ShowReminder", value);
			}
		}
		#endregion

		#region Button_Callbacks

		public void OnSkipTutorialClick()
		{
			// The button stays disabled while the popup is open; LeaveTutorial re-enables it only
			// if the player cancels.
			SkipButtonInteractable = false;
			Singleton<PopupManager>.Instance.Show(PopupInteractionType.Query, 
				new ModalMessageData()
				{
					Title = "exit_to_title",
					Message = "tutorial_skip_popUp_message",
					ModalType = UIModalMessage.ModalType.MT_OK_CANCEL,
					OkButtonType = UIModalMessage.OKButtonType.Disruptive,
					Priority = PopupMessagePriority.Default,
					OnCloseButtonPressed = LeaveTutorial
				});
		}

		#endregion

		#region Coroutines

		public void StartCountdown()
		{
			// If a countdown is already running, no second polling coroutine is started.
			if (!CountDownActive)
			{
				_countDownAnimator.SetBool(_countDown, true);
				StartCoroutine(AwaitCountdownFinished());
			}
		}

		private IEnumerator AwaitCountdownFinished()
		{
			// Starting at 0 means an animator value of 0 is never reported inside the loop; 0 is
			// sent once after it ends instead.
			var number = 0;
			
			while (CountDownActive)
			{
				//prevent duplicate broadcasting.
				if (number != Enumerator)
				{
					number = Enumerator;
					Countdown?.Invoke(number);
				}
				yield return null;
			}

			Countdown?.Invoke(0);
			CountdownFinished?.Invoke();
		}

		private void LeaveTutorial(bool wasOk)
		{
			if (wasOk)
			{
				// Confirming broadcasts an exit event with false, and the skip button stays
				// non-interactable.
				Events.Broadcaster.Instance.Broadcast(new ExitTutorial(false));
			}
			else
			{
				SkipButtonInteractable = true;
			}
		}
		#endregion
	}
}
