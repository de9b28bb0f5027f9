/*
 * Collider trigger that broadcasts a reached-step event carrying its step's id the first time a
 * character controller enters it. TutorialStep must be assigned before then, which
 * TriggeredTutorialStep does in Awake.
 */
using UnityEngine;

namespace BrisaRa.Tutorial
{
	[RequireComponent(typeof(Collider))]
	public class TutorialStepTrigger: MonoBehaviour
	{
		//Trigger can only be entered once, further entries ignored.
		private bool _playerReachTrigger = false;
		public BaseTutorialStep TutorialStep
		{
			get;
			set;
		}

		private void OnTriggerEnter(Collider other)
		{
			if (!_playerReachTrigger && other)
			{
				// The controller is searched on the entering object and its parents, so colliders
				// on a character's child objects also count.
				var playerController = other.gameObject.GetComponentInParent<FallGuysCharacterController>();
				if (playerController)
				{
					Events.Broadcaster.Instance.Broadcast(new PlayerReachTutorialStep(TutorialStep.Id));
					_playerReachTrigger = true;
				}
			}
		}
	}
}
