/*
 * Moves its transform with tweens through a graph of MovementSequencerDestination points, picking
 * each next point at random while avoiding the most recently visited ones. Init must run first to
 * place the object and pick the first target. StartNextJourneySegment then advances one point and
 * is called back by the tween when each leg ends, so the journey continues on its own. With a
 * non-zero smoothing coefficient, each leg is a straight line that stops short of the corner,
 * followed by a Bezier that rounds it.
 */
using System.Collections.Generic;
using UnityEngine;
using MIVAREX.Utility;

namespace Levels
{
	//This class moves an object from point to point.
	public class PointToPointMovementSequencer : FG.Common.FGBehaviour
	{
		[SerializeField]
		private float _movementSpeed;

		[Range(0f, 1f)]
		[SerializeField]
		private float _smoothingCoefficient;

		[SerializeField]
		private uint _numPreviousDestinationsExcluded = 0;
		private List<MovementSequencerDestination> _excludedDestinations = new List<MovementSequencerDestination>();

		//Destinations.
		private MovementSequencerDestination _currentDestination;
		private MovementSequencerDestination _nextDestination;

		//Smoothing.
		private Vector3 _nextPointToPoint;

		public void Init(MovementSequencerDestination startingPoint)
		{
			transform.position = startingPoint.Position;

			_currentDestination = startingPoint;
			_nextDestination = GetNextDestination(startingPoint);

			_nextPointToPoint = _nextDestination.Position - _currentDestination.Position;
		}

		private void RecordPreviousDestination()
		{
			// The list acts as a queue of the last N visited points; for example, with N = 2,
			// visiting A, B and C leaves B and C excluded.
			if (_numPreviousDestinationsExcluded == 0) return;

			_excludedDestinations.Add(_currentDestination);

			if (_excludedDestinations.Count > _numPreviousDestinationsExcluded)
			{
				_excludedDestinations.RemoveAt(0);
			}
		}

		public void StartNextJourneySegment(float headstartTime)
		{
			RecordPreviousDestination();

			Vector3 previousPointToPoint = _nextPointToPoint;

			_currentDestination = _nextDestination;

			_nextDestination = GetNextDestination(_currentDestination);

			_nextPointToPoint = _nextDestination.Position - _currentDestination.Position;

			Vector3 target;

			//This is the smoothing difference
			target = _currentDestination.Position - (previousPointToPoint * _smoothingCoefficient / 2f);

			MoveLinear(target, headstartTime);
		}

		private void MoveLinear(Vector3 target, float headstartTime)
		{
			Tween_Machine.LinearChoreography choreography = new Tween_Machine.LinearChoreography(transform.position, target, _movementSpeed);

			// Without smoothing, the line tween chains straight to the next segment; otherwise it
			// hands off to the Bezier that rounds the corner.
			System.Action<float> onUpdate = _smoothingCoefficient > 0 ? MoveBezier : (System.Action<float>)StartNextJourneySegment;

			Tween_Machine.TweenInstance tween = new Tween_Machine.TweenInstance(transform, choreography, GameState.SimulationTime - headstartTime, onUpdate);
			Tween_Machine.TweenMachine.Tween(tween);
		}

		private void MoveBezier(float headstartTime)
		{
			// The two control points on the corner pull the curve toward it, and the end point
			// lies the same half-coefficient distance along the next leg, mirroring where the line
			// stopped.
			Vector3[] destinations =
			{
				transform.position,
				_currentDestination.Position,
				_currentDestination.Position,
				_currentDestination.Position + (_nextPointToPoint * _smoothingCoefficient / 2f)
			};

			Tween_Machine.BezierCurve bezier = new Tween_Machine.BezierCurve(destinations);
			Tween_Machine.BezierChoreography choreography = new Tween_Machine.BezierChoreography(bezier, _movementSpeed);

			Tween_Machine.TweenInstance tween = new Tween_Machine.TweenInstance(transform, choreography, GameState.SimulationTime - headstartTime, StartNextJourneySegment);
			Tween_Machine.TweenMachine.Tween(tween);
		}

		private MovementSequencerDestination GetNextDestination(MovementSequencerDestination connectingDestination)
		{
			if (!connectingDestination.TryGetRandomValidNextDestination(
				out MovementSequencerDestination nextDestination, _excludedDestinations))
			{
				// Falls back to any random destination when every neighbour is excluded, and logs
				// an error if that also fails.
				if(!connectingDestination.TryGetRandomDestination(
					out nextDestination))
				{
					Debug.LogError("[" + nameof(MovementSequencerDestination) + "][" + nameof(GetNextDestination) + "]"
					+ "Couldn't get a next destination from destination " + connectingDestination + ".");
				}
			}

			return nextDestination;
		}
	}
}
