using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.AI
{
	/// <summary>  A manager for invalid tentacle colliders in the Kraken cage scene. This class handles registering of invalid tentacle colliders - both the individual colliders and collider triggers - and provides  methods for checking if a collider or trigger is among potential target tentacles.  </summary>
	public class KrakenTentacleInvalidColliderManager : MonoBehaviour
	{
		/// <summary>
		/// Every child collider of this object, plus any registered later, counts as a spot
		/// tentacles must avoid.
		/// </summary>
		private HashSet<Collider> _invalidLocationColliderHashSet;
		private Dictionary<KrakenTentacleController, Collider> _tentacleInvalidColliderDict;

		/// <summary>
		/// Only the first instance registers with the service locator; a duplicate still builds its
		/// own sets but is never reachable through the locator.
		/// </summary>
		private void Awake()
		{
			if (!ServiceLocator.Service<KrakenTentacleInvalidColliderManager>.Exists)
			{
				ServiceLocator.Service<KrakenTentacleInvalidColliderManager>.Register(this);
			}
			else
			{
				GDbg.DebugLogError("An instance of KrakenTentacleInvalidColliderManager already exists! Delete one from this scene.");
			}

			// get all colliders that valid tentacle locations should avoid, in this case all the cage model colliders
			_invalidLocationColliderHashSet = new HashSet<Collider>(GetComponentsInChildren<Collider>());
			_tentacleInvalidColliderDict = new Dictionary<KrakenTentacleController, Collider>();
		}

		private void OnDestroy()
		{
			// Runs for duplicates too, which never registered.
			ServiceLocator.Service<KrakenTentacleInvalidColliderManager>.Unregister(this);
		}

		/// <summary>  Register a tentacle collider as an invalid spawn location.  </summary>
		public void RegisterInvalidCollider(Collider collider)
		{
			_invalidLocationColliderHashSet.Add(collider);
		}

		/// <summary> Register a Kraken tentacle and it's collider trigger as an invalid spawn location. </summary>
		public void RegisterTentacleInvalidCollisionTrigger(KrakenTentacleController tentacle, Collider collider)
		{
			// A tentacle keeps the first trigger registered for it; later calls for the same
			// tentacle are ignored.
			if (!_tentacleInvalidColliderDict.ContainsKey(tentacle))
			{
				_tentacleInvalidColliderDict.Add(tentacle, collider);
			}
		}

		/// <summary> Check if a specified collider is among the invalid tentacle spawn locations. </summary>
		public bool IsColliderInvalidLocation(Collider collider)
		{
			// Before Awake has run, or with nothing registered, no collider is reported as
			// invalid.
			if (_invalidLocationColliderHashSet == null || _invalidLocationColliderHashSet.Count == 0)
				return false;

			// A registered but disabled collider is not treated as invalid.
			if (_invalidLocationColliderHashSet.Contains(collider))
				return collider.enabled; // check if it's enabled to see if tile is active and still a valid location for kraken

			return false;
		}

		/// <summary>  Check if a specified collider overlaps any of the triggers on existing tentacles.  </summary>
		public bool IsColliderTentacleDetectionTrigger(Collider collider, out KrakenTentacleController overlappingTentacle)
		{
			overlappingTentacle = null;
			if (_tentacleInvalidColliderDict == null || _tentacleInvalidColliderDict.Count == 0)
				return false;

			// Linear scan over every tentacle, so cost grows with the number of registered
			// tentacles.
			foreach (var kvp in _tentacleInvalidColliderDict)
			{
				if (collider == kvp.Value)
				{
					overlappingTentacle = kvp.Key;
					return true;
				}
			}

			return false;
		}
	}
}
