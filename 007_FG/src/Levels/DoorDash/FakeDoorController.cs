/*
 * Manages one door slot that starts as a fake door and can become a breakable one. It does this
 * either by spawning a real door under _doorPosition or, in the wormhole variant, by activating
 * the object already held in _realDoorPrefab. The change is reported to AI navigation through
 * AINavigationAllowed.
 */
using System;
using FG.Common;
using Levels.Obstacles;
using UnityEngine;
using UnityEngine.Events;

namespace Levels.DoorDash
{
	public class FakeDoorController : FGBehaviour, IAINavigationObstacle
	{
		[SerializeField, Tooltip("Door to instantiate in normal DoorDash or Door GameObject containing Wormholes in the Variation.")]
		private GameObject _realDoorPrefab;

		[SerializeField]
		private GameObject _fakeDoor;

		[SerializeField]
		private Transform _doorPosition;

		[SerializeField]
		private bool _isWormhole;

		public UnityEvent OnRealDoorCreated { get; private set; } = new UnityEvent();

		public RealDoorController RealDoor { get; private set; }

		public bool IsFakeDoor { get; private set; } = true;

		private int _collectionIndex;

		public int CollectionIndex
		{
			get => _collectionIndex;
			set
			{
				// Negative values throw, so the randomiser's CollectionIndex setter fails on its
				// first door for any negative value.
				if(value < 0) throw new ArgumentOutOfRangeException("Collection index can't be less than 0");

				_collectionIndex = value;
			}
		}

		public void CreateBreakableDoor()
		{
			if(_isWormhole)
			{
				_realDoorPrefab.SetActive(true);
			}
			else
			{
				RealDoor = Instantiate(_realDoorPrefab, _doorPosition.position, _doorPosition.rotation, _doorPosition)
							.GetComponent<RealDoorController>();
				OnRealDoorCreated?.Invoke();
			}
			IsFakeDoor = false;

			// IsFakeDoor is now false, so listeners receive true.
			AINavigationAllowed?.Invoke(AllowsAINavigation);
		}

		public void DestroyFakeDoor()
		{
			Destroy(_fakeDoor);
		}

		public void DestroyRealDoorWormholes()
		{
			Destroy(_realDoorPrefab);
		}

		public bool IsWormhole()
		{
			return _isWormhole;
		}

		public bool AllowsAINavigation => !IsFakeDoor;

		public event System.Action<bool> AINavigationAllowed;
	}
}
