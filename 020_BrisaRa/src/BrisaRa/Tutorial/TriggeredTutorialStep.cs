/*
 * Tutorial step that ties a trigger and a set of scene objects to its own enabled state. Awake
 * gives the trigger a back-reference to this step, and enabling or disabling the step shows or
 * hides the trigger and the objects together. Clear destroys the objects and the trigger before
 * the base removes the step.
 */
using UnityEngine;

namespace BrisaRa.Tutorial
{
	public sealed class TriggeredTutorialStep : BaseTutorialStep
	{
		[SerializeField]
		private TutorialStepTrigger _trigger;
		
		[SerializeField]
		private Transform[] _stepObjects;

		private void Awake()
		{
			_trigger.TutorialStep = this;
		}

		private void OnEnable()
		{
			_trigger.gameObject.SetActive(true);
			SetStepObjectsActive(true);
		}

		private void OnDisable()
		{
			// The trigger may already have been destroyed when this runs, for example after Clear
			// or during teardown, so it is checked before use.
			if (_trigger)
			{
				_trigger.gameObject.SetActive(false);
			}
			SetStepObjectsActive(false);
		}

		public override void Clear()
		{
			DestroyStepObjects();
			Destroy(_trigger.gameObject);
			base.Clear();
		}

		private void SetStepObjectsActive(bool active)
		{
			if (_stepObjects != null && _stepObjects.Length > 0)
			{
				for (var i = 0; i < _stepObjects.Length; i++)
				{
					var stepObject = _stepObjects[i];
					// Empty array slots are skipped rather than throwing.
					if (stepObject)
					{
						stepObject.gameObject.SetActive(active);
					}
				}
			}
		}
	
		private void DestroyStepObjects()
		{
			if (_stepObjects != null && _stepObjects.Length > 0)
			{
				for (var i = 0; i < _stepObjects.Length; i++)
				{
					var stepObject = _stepObjects[i];
					if (stepObject)
					{
						Destroy(stepObject.gameObject);
					}
				}
			}
		}
	}
}
