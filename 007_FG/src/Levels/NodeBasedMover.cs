/*
 * Drives a Rigidbody along the Bezier segments of the attached spline, with one node per anchor
 * point. Awake turns the spline into a chain of Node objects and links them both ways; each node
 * holds the tween that leaves it, a wait time and optional rotations. After StartPath, FixedUpdate
 * advances a small state machine. A Tweening state moves along the current segment; when it ends,
 * the target node's director writes the next destination, tween and direction back into the mover,
 * which then tweens on, waits still, or waits while rotating. Every state reads the shared
 * simulation fixed time, and each new state begins at the previous one's start plus duration, so
 * any overrun carries over.
 */
using System.Collections.Generic;
using FG.Common;
using FG.Common.CMS;
using SplineEditor;
using UnityEngine;
using Random = UnityEngine.Random;

#region WORLD_DESIGNER

namespace Levels
{
    [System.Serializable]
    [RequireComponent(typeof(BezierSpline))]
    public class NodeBasedMover : FGBehaviour
    {
        [HideInInspector]
        public List<Node> Nodes = new List<Node>();
        [HideInInspector]
        public float Velocity = 1;
        [HideInInspector]
        public bool ConstantVelocity = false;  

        [SerializeField] private Rigidbody _rigidbody = null;
        [SerializeField] private bool _loop;
        [SerializeField] private bool _reverse;
        [SerializeField] private bool _playOnAwake;

        /// <summary>
        /// Shared clock for all states; elapsed time is measured against it, not accumulated per
        /// step.
        /// </summary>
        private float _time => GameState.SimulationFixedTime;
        private Tween_Machine.TweenChoreography _currentTween;
        private Node _currentDestinationNode;
        private NodeBasedMoverState _state;
        /// <summary>
        /// The enum values are +1 and -1 and are used as numbers when normalising time, so backward
        /// travel replays a segment's tween from its end.
        /// </summary>
        private TweenDirection _direction = TweenDirection.Forward;

        #region Nodes

        /// <summary>
        /// One anchor of the path. Forward travel uses TweenOut toward NextNode; backward travel
        /// uses TweenIn, which is the previous node's TweenOut, toward PreviousNode.
        /// </summary>
        [System.Serializable]
        public class Node
        {
            [SerializeField] private Node _nextNode;
            [SerializeField] private Node _previousNode;
            [SerializeField] private Tween_Machine.TweenChoreography _tweenIn;
            [SerializeField] private NodeDirector _director;

            public Node NextNode { get => _nextNode; set { _nextNode = value; } }
            public Node PreviousNode { get => _previousNode;
                // Assigning a previous node copies its TweenOut as this node's TweenIn and sets
                // its NextNode to this node, so the value must be non-null and its TweenOut should
                // already be built.
                set
                {
                    _previousNode = value;
                    _tweenIn = _previousNode.TweenOut;
                    _previousNode.NextNode = this;
                }
            }

            public Tween_Machine.AngleAxis RotationAtNode = new Tween_Machine.AngleAxis();
            public Tween_Machine.AngleAxis TweenOutRotation = new Tween_Machine.AngleAxis();

            /// <summary>
            /// A zero angle counts as no rotation, which decides whether a wait at this node
            /// rotates.
            /// </summary>
            public bool HasNodeRotation => RotationAtNode != null && RotationAtNode.Angle != 0;
            public bool HasTweenOutRotation => TweenOutRotation != null && TweenOutRotation.Angle != 0;

            public Tween_Machine.TweenChoreography TweenOut;
            public Tween_Machine.TweenChoreography TweenIn => _tweenIn;

            public Vector3 Position;
            public Quaternion ArrivalRotation;

            public float Wait;
            public float VelocityOut;


            public Node()
            {
                // Every node starts with the plain director that keeps the current direction;
                // InitNodeDirectors swaps in others at the path ends.
                _director = new NodeDirector(this);
            }

            public void ChangeDirector<T> () where T : NodeDirector
            {
                // T is built through its constructor taking a Node; a director type without one
                // fails at runtime here.
                _director = (NodeDirector) System.Activator.CreateInstance(typeof(T), this);
            }

            public void ChangeDirector(NodeDirector director)
            {
                _director = director;
            }

            public void DirectVisitor(NodeBasedMover visitor)
            {
                // The director writes the visitor's destination and tween, and for some directors
                // its direction.
                _director.Direct(visitor);
            }
        }

