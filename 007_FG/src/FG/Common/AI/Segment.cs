using System;
using UnityEngine;

namespace FG.Common.AI
{
	[Serializable]
	public class Segment
	{
		/// <summary>
		/// Segments with squared length below this, about 0.001 units long, are treated as a single
		/// point.
		/// </summary>
		private const float PointVsSegmentSqrThreshold = 0.000001f;

		[SerializeField]
		protected Vector3 _firstEnd;

		[SerializeField]
		protected Vector3 _secondEnd;

		/// <summary>
		/// Both ends are fixed at construction and can't be changed from outside.
		/// </summary>
		public Vector3 FirstEnd
		{
			get { return _firstEnd; }
		}

		public Vector3 SecondEnd
		{
			get { return _secondEnd; }
		}

		public float SqrLength
		{
			get { return (_secondEnd - _firstEnd).sqrMagnitude; }
		}

		public float Length
		{
			get { return (_secondEnd - _firstEnd).magnitude; }
		}

		public Segment(Vector3 firstEnd, Vector3 secondEnd)
		{
			_firstEnd = firstEnd;
			_secondEnd = secondEnd;
		}

		/// <summary>
		/// Computes the distance between this Segment and a specified point.
		/// </summary>
		/// <param name="point">A point where you would like to compute this segment's distance from.</param>
		/// <returns>Float representing the distance between the specified point and the closest point along this segment.</returns>
		public float ComputeDistanceFrom(Vector3 point)
		{
			return Mathf.Sqrt(ComputeSqrDistanceFrom(point));
		}

		/// <summary>
		/// Computes the squared distance between this Segment and a specified point.
		/// </summary>
		/// <param name="point">A point where you would like to compute this segment's distance from.</param>
		/// <returns>Float representing the squared distance between the specified point and the closest point along this segment.</returns>
		public float ComputeSqrDistanceFrom(Vector3 point)
		{
			Vector3 p = ComputeClosestPointAlongLength(point);
			return (point - p).sqrMagnitude;
		}

		/// <summary>
		/// Computes the closest point on this segment to another point in space.
		/// 
		/// Taken from: http://www.unifycommunity.com/wiki/index.php?title=Line_Intersection
		/// </summary>
		/// <param name="point">Point where you would like to project the closest point on this segment.</param>
		/// <returns>Vector3 on this segment that is the closest point to the specified point.</returns>
		public Vector3 ComputeClosestPointAlongLength(Vector3 point)
		{
			Vector3 projected;
			float negativeDotValue;
			// The on-segment result is dropped; points past an end clamp to that end.
			IsProjectedVectorOnSegment(point, out projected, out negativeDotValue);
			return projected;
		}

		public Vector3 ComputeWeightedPointAlongLength(float lerpValue)
		{
			return Vector3.Lerp(_firstEnd, _secondEnd, lerpValue);
		}

		public Vector3 ComputeRandomPointAlongLength()
		{
			// Random.value covers 0 to 1 inclusive, so either end can be picked.
			return ComputeWeightedPointAlongLength(UnityEngine.Random.value);
		}

		/// <summary>
		/// Determines if a vector A_P projected onto a segment A_B lies on that segment.
		/// 
		/// Taken from: http://www.unifycommunity.com/wiki/index.php?title=Line_Intersection
		/// </summary>
		/// <param name="point">Vector3 value point P as described in the wiki link above.</param>
		/// <param name="projectedVector">Vector3 value of the A_P projection onto A_B.</param>
		/// <param name="negativeDotValue">A float representing the dot product degree of the projected point's distance along the line, for use when the value is negative.</param>
		/// <returns>True if the projected vector lies on the segment, False otherwise.</returns>
		public bool IsProjectedVectorOnSegment(Vector3 point, out Vector3 projectedVector, out float negativeDotValue)
		{
			var l2 = (_secondEnd - _firstEnd).sqrMagnitude;
			// Avoids dividing by a near-zero length below.
			if (l2 < PointVsSegmentSqrThreshold)
			{
				/** The segment is just one point */
				projectedVector = _firstEnd;
				negativeDotValue = 0;
				// Exact comparison within Unity's Vector3 equality tolerance.
				return (point == _firstEnd);
			}

			/** Consider the line extending the segment, parameterized as v + t (w - v).
                *   We find projection of point p onto the line. 
                *   It falls where t = [(p-v) . (w-v)] / |w-v|^2
                *   In the segment, it lies in between t=0 and t=1 */
			var t = Vector3.Dot(point - _firstEnd, _secondEnd - _firstEnd) / l2;
			if (t < 0f)
			{
				// How far before the first end, in segment lengths; e.g. t = -0.5 is half a length
				// short.
				negativeDotValue = t;
				projectedVector = _firstEnd;
				return false; // Beyond the 'v' end of the segment
			}

			if (t > 1f)
			{
				// Negative past the second end too; e.g. t = 1.5 gives -0.5.
				negativeDotValue = 1f - t;
				projectedVector = _secondEnd;
				return false; // Beyond the 'w' end of the segment
			}

			negativeDotValue = 0;
			projectedVector = _firstEnd + t * (_secondEnd - _firstEnd);
			return true;
		}
	}
}
