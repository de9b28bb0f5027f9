/*
 * Shows or hides individual on-screen touch controls for the tutorial and looks up prompt views by
 * step id. Each boolean property stores its flag and immediately activates or deactivates the
 * matching game objects. Reading a property therefore returns the last value set, not the objects'
 * live state. Awake hides the joystick, look panel and the jump, grab and dive buttons, while the
 * hot zone and highlight are left as authored.
 */
using System;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

namespace BrisaRa.Tutorial
{
	public class TutorialTouchControlsViewModel : MonoBehaviour
	{
		#region Design

		[SerializeField] 
		private Transform _joystickTouchRegion;

		[SerializeField] 
		private Transform _touchJoystick;

		[SerializeField] 
		private Transform _lookPanel;

		[SerializeField] 
		private Transform _jumpButton;
		
		[SerializeField] 
		private Transform _grabButton;

		[SerializeField]
		private Transform _grabResetPanel;
		
		[SerializeField] 
		private Transform _diveButton;
		
		[SerializeField] 
		private Transform _joystickHighlight;
		
		[SerializeField] 
		private CanvasGroup _joystickHotzone;
		
		[SerializeField]
		private TutorialPromptViewModel[] _promptViews;

		#endregion
		
		#region Private Vars

		private bool _joystickActive;
		private bool _lookPanelActive;
		private bool _jumpButtonActive;
		private bool _grabButtonActive;
		private bool _diveButtonActive;
		private bool _joystickHighlightActive;

		#endregion

		private void Awake()
		{
			JoystickActive = false;
			LookPanelActive = false;
			JumpButtonActive = false;
			GrabButtonActive = false;
			DiveButtonActive = false;
		}

		#region Properties
		public bool JoystickActive
		{
			get
			{
				return _joystickActive;
			}
			set
			{
				_joystickActive = value;
				OnJoystickStateChanged();
			}
		}

		/// <summary>
		/// Unlike the other flags, this state lives in the canvas group itself and reads as active
		/// whenever its alpha is above zero.
		/// </summary>
		public bool JoystickHotZoneActive
		{
			get
			{
				return _joystickHotzone.alpha > 0;
			}
			set
			{
				_joystickHotzone.alpha = value ? 1 : 0;
				_joystickHotzone.interactable = value;
				_joystickHotzone.blocksRaycasts = value;
			}
		}

		public bool LookPanelActive
		{
			get
			{
				return _lookPanelActive;
			}
			set
			{
				_lookPanelActive = value;
				OnLookPanelStateChanged();
			}
		}

		public bool JumpButtonActive
		{
			get
			{
				return _jumpButtonActive;
			}
			set
			{
				_jumpButtonActive = value;
				OnJumpButtonStateChanged();
			}
		}

		public bool GrabButtonActive
		{
			get
			{
				return _grabButtonActive;
			}
			set
			{
				_grabButtonActive = value;
				OnGrabButtonStateChanged();
			}
		}

		public bool DiveButtonActive
		{
			get
			{
				return _diveButtonActive;
			}
			set
			{
				_diveButtonActive = value;
				OnDiveButtonStateChanged();
			}
		}

		/// <summary>
		/// Only the joystick highlight exists, so this mirrors it.
		/// </summary>
		public bool AnyHighlightActive
		{
			get
			{
				return JoystickHighlightActive;
			}
		}

		public bool JoystickHighlightActive
		{
			get
			{
				return _joystickHighlightActive;
			}
			set
			{
				_joystickHighlightActive = value;
				OnHighlightChanged(_joystickHighlight.gameObject, _joystickHighlightActive);
			}
		}

		#endregion
		
		#region Public Methods

		public void HidePrompts()
		{
			// Each entry is called without a null check, so the array must have no empty slots.
			foreach (var promptView in _promptViews)
			{
				promptView.SetActive(false);
			}
		}

		/// <summary>
		/// Returns the first non-null prompt whose Id equals stepId. A null or empty stepId returns
		/// false without searching.
		/// </summary>
		public bool TryGetPrompt(string stepId, out TutorialPromptViewModel promptViewModel)
		{
			promptViewModel = null;
			if (!string.IsNullOrEmpty(stepId))
			{
				promptViewModel = Array.Find(_promptViews, promptView => promptView != null && promptView.Id == stepId);
			}

			return promptViewModel != null;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// The touch region and the joystick are always shown or hidden together.
		/// </summary>
		private void OnJoystickStateChanged()
		{
			_joystickTouchRegion.gameObject.SetActive(_joystickActive);
			_touchJoystick.gameObject.SetActive(_joystickActive);
		}

		private void OnLookPanelStateChanged()
		{
			_lookPanel.gameObject.SetActive(_lookPanelActive);
		}

		private void OnJumpButtonStateChanged()
		{
			_jumpButton.gameObject.SetActive(_jumpButtonActive);
		}

		/// <summary>
		/// The grab button and its reset panel are always shown or hidden together.
		/// </summary>
		private void OnGrabButtonStateChanged()
		{
			_grabResetPanel.gameObject.SetActive(_grabButtonActive);
			_grabButton.gameObject.SetActive(_grabButtonActive);
		}

		private void OnDiveButtonStateChanged()
		{
			_diveButton.gameObject.SetActive(_diveButtonActive);
		}
		
		private void OnHighlightChanged(GameObject gameObject, bool enabled)
		{
			gameObject.SetActive(enabled);
		}
		#endregion
	}
}