        #endregion Nodes

        #region State

        /// <summary>
        /// The base state moves nothing, so on its own it serves as a plain wait that holds the
        /// body where it is; subclasses override position or rotation.
        /// </summary>
        private class NodeBasedMoverState
        {
            protected NodeBasedMover _mover;

            protected float _timeElapsed;
            protected float _duration;
            protected float _startTime;

            public NodeBasedMoverState(float startTime, float duration, NodeBasedMover mover)
            {
                _startTime = startTime;
                // Always make the duration > 0 or it'll break the _timeElapsed logic in Update()
                _duration = Mathf.Max(duration, float.Epsilon);
                _mover = mover;
            }

            public void Update()
            {
                _timeElapsed = _mover._time - _startTime;

                // Pose is applied before the switch check, so the last step of a state lands on
                // its end pose because t clamps to 1.
                SetPositionAndRotation();

                if (_timeElapsed > _duration)
                {
                    GoToNextState();
                }
            }

            public void SetPositionAndRotation()
            {
                SetPosition(GetDirectionSensitiveNormalisedTime());

                // Rotation always runs forward in time, whatever the travel direction.
                SetRotation(Mathf.Clamp01(_timeElapsed / _duration));
            }

            private float GetDirectionSensitiveNormalisedTime()
            {
                // Forward (1) at a quarter of the duration gives 0.25; backward (-1) gives -0.25 +
                // 1 = 0.75, so the same tween runs from end to start. Clamping holds the end pose
                // once elapsed passes duration.
                int directionIndex = (int)_mover._direction;

                // Normalise _timeElapsed and _duration to remove floating point errors
                float directionSensitiveNormalisedTimeElapsedInASingleTween
                    = directionIndex * (_timeElapsed / _duration)
                    + (0.5f - 0.5f * directionIndex);

                float clamped = Mathf.Clamp01(directionSensitiveNormalisedTimeElapsedInASingleTween);

                return clamped;
            }

            protected virtual void SetPosition(float t)
            {
            }

            protected virtual void SetRotation(float t)
            {
            }

            public virtual void GoToNextState()
            {
                // With no destination the current state is kept, so Update keeps holding the final
                // pose and retries on each step.
                if (_mover._currentDestinationNode == null) return;
                // Starting at _startTime + _duration rather than now keeps the time by which the
                // previous state overran; the tween to follow was already chosen by a director.
                _mover._state = new Tweening(_startTime + _duration, _mover._currentTween.Duration, _mover);
                _mover._state.SetPositionAndRotation();
            }
        }

        /// <summary>
        /// Moves along one segment. The target node and tween are captured at construction, so
        /// directors writing new values into the mover do not change a tween that is already
        /// running.
        /// </summary>
        private class Tweening : NodeBasedMoverState
        {
            private Node _targetNode;
            private Tween_Machine.TweenChoreography _tween;

            public Tweening(float startTime, float duration, NodeBasedMover mover) : base(startTime, duration, mover)
            {
                _targetNode = mover._currentDestinationNode;
                _tween = mover._currentTween;
            }

            protected override void SetPosition(float t)
            {
                _mover._rigidbody.MovePosition(_tween.GetPosition(t));
            }

            protected override void SetRotation(float t)
            {
                // Only tweens that carry a rotation choreography turn the body.
                if (_tween.GetRotation(t, out var newRotation))
                    _mover._rigidbody.MoveRotation(newRotation);
            }

            public override void GoToNextState()
            {
                // The director of the node just reached picks the next destination and tween
                // before the wait or the next tween is set up.
                _targetNode.DirectVisitor(_mover);

                // No wait: chains straight into the next tween through the base state.
                if (_targetNode.Wait == 0)
                {
                    base.GoToNextState();
                }
                else if (!_targetNode.HasNodeRotation && _mover._currentDestinationNode != null)
                {
                    // A wait without rotation uses the base state, which holds the body still for
                    // Wait seconds.
                    _mover._state = new NodeBasedMoverState(_startTime + _duration, _targetNode.Wait, _mover);
                    _mover._state.SetPositionAndRotation();
                }
                else
                {
                    // Rotates by the node's RotationAtNode, starting from the body's current
                    // rotation. A node with a wait but no next destination also takes this branch.
                    var rotationChoreography = new Tween_Machine.RotationChoreography(_targetNode.RotationAtNode, _mover._rigidbody.rotation);
                    _mover._state = new RotatingWait(_startTime + _duration, _targetNode.Wait, _mover, rotationChoreography);
                    _mover._state.SetPositionAndRotation();
                }
            }
        }

