/*
 * Static helpers for AI scene queries: distance measures, nearest and furthest searches, player
 * lookups and filters, and navmesh and spawn-point picks. Player lookups scan the scene for
 * FallGuysCharacterController objects on every call. They pass the transforms through predicates
 * such as HasTail, then into FindNearest or a sort. PickFleeingPosition combines these, falling
 * back to random starting positions when its first pick is too close to the threat or to a tagged
 * player. Nothing is cached between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.AI;

namespace FG.Common.AI
{
	public static class SceneQuery
	{
		public static Func<GameObject, Vector3> GetGameObjectPosition = (GameObject gameObject) => gameObject.transform.position;
		public static Func<Transform, Vector3> GetTransformPosition = (Transform transform) => transform.position;

		/// <summary>
		/// Measures distance on the ground plane only. With from (0,5,0) and to (3,0,4), y is
		/// zeroed, giving 9+16 = 25. The vectors are passed by value, so the caller's copies keep
		/// their y.
		/// </summary>
		public static float XZSqrMagnitude(Vector3 from, Vector3 to)
		{
			// flatten out the y axes
			from.y = to.y = 0;
			return (from - to).sqrMagnitude;
		}

		public static float XMagnitude(Vector3 from, Vector3 to)
		{
			return Mathf.Abs(to.x - from.x);
		}

		public static float ZMagnitude(Vector3 from, Vector3 to)
		{
			return Mathf.Abs(to.z - from.z);
		}

		/// <summary>
		/// Generic linear search that returns the source with the smallest result from magnitude,
		/// keeping the earlier item on ties. Null arguments throw ArgumentNullException, and an
		/// empty list throws ArgumentOutOfRangeException instead of returning null.
		/// </summary>
		public static S FindNearest<S, V>(V target, IList<S> positionSources, Func<S, V> positionProvider, Func<V, V, float> magnitude) where S : class where V : struct
		{
			if (magnitude == null)
			{
				throw new ArgumentNullException("magnitude");
			}

			if (positionProvider == null)
			{
				throw new ArgumentNullException("positionProvider");
			}

			if (positionSources == null)
			{
				throw new ArgumentNullException("positionSources");
			}

			if (positionSources.Count == 0)
			{
				throw new ArgumentOutOfRangeException("positionSources");
			}

			var nearest = positionSources[0];
			// Despite its name, this holds whatever the supplied magnitude function returns, for
			// example XMagnitude.
			var sqrMagnitude = magnitude(target, positionProvider(nearest));

			for (int i = 1; i < positionSources.Count; i++)
			{
				var sqrMagnitudeToNext = magnitude(target, positionProvider(positionSources[i]));
				if (sqrMagnitudeToNext < sqrMagnitude)
				{
					sqrMagnitude = sqrMagnitudeToNext;
					nearest = positionSources[i];
				}
			}

			return nearest;
		}

		public static IEnumerable<Transform> AllPlayers()
		{
			// The Select is deferred, so transforms are read only when the caller enumerates the
			// result.
			var allControllerss = UnityEngine.Object.FindObjectsOfType<FallGuysCharacterController>();
			var allPlayers = allControllerss.Select((FallGuysCharacterController controller) => controller.CachedTransform);
			return allPlayers;
		}

		public static IEnumerable<Transform> AllPlayers(Func<Transform, bool> playerPredicate)
		{
			var players = AllPlayers();
			var matchingPlayers = players.Where(playerPredicate);
			return matchingPlayers;
		}

		public static Transform NearestPlayerTo(Vector3 position, Func<Transform, bool> playerPredicate)
		{
			var players = AllPlayers(playerPredicate);
			// This calls the non-generic FindNearest, which returns null when no player matches
			// instead of throwing.
			var nearestPlayer = FindNearest(position, players);
			return nearestPlayer;
		}

		public static Transform NearestPlayerToPositionWithTail(Vector3 position)
		{
			return NearestPlayerTo(position, (Transform playerTransform) => HasTail(playerTransform));
		}

		public static Transform NearestPlayerToPositionWithoutTail(Vector3 position)
		{
			return NearestPlayerTo(position, (Transform playerTransform) => !HasTail(playerTransform));
		}

		public static Vector3 PickRandomPosition(Transform player)
		{
			var startingPositions = UnityEngine.Object.FindObjectsOfType<MultiplayerStartingPosition>();
			Transform candidate = startingPositions.Choice().transform;
			return candidate.position;
		}

		public static Vector3 PickFleeingPosition(Transform fleer, Vector3 threatPosition)
		{
			var startingPositions = UnityEngine.Object.FindObjectsOfType<MultiplayerStartingPosition>();
			var startingPoints = new List<Transform>(startingPositions.Select((MultiplayerStartingPosition mpsp) => mpsp.transform));
			// The search point is the threat-to-fleer direction scaled to 1000 units, measured
			// from the world origin. The chosen start is the one closest to that distant point.
			Vector3 fleeingVector = (fleer.position - threatPosition).normalized * 1000f;
			Transform candidate = FindNearest(fleeingVector, startingPoints);
			Vector3 candidatePosition = candidate.position;

			// A candidate within 15 units of the threat is swapped for a random starting point,
			// and that replacement is not rechecked against the threat.
			if (Vector3.Distance(candidatePosition, threatPosition) < 15)
			{
				Transform alternative = startingPoints.Choice();
				candidatePosition = alternative.position;
			}

			// Finds the nearest tagged player other than the fleer. If one stands within 2.5 units
			// of the candidate, another random start is picked.
			Transform nearestPlayerWithTag = SceneQuery.NearestPlayerTo(candidatePosition, (Transform playerTransform) => HasTail(playerTransform) && playerTransform != fleer);
			if (nearestPlayerWithTag != null && Vector3.Distance(candidatePosition, nearestPlayerWithTag.position) < 2.5f)
			{
				Transform alternative = startingPoints.Choice();
				candidatePosition = alternative.position;
			}

			return candidatePosition;
		}

		/// <summary>
		/// The probe radius doubles while it is below maxDistance, so with maxDistance 3 it tries
		/// 0.25, 0.5, 1 and 2. If nothing is hit, or maxDistance is 0.25 or less, the input
		/// position is returned unchanged.
		/// </summary>
		public static Vector3 FindNavmeshNearPosition(Vector3 position, float maxDistance)
		{
			const float initialProbeDistance = 0.25f;
			var probeRadius = initialProbeDistance;
			while (probeRadius < maxDistance)
			{
				NavMeshHit hit;
				if (NavMesh.SamplePosition(position, out hit, probeRadius, NavMesh.AllAreas))
				{
					return hit.position;
				}
				else
				{
					probeRadius *= 2;
				}
			}

			return position;
		}

		/// <summary>
		/// Returns null for no candidates. The strict comparison keeps the first of equally near
		/// candidates.
		/// </summary>
		public static Transform FindNearest(Vector3 position, IEnumerable<Transform> candidates)
		{
			var nearestDistance = Mathf.Infinity;
			Transform nearestCandidate = null;

			foreach (Transform candidate in candidates)
			{
				var distance = (candidate.position - position).sqrMagnitude;
				if (distance < nearestDistance)
				{
					nearestDistance = distance;
					nearestCandidate = candidate;
				}
			}
			return nearestCandidate;
		}

		public static Transform FindFurthest(Vector3 position, IEnumerable<Transform> candidates)
		{
			// Starting at negative infinity means the first candidate always becomes the initial
			// furthest; empty input gives null.
			var furthestDistance = Mathf.NegativeInfinity;
			Transform furthestCandidate = null;

			foreach (Transform candidate in candidates)
			{
				var distance = (candidate.position - position).sqrMagnitude;
				if (distance > furthestDistance)
				{
					furthestDistance = distance;
					furthestCandidate = candidate;
				}
			}

			return furthestCandidate;
		}

		/// <summary>
		/// Writes matching players into potentialTargets, nearest first from index 0, and returns
		/// the count. The array needs room for every match, and slots past the count keep their old
		/// contents.
		/// </summary>
		public static int GetPlayersOrderedByDistance(Vector3 origin, Transform[] potentialTargets, Func<Transform, bool> playerPredicate)
		{
			var players = AllPlayers(playerPredicate);
			var sorted = players.OrderBy((Transform t) => (t.position - origin).sqrMagnitude);

			int index = 0;
			foreach (Transform player in sorted)
			{
				potentialTargets[index] = player;
				index++;
			}

			return index;
		}

		public static bool HasTail(Transform playerGameObject)
		{
			FallGuysCharacterController fallGuysCharController = playerGameObject.GetComponent<FallGuysCharacterController>();
			// A missing controller makes both HasTail and DoesntHaveTail return false.
			return fallGuysCharController != null && fallGuysCharController.IsTagged;
		}

		public static bool CanMantle(GameObject playerGameObject)
		{
			FallGuysCharacterController fallGuysCharController = playerGameObject.GetComponent<FallGuysCharacterController>();
			// A missing controller gives null here, so the method returns false.
			var mantleFunc = fallGuysCharController?.MotorAgent.GetMotorFunction<Character.MotorFunctionMantle>();
			return mantleFunc != null && mantleFunc.CanHang(out Character.MotorFunctionMantle.MantleTargetFailed _);
		}

		public static bool IsPlayer(GameObject gameObject)
		{
			return gameObject.CompareTag("Player");
		}

		public static bool IsBotPlayer(GameObject gameObject)
		{
			// A bot is a Player-tagged object with a BotController on the same object;
			// IsHumanPlayer checks the same tag without one.
			return IsPlayer(gameObject) && gameObject.GetComponent<BotController>() != null;
		}

		public static bool IsHumanPlayer(GameObject gameObject)
		{
			return IsPlayer(gameObject) && gameObject.GetComponent<BotController>() == null;
		}

		public static bool DoesntHaveTail(Transform playerGameObject)
		{
			FallGuysCharacterController fallGuysCharController = playerGameObject.GetComponent<FallGuysCharacterController>();
			return fallGuysCharController != null && !fallGuysCharController.IsTagged;
		}
	}
}
