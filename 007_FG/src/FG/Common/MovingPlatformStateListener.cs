/*
 * Moves transforms to preset positions when a moving platform changes state. While the component
 * is enabled, TryPerformActions is attached to the platform's StateChanged event. On each change,
 * every MoveAction whose configured state equals the new state moves its target to a fixed
 * position, in local or world space. The old state is ignored, and DrawGizmos marks each target's
 * destination with a sphere.
 */
using Levels.Obstacles;
using UnityEngine;

namespace FG.Common
{
	public class MovingPlatformStateListener : MonoBehaviour
	{
		[SerializeField]
		private COMMON_MovingPlatform _movingPlatform;

		[SerializeField]
		private MoveAction[] _actions;

		[System.Serializable]
		private class MoveAction
		{
			[SerializeField]
			private COMMON_MovingPlatform.PlatformState _state;

			[SerializeField]
			private bool _localPosition = true; // If true uses localPosition, else uses position
			
			[SerializeField]
			private Transform _target;

			[SerializeField]
			private Vector3 _newPosition;

			public bool ShouldPerform(COMMON_MovingPlatform.PlatformState state)
			{
				return state == _state;
			}

			public void Perform()
			{
				if (_target != null)
				{
					if ( _localPosition )
						_target.localPosition = _newPosition;
					else
						_target.position = _newPosition;
				}
			}

			public void DrawGizmos()
			{
				if ( _target != null)
				{
					Gizmos.color = Color.white;
					// A local position is turned into world space through the parent so the sphere
					// sits where the target will end up. Without a parent, local and world space
					// coincide.
					if ( _localPosition && _target.parent != null )
						Gizmos.DrawSphere(_target.parent.TransformPoint(_newPosition), 0.2f);
					else
						Gizmos.DrawSphere(_newPosition, 0.2f);
				}
			}
		}

		private void OnEnable()
		{
			// _movingPlatform must be assigned, or OnEnable throws. Detaching in OnDisable stops a
			// disabled listener from still moving targets.
			_movingPlatform.StateChanged += TryPerformActions;
		}

		private void OnDisable()
		{
			_movingPlatform.StateChanged -= TryPerformActions;
		}

		private void TryPerformActions(COMMON_MovingPlatform.PlatformState oldState, COMMON_MovingPlatform.PlatformState newState)
		{
			// An action list that is null or empty makes any state change do nothing.
			if (_actions != null && _actions.Length > 0)
			{
				for (int i = 0; i < _actions.Length; ++i)
				{
					MoveAction action = _actions[i];

					if (action.ShouldPerform(newState))
					{
						action.Perform();
					}
				}
			}
		}
		
	}
}