        /// <summary>
        /// Waits at a node while turning; position is left untouched.
        /// </summary>
        private class RotatingWait : NodeBasedMoverState
        {
            private Tween_Machine.RotationChoreography _rotationChoreography;

            public RotatingWait(float startTime, float duration, NodeBasedMover mover, Tween_Machine.RotationChoreography rotationChoreography) : base(startTime, duration, mover)
            {
                _rotationChoreography = rotationChoreography;
            }

            protected override void SetRotation(float t)
            {
                _mover._rigidbody.MoveRotation(_rotationChoreography.GetRotation(t));
            }
        }

        #endregion State

        #region NodeDirector

        public enum TweenDirection
        {
            Forward = 1,
            Backward = -1
        }

        #region BaseDirector

        public class NodeDirector
        {
            protected Node _node;

            public NodeDirector(Node node)
            {
                _node = node;
            }

            /// <summary>
            /// The tween is chosen first, so the tween-out rotation is attached to the tween just
            /// selected.
            /// </summary>
            public void Direct(NodeBasedMover mover)
            {
                SetTween(mover);
                SetTweenRotation(mover);
            }

            protected virtual void SetTween(NodeBasedMover mover)
            {
                switch (mover._direction)
                {
                    case TweenDirection.Backward:
                        // Going backward at the first node gives a null destination, which ends
                        // movement.
                        mover._currentDestinationNode = _node.PreviousNode;
                        mover._currentTween = _node.TweenIn;
                        break;
                    case TweenDirection.Forward:
                        mover._currentDestinationNode = _node.NextNode;
                        mover._currentTween = _node.TweenOut;
                        break;
                }
            }

            private void SetTweenRotation(NodeBasedMover mover)
            {
                if (!_node.HasTweenOutRotation) return;

                // The rotation starts from the orientation after the node's own turn,
                // RotationAtNode applied to ArrivalRotation. It is skipped when no tween was
                // selected.
                mover._currentTween?.SetRotationChoreography(new Tween_Machine.RotationChoreography(_node.TweenOutRotation, _node.RotationAtNode.GetQuaternion() * _node.ArrivalRotation));
            }
        }

        #endregion

        /// <summary>
        /// Placed on the last node when reversing: flips direction and leaves along the segment it
        /// arrived on.
        /// </summary>
        public class ReverseDirector : NodeDirector
        {
            public ReverseDirector(Node node) : base(node)
            { }
            protected override void SetTween(NodeBasedMover mover)
            {
                switch (mover._direction)
                {
                    case TweenDirection.Backward:
                        mover._direction = TweenDirection.Forward;
                        mover._currentDestinationNode = _node.NextNode;
                        mover._currentTween = _node.TweenOut;
                        break;
                    case TweenDirection.Forward:
                        mover._direction = TweenDirection.Backward;
                        mover._currentDestinationNode = _node.PreviousNode;
                        mover._currentTween = _node.TweenIn;
                        break;
                }
            }
        }

        /// <summary>
        /// Sends the mover forward along the first node's outgoing segment, whichever node it sits
        /// on.
        /// </summary>
        public class RestartDirector : NodeDirector
        {
            public RestartDirector(Node node) : base(node)
            { }
            protected override void SetTween(NodeBasedMover mover)
            {
                mover._direction = TweenDirection.Forward;
                mover._currentDestinationNode = mover.Nodes[0].NextNode;
                mover._currentTween = mover.Nodes[0].TweenOut;
            }
        }
        #endregion NodeDirector

