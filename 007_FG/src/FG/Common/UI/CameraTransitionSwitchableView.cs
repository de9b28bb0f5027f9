/*
 * Switches between views with a camera wipe, pairing each view index with a camera. An animated
 * switch between two valid indices activates the target view and camera, locks input through
 * SetBeingAnimated and starts TransitionSmoothLine from the current camera to the target. When
 * TransitionManager raises EndEvent, the handler unlocks input, hides the previous view and
 * camera, notifies listeners and unsubscribes. Any other switch takes the base non-animated path.
 * SetCameras must run before switching, since index checks read the camera array length.
 */
using Ibuprogames.CameraTransitionsAsset;
using UnityEngine;

namespace FG.Common.UI
{
	public class CameraTransitionSwitchableView : SwitchableView
	{
		/// <summary>
		/// Static, so it applies to every instance; while true, animated switches return without
		/// changing view at all.
		/// </summary>
		public static bool isDisplayingModal;
		
		[Header("Transition Settings")]
		[SerializeField] private float time = 1f;
		private readonly Vector2 TransitionLineVector = new Vector2(0.047f, 0.122f);

		const float MinTransitionPos = -0.5f;
		const float MaxTransitionPos = 1;
		
		/// <summary>
		/// Remembered here because the EndEvent handler takes no arguments and must hide the view
		/// it came from.
		/// </summary>
		private int _fromTransitionIndex;
		
		private Camera[] _camCharacter;

		public System.Action onCompleteTransition;

		public void SetCameras(Camera[] cameras)
		{
			_camCharacter = cameras;
		}

		protected override void SetViewImplementation(int viewIndex, bool isAnimated)
		{
			// An out-of-range current index, such as -1 before any view is shown, turns the switch
			// into a plain one.
			if (isAnimated) 
				isAnimated = (IsValidIndex(CurrentViewIndex) && IsValidIndex(viewIndex));

			if (isAnimated)
			{
				
				if (isDisplayingModal)
				{
					//modal priority over transition priority
					return;
				}
				
				SetViewVisibility(viewIndex, true);
				PerformTransition(CurrentViewIndex, viewIndex);
			}
			else
			{
				base.SetViewImplementation(viewIndex, isAnimated);
			}
		}

		private bool IsValidIndex(int index)
		{
			return (index >= 0 && index < _camCharacter.Length);
		}

		protected override void SetViewVisibility(int viewIndex, bool visibility)
		{
			if (_views != null && _views[viewIndex] != null)
			{
				_views[viewIndex].SetActive(visibility);
			}

			// Cameras are shown and hidden together with their views, so only the active view's
			// camera renders outside a transition.
			if (_camCharacter != null && _camCharacter[viewIndex] != null)
			{
				_camCharacter[viewIndex].gameObject.SetActive(visibility);
			}
		}

		protected virtual void PerformTransition(int fromIndex, int toIndex)
		{
			//disable user input when animation starts
			SetBeingAnimated(true);
			
			PerformCameraTransition(fromIndex, toIndex);
		}

		private void PerformCameraTransition(int fromIndex, int toIndex)
		{
			_fromTransitionIndex = fromIndex;

			var camFrom = GetCameraByIndex(fromIndex);
			var camTo = GetCameraByIndex(toIndex);
			// Moving from index 2 to 0 makes goingBackwards true, so the wipe runs in reverse.
			var goingBackwards = fromIndex > toIndex;

			// Added once per transition and removed in OnCompleteTransition.
			TransitionManager.Instance.EndEvent += OnCompleteTransition;

			TransitionSmoothLine.Start(camFrom, camTo, time, TransitionLineVector, MinTransitionPos, MaxTransitionPos, !goingBackwards);
		}
		
		
		
		private void OnCompleteTransition()
		{
			SetBeingAnimated(false);

			SetViewVisibility(_fromTransitionIndex, false);
			
			//notify external systems amd clear Event
			onCompleteTransition?.Invoke();
			TransitionManager.Instance.EndEvent -= OnCompleteTransition;
		}
		
		
		private Camera GetCameraByIndex(int viewIndex)
		{
			return _camCharacter[viewIndex];
		}
	}
}
