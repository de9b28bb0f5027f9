/*
 * Base component for a tutorial step: it reads its id lazily from the required step-id component
 * on the same object, and by default removes only itself when cleared.
 */
using UnityEngine;

namespace BrisaRa.Tutorial
{
	[RequireComponent(typeof(TutorialStepId))]
	public abstract class BaseTutorialStep : MonoBehaviour
	{
		private TutorialStepId _stepId;
	
		public string Id
		{
			get
			{
				if (!_stepId)
				{
					_stepId = GetComponent<TutorialStepId>();
				}

				return _stepId.Id;
			}
		}

		public virtual void Clear()
		{
			Destroy(this);
		}
	}
}