        private void InitNodes()
        {
            var spline = GetComponent<BezierSpline>();

            // Spline points are local to this transform, so they are converted to world space
            // once.
            var worldSpacePoints = new Vector3[spline.Points.Count];
            for (int i = 0; i < worldSpacePoints.Length; i++)
            {
                worldSpacePoints[i] = transform.TransformPoint(spline.Points[i].Position);
            }

            for (int i = 0; i < Nodes.Count; i++)
            {
                // Anchors are every third point, with two control points between them, so node i
                // is point 3i.
                Nodes[i].Position = worldSpacePoints[i * 3];
                // Axes are converted to world space in place on the node's AngleAxis objects.
                Nodes[i].RotationAtNode.Axis = transform.TransformDirection(Nodes[i].RotationAtNode.Axis);
                Nodes[i].TweenOutRotation.Axis = transform.TransformDirection(Nodes[i].TweenOutRotation.Axis);
                if (i == 0)
                {
                    // The first node arrives at the body's starting rotation.
                    Nodes[i].ArrivalRotation = _rigidbody.transform.rotation;
                }
                else
                {
                    var PreviousNodeIndex = i - 1;
                    Quaternion previousRotationAtNode = Nodes[PreviousNodeIndex].RotationAtNode.GetQuaternion();
                    Quaternion previousTweenOutRotation = Nodes[PreviousNodeIndex].TweenOutRotation.GetQuaternion();

                    // Each arrival orientation is the previous node's arrival, then its turn at
                    // the node, then its tween-out turn. Example: the first node arrives at
                    // identity and turns 90° about up with no tween-out turn, so the second node
                    // arrives already turned 90°.
                    Nodes[i].ArrivalRotation = previousTweenOutRotation * previousRotationAtNode * Nodes[PreviousNodeIndex].ArrivalRotation;
                }
            }

            // Builds one segment from each four points, with neighbouring segments sharing
            // endpoints. Seven points give segments starting at points 0 and 3, for nodes 0 and 1;
            // the node at the final anchor gets no TweenOut here.
            for (int i = 0, nodeCounter = 0; i + 3 < spline.Points.Count; i += 3, nodeCounter++)
            {
                var bezier = new Tween_Machine.BezierCurve
                    (
                        worldSpacePoints[i + 0],
                        worldSpacePoints[i + 1],
                        worldSpacePoints[i + 2],
                        worldSpacePoints[i + 3]
                    );

                // ConstantVelocity gives every segment the shared Velocity; otherwise each node
                // uses its own VelocityOut.
                float v = ConstantVelocity ? Velocity : Nodes[nodeCounter].VelocityOut;

                Nodes[nodeCounter].TweenOut =
                    new Tween_Machine.BezierChoreography(bezier, v);
            }

            // Must run after TweenOut is built, because the PreviousNode setter copies it as
            // TweenIn.
            for (int i = 1; i < Nodes.Count; i++)
            {
                Nodes[i].PreviousNode = Nodes[i - 1];
            }

            if (spline.IsLoop)
            {
                // On a closed spline the last node mirrors the first node's wait and rotations.
                Nodes[Nodes.Count - 1].Wait = Nodes[0].Wait;
                Nodes[Nodes.Count - 1].RotationAtNode = Nodes[0].RotationAtNode;
                Nodes[Nodes.Count - 1].TweenOutRotation = Nodes[0].TweenOutRotation;
            }

            InitNodeDirectors();
        }

        private void InitNodeDirectors()
        {
            // Reverse alone turns back at the last node and stops at the first. Reverse with loop
            // goes back and forth without end. Loop alone restarts from the first segment after
            // the last node.
            if (_reverse)
            {
                Nodes[Nodes.Count - 1].ChangeDirector<ReverseDirector>();
                if (_loop)
                {
                    Nodes[0].ChangeDirector<RestartDirector>();
                }
            }
            else if (_loop)
            {
                Nodes[Nodes.Count - 1].ChangeDirector<RestartDirector>();
            }
        }

        #region Loop

        private void Awake()
        {
            if(_rigidbody == null) _rigidbody = GetComponentInChildren<Rigidbody>();
            // Kept disabled so FixedUpdate cannot run before StartPath creates a state.
            enabled = false;

            InitNodes();

            _rigidbody.MovePosition(Nodes[0].Position);

            if(_playOnAwake) StartPath();
        }

        public void StartPath()
        {
            // A zero-length Tweening state aimed at the first node makes that node's director pick
            // the first segment, so the first node's wait and rotation apply before any movement.
            _currentDestinationNode = Nodes[0];
            _state = new Tweening(_time, 0, this);
            _state.GoToNextState();
            // Enabling comes last, so FixedUpdate only ever runs with a state in place.
            enabled = true;
        }

        private void FixedUpdate()
        {
            _state.Update();
        }

        #endregion Loop
    }
}

#endregion
