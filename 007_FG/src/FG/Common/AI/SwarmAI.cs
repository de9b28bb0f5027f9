using UnityEngine;
using System.Collections.Generic;

namespace FG.Common.AI
{
	public class SwarmAI : BotController
	{
		private enum RandomActions
		{
			JUMP,
			DIVE,
			GRAB,
			NONE
		}

		private float _randomActionCooldown = 2f;
		private const int _randomActionSeconds = 2;

		private bool _isGrabbing = false;

		bool _insideRange = false;
		/// <summary>
		/// 10 squared, so the bot follows until it is within 10 units.
		/// </summary>
		private const float _cFollowingDistanceSquared = 100f;

		Vector3 _movementDirection = Vector3.zero;

		private List<Transform> _targetList;
		private Transform _targetObject;
		private Vector3 _targetLocation;
		/// <summary>
		/// Nearest squared distance seen so far; it resets only when the stored target is gone, so otherwise
		/// the target only switches to something closer than the closest point ever reached.
		/// </summary>
		private float _targetDistanceSquared = Mathf.Infinity;

		void Start()
		{
			_characterController = GetComponent<FallGuysCharacterController>();
			_targetList = new List<Transform>();
		}
		public void PassRemotePlayer(List<Transform> transforms)
		{
			// The caller's list is kept by reference, so later changes to it are seen here.
			_targetList = transforms;
		}
		public void FixedUpdate()
		{

			// Bots stay idle while physics is stepped by hand.
			if (!Physics.autoSimulation)
				return;


			if (_targetList == null)
				return;

			if (_targetObject == null)
				_targetDistanceSquared = Mathf.Infinity;

			foreach(var target in _targetList)
			{
				if( target != null )
				{
					float dist = Vector3.SqrMagnitude(target.position - transform.position);

					if ( dist < _targetDistanceSquared)
					{
						_targetDistanceSquared = dist;
						_targetObject = target;
					}
					// Updated for every non-null entry, so this follows the stored nearest
					// target's current position.
					_targetLocation = _targetObject.position;
				}
			}

			// seek closest target out to 10 meters away
			if ( Vector3.SqrMagnitude( _targetLocation - this.transform.position) > _cFollowingDistanceSquared )
			{
				_movementDirection = _targetLocation - this.transform.position;
			}
			else
			{
				// then pick a random target out there
				if(_insideRange == false)
				{
					_movementDirection = AssignRandomDirection();
					_insideRange = true;
				}
			}

			// A zero vector stays zero, so the bot may stand still.
			_movementDirection.Normalize();
			// adjust our speed a little so AI don't all move the same speed
			_movementDirection *= Random.Range(0.5f, 1f);
			TryMove(_movementDirection);
			
			DoRandomAction();
		}

		private void DoRandomAction()
		{
			_randomActionCooldown -= UnityEngine.Time.deltaTime;

			if (_randomActionCooldown < 0)
			{
				// NONE is a possible pick and does nothing.
				int randomInt = UnityEngine.Random.Range(0, System.Enum.GetNames(typeof(RandomActions)).Length);
				RandomActions random = (RandomActions)randomInt;

				//produce random action for swarm ai
				switch (random)
				{
					case RandomActions.DIVE:
						TryDive();
						break;

					case RandomActions.GRAB:
						// Each grab pick toggles between grabbing and letting go.
						_isGrabbing = !_isGrabbing;
						TryGrab(_isGrabbing);
						break;

					case RandomActions.JUMP:
						TryJump();
						break;

				}
				// Next action comes 2 to 4 seconds later.
				_randomActionCooldown = _randomActionSeconds + UnityEngine.Random.Range(0f, _randomActionSeconds);
			}

		}

		//generate random movement input for swarm AI
		private Vector3 AssignRandomDirection()
		{
			float x = UnityEngine.Random.Range(-1f, 1f);
			float z = UnityEngine.Random.Range(-1f, 1f);

			Vector3 direction = new Vector3(x, 0, z);

			return direction;
		}

	}
}
