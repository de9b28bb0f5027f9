/*
 * A navigation waypoint is a segment across the path, centred on a position and turned by a
 * rotation, with a rule for which point on it a bot aims at.
 */
using System;
using UnityEngine;

namespace FG.Common.AI
{

    [Serializable]
    public class BotNavigationWaypoint : Segment, ISerializationCallbackReceiver
    {
        public Vector3 Position => _position;
        public Quaternion Rotation => _rotation;
        public PointSelectionStrategy SelectionStrategy => _pointSelectionStrategy;

        private Vector3 _position;
        private Quaternion _rotation;
        private PointSelectionStrategy _pointSelectionStrategy;

        public BotNavigationWaypoint(Vector3 position, float width) : this(position, width, Quaternion.identity)
        {
        }

        public BotNavigationWaypoint(Vector3 position, float width, Quaternion rotation) : this(position, width, rotation, PointSelectionStrategy.ClosestAlongSegment)
        {
        }

        /// <summary>
        /// The ends lie half the width to either side along the rotated x axis: position (0,0,0),
        /// width 4 and no rotation give ends at (-2,0,0) and (2,0,0).
        /// </summary>
        public BotNavigationWaypoint(Vector3 position, float width, Quaternion rotation, PointSelectionStrategy pointSelectionStrategy) : base(position + rotation * Vector3.left * width * 0.5f, position + rotation * Vector3.right * width * 0.5f)
        {
            _position = position;
            _rotation = rotation;
            _pointSelectionStrategy = pointSelectionStrategy;
        }

        public Vector3 ComputePointAccordingToStrategy(Vector3 point)
        {
            switch (_pointSelectionStrategy)
            {
                case PointSelectionStrategy.RandomAlongSegment:
                    return ComputeRandomPointAlongLength();
                case PointSelectionStrategy.MidPointAlongSegment:
                    return ComputeWeightedPointAlongLength(0.5f);
            }
            // The closest point is used for ClosestAlongSegment and as the fallback for any other
            // value.
            return ComputeClosestPointAlongLength(point);
        }

        public void OnBeforeSerialize()
        {
        }

        /// <summary>
        /// After loading, position and rotation are rebuilt from the segment ends: the position is
        /// the midpoint, and the rotation faces Cross(end2 - end1, up). For ends (-2,0,0) and
        /// (2,0,0) that cross product is (0,0,4), which gives the identity rotation the constructor
        /// would have used; a zero-length segment also gets identity.
        /// </summary>
        public void OnAfterDeserialize()
        {
            _position = (_firstEnd + _secondEnd) * 0.5f;
            _rotation = Mathf.Approximately(SqrLength, 0f) ? Quaternion.identity : Quaternion.LookRotation(Vector3.Cross(_secondEnd - _firstEnd, Vector3.up));
        }


        public BotNavigationWaypoint Clone()
        {
            // Length is passed as the width, which reproduces the same ends around the same
            // centre.
            return new BotNavigationWaypoint(_position, Length, _rotation, _pointSelectionStrategy);
        }

        public enum PointSelectionStrategy
        {
            ClosestAlongSegment,
            RandomAlongSegment,
            MidPointAlongSegment
        }
    }
}
