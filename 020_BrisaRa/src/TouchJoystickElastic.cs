/*
 * Drives an on-screen touch joystick from a single held pointer, using three nested state objects.
 * A press in the joystick's touch region sets the origin to the press point and keeps that event's
 * PointerEventData. Each frame, Update measures how far the pointer moved and lets the current
 * state pick a target. MoveToTarget then steps the joystick toward the safe-area-clamped target,
 * and the raw value is written from the pointer's offset. All distances are set in joystick radii
 * and converted to pixels once in Awake. The states read those values, the origin and the target
 * through their outer instance.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Events;
using MIVAREX.Utility;
using Rewired;
using Rewired.Integration.UnityUI;
using Rewired.ComponentControls;
using FG.Common;
using BrisaRa;

/// <summary>
/// The elastic joystick enables touch controls to exhibit some new behaviours based on the MOBA-like model.
/// Pressing the touch moves the joystick origin to the press position and the joystick moves towards it.
/// From there, the joystick can be dragged within a certain radius. If the touch position drags outside
/// of this certain radius, then the joystick will elastically follow after it with behaviour determined by the
/// elasticity curve settings. Dragging the touch back in towards the joystick itself while it is elastically following
/// will show a different behaviour of elastically returning to the original joystick origin + drag radius.
/// </summary>

public class TouchJoystickElastic : MonoBehaviour
{
    [SerializeField] private TouchJoystick _joystick;
    [SerializeField] private TouchJoystickDirectionIndicator _directionIndicator;

    /// <summary>
    /// This distance and the two elasticity distances below are given in multiples of the joystick
    /// radius; Awake converts them to pixels.
    /// </summary>
    [Tooltip("How far can the joystick be dragged before it starts behaving elastically?")] [Min(0f)] [SerializeField] private float _draggableRadius;

    [Tooltip("What is the maximum distance that the joystick can be pulled while behaving elastically?")] [Min(0f)] [SerializeField] private float _joystickElasticityDistance;
    
    [Tooltip("How far beyond the draggable radius does the touch need to be for the joystick to be at its maximum radius?")] [Min(0f)] [SerializeField] private float _touchElasticityDistance;
    
    [Tooltip(
     "The x-axis represents the touch position between the start of the elasticity region and that distance plus " +
     "TouchElasticityDistance. The y-axis represents the corresponding joystick position between the start of the " +
     "elasticity region and that distance plus JoystickElasticityDistance. The curve should go from (0,0) to (1,1).")] [SerializeField] private AnimationCurve _elasticityCurve;

    /// <summary>
    /// MoveToTarget multiplies this by the joystick's pixel radius, so the movement cap is this
    /// many joystick radii per second.
    /// </summary>
    [SerializeField] private float _maxTweenSpeed;

    [Tooltip("The joystick moves towards its target when the touch position moves. Setting this value higher means smaller touch movements have a greater effect.")]
    [SerializeField] private float _pointerDeltaScale = 1f;

    /// <summary>
    /// Stick range times the root canvas's x scale. Every other pixel distance is a multiple of
    /// this value.
    /// </summary>
    private float _joystickRadiusInPixels;
    private float _joystickElasticityDistanceInPixels;
    private float _touchElasticityDistanceInPixels;
    private float _draggableRadiusInPixels;
    /// <summary>
    /// Pointer distances from the origin where the elastic mapping starts and where it ends.
    /// Example: a 100 px radius, draggable radius 0.5 and touch elasticity 2 give 50 + 100 = 150 px
    /// and 150 + 200 = 350 px.
    /// </summary>
    private float _minPointerDistFromJoystickOrigin;
    private float _maxPointerDistFromJoystickOrigin;


    private RectTransform _joystickTransform;
    private RectTransform _rootRect;
    
    private Vector3 _joystickOrigin;

    /// <summary>
    /// Pointer position from the previous frame. The states compare against it before Update
    /// overwrites it.
    /// </summary>
    private Vector2 _lastPointerPos;
    /// <summary>
    /// Pixels the pointer moved this frame. MoveToTarget uses it to set how quickly the joystick
    /// closes on its target.
    /// </summary>
    private float _pointerDelta;
    
    private bool _hasPointer;

    /// <summary>
    /// Kept from the press. Its position is read every frame as the current pointer position, and
    /// the reference is cleared on release.
    /// </summary>
    private PointerEventData _joystickPointerData;

    /// <summary>
    /// Joystick pointer id captured at press, so a release can match either this id or the
    /// joystick's current one.
    /// </summary>
    private int _joystickPointerIdOnTouch;

    /// <summary>
    /// The current state plus the three state instances it switches between. Awake builds them once
    /// and they are reused for every press.
    /// </summary>
    private ElasticJoystickState _state;
    private Dragging _draggingState;
    private ElasticOutward _elasticOutwardState;
    private ElasticInward _elasticInwardState;

    /// <summary>
    /// Unclamped target that the states use for their geometry.
    /// </summary>
    private Vector3 _targetPos;

    /// <summary>
    /// The same target clamped to the safe area; MoveToTarget moves toward this one.
    /// </summary>
    private Vector3 _boundedTargetPos;

    /// <summary>
    /// Exit runs before enter. Both elastic states run Update from OnEnter, so a single frame can
    /// pass through several states, e.g. Dragging to ElasticOutward to ElasticInward. Re-entering
    /// Dragging does nothing, because its enter and exit are empty.
    /// </summary>
    private void ChangeState(ElasticJoystickState newState)
    {
        _state.OnExit();
        _state = newState;
        _state.OnEnter();
    }

    private void Awake()
    {
        if (_directionIndicator == null)
        {
            _directionIndicator = GetComponent<TouchJoystickDirectionIndicator>();
        }
        // Replaces any serialized reference with the TouchJoystick on this same object.
        _joystick = GetComponent<TouchJoystick>();
        _joystickTransform = _joystick.transform as RectTransform;
        // The root's scale converts the stick range into pixels.
        _rootRect = transform.root as RectTransform;
        // The origin starts at the joystick's resting position until a press moves it.
        _joystickOrigin = _joystickTransform.position;

        _draggingState = new Dragging(this);
        _elasticOutwardState = new ElasticOutward(this);
        _elasticInwardState = new ElasticInward(this);

        // Starts in Dragging. No OnEnter runs for this first state.
        _state = _draggingState;

        // These values must be computed after _rootRect is set, because the radius depends on its
        // scale.
        _joystickRadiusInPixels = CalculateJoystickRadiusInPixels();
        this._joystickElasticityDistanceInPixels = _joystickElasticityDistance * _joystickRadiusInPixels;
        this._touchElasticityDistanceInPixels = _touchElasticityDistance * _joystickRadiusInPixels;
        this._draggableRadiusInPixels = _draggableRadius * _joystickRadiusInPixels;
        this._minPointerDistFromJoystickOrigin = _draggableRadiusInPixels + _joystickRadiusInPixels;
        this._maxPointerDistFromJoystickOrigin = _minPointerDistFromJoystickOrigin + _touchElasticityDistanceInPixels;
    }

    private void OnPointerDown(PointerEventData evtData)
    {
        // Only the first pointer is tracked. Later presses are ignored until that pointer is
        // released.
        if (!_hasPointer)
        {
            /* player joystick set origin to pointer position */
            _hasPointer = true;
            _joystickOrigin = evtData.position;
            _joystickPointerData = evtData;
            _lastPointerPos = evtData.position;
            // Only the target moves here. The joystick itself travels there through MoveToTarget.
            SetJoystickTargetPosition(evtData.position);
            _joystickPointerIdOnTouch = _joystick.pointerId;
        }
    }

    private void OnPointerUp(PointerEventData evtData)
    {
        if (evtData.pointerId == _joystick.pointerId || evtData.pointerId == _joystickPointerIdOnTouch) 
        {
            _hasPointer = false;
            _joystickPointerData = null;
            // Returns to Dragging so the next press starts in the inner region. The joystick's
            // position is left where it is.
            ChangeState(_draggingState);
        }
    }

    private void OnEnable()
    {
        // Each subscription made here is undone in OnDisable.
        _joystick.touchRegion.PointerDownEvent += OnPointerDown;
        _joystick.touchRegion.PointerUpEvent += OnPointerUp;
        Broadcaster.Instance.Register<TouchJoystickOriginModifiedEvt>(OnJoystickOriginModified);
    }

    private void OnDisable()
    {
        _joystick.touchRegion.PointerDownEvent -= OnPointerDown;
        _joystick.touchRegion.PointerUpEvent -= OnPointerUp;
        Broadcaster.Instance.Deregister<TouchJoystickOriginModifiedEvt>(OnJoystickOriginModified);
    }

    private void OnJoystickOriginModified(TouchJoystickOriginModifiedEvt evt)
    {
        // This can move the origin mid-drag, and the states then measure all later distances from
        // the new point.
        _joystickOrigin = evt.NewOrigin;
    }

    private void Update()
    {
        if (!_hasPointer)
        {
            return;
        }
        
        // Computed before the state runs and before _lastPointerPos is updated, so it is exactly
        // this frame's movement.
        _pointerDelta = (_joystickPointerData.position - _lastPointerPos).magnitude;
        _state.Update(_joystickPointerData);

        // Stored only after the state update, because the elastic states compute their own pointer
        // delta from the previous frame's position.
        _lastPointerPos = _joystickPointerData.position;
        
        // The joystick moves first and the raw value is computed afterward, so the output reflects
        // where the joystick ended up this frame.
        MoveToTarget();
        CorrectRawValue(_joystickPointerData);
    }

    /// <summary>
    /// Base for the three states. The protected properties forward to the outer instance's pixel
    /// values, so each state reads what Awake computed.
    /// </summary>
    private abstract class ElasticJoystickState
    {
        protected TouchJoystick _joystick;
        protected TouchJoystickElastic _touchJoystickElastic;
        protected float _joystickRadiusInPixels => _touchJoystickElastic._joystickRadiusInPixels;
        protected float _joystickElasticityDistanceInPixels => _touchJoystickElastic._joystickElasticityDistanceInPixels;
        protected float _touchElasticityDistanceInPixels => _touchJoystickElastic._touchElasticityDistanceInPixels;
        protected float _draggableRadiusInPixels => _touchJoystickElastic._draggableRadiusInPixels;
        protected float _minPointerDistFromJoystickOrigin => _touchJoystickElastic._minPointerDistFromJoystickOrigin;
        protected float _maxPointerDistFromJoystickOrigin => _touchJoystickElastic._maxPointerDistFromJoystickOrigin;

        public ElasticJoystickState(TouchJoystickElastic touchJoystickElastic)
        {
            _touchJoystickElastic = touchJoystickElastic;
            _joystick = touchJoystickElastic._joystick;
        }
        public virtual void Update(PointerEventData pointerData) {}
        public virtual void OnEnter() {}
        public virtual void OnExit() {}

        protected Vector3 CalculateJoystickTargetToPointer(PointerEventData pointerData)
        {
            return (Vector3)pointerData.position - _touchJoystickElastic._targetPos;
        }
        
        protected Vector3 CalculateOriginToPointer(PointerEventData pointerData)
        {
            Vector3 originToPointerVector = pointerData.position;
            return originToPointerVector - _touchJoystickElastic._joystickOrigin;
        }

        protected Vector3 CalculateOriginToJoystickTarget()
        {
            return _touchJoystickElastic._targetPos - _touchJoystickElastic._joystickOrigin;
        }

        /// <summary>
        /// Places the joystick exactly one radius behind the pointer along the joystick-to-pointer
        /// line and sets the target to the same point, so the joystick jumps instead of tweening.
        /// Example: joystick at (0,0), pointer at (300,0) and radius 100 give (200,0). If the
        /// pointer sits on the joystick, the normalized vector is zero and the joystick goes to the
        /// pointer.
        /// </summary>
        protected void DragJoystick(PointerEventData pointerData)
        {
            Vector3 joystickToPointer = _touchJoystickElastic.CalculateJoystickToPointer(pointerData);
            joystickToPointer = joystickToPointer.normalized * _joystickRadiusInPixels;
            Vector3 pointerPosMinusJoyPointer = (Vector3)pointerData.position - joystickToPointer;
            _touchJoystickElastic.SetJoystickPosition(pointerPosMinusJoyPointer);
            _touchJoystickElastic.SetJoystickTargetPosition(pointerPosMinusJoyPointer);
        }

        /// <summary>
        /// True when the pointer is within one radius of the joystick's current position. The
        /// target is then pinned to that position, so the joystick stops moving.
        /// </summary>
        protected bool CheckForPointerWithinJoystickBounds(PointerEventData pointerData)
        {
            if(_touchJoystickElastic.CalculateJoystickToPointer(pointerData).magnitude < _joystickRadiusInPixels)
            {
                _touchJoystickElastic.SetJoystickTargetPosition(_joystick.transform.position);
                return true;
            }
            return false;
        }

    }

    private class Dragging : ElasticJoystickState
    {
        public Dragging(TouchJoystickElastic touchJoystickElastic): base(touchJoystickElastic) {}

        public override void Update(PointerEventData pointerData)
        {
            // Past the draggable radius plus one joystick radius from the origin, the elastic
            // region begins. Inside it, the joystick follows only once the pointer leaves a radius
            // around the target.
            if (CalculateOriginToPointer(pointerData).magnitude > _draggableRadiusInPixels + _joystickRadiusInPixels)
            {
                _touchJoystickElastic.ChangeState(_touchJoystickElastic._elasticOutwardState);
            }
            else if (CalculateJoystickTargetToPointer(pointerData).magnitude > _joystickRadiusInPixels)
            {
                DragJoystick(pointerData);
            }
        }
    }

    private class ElasticOutward : ElasticJoystickState
    {
        public ElasticOutward(TouchJoystickElastic touchJoystickElastic) : base(touchJoystickElastic) { }

        /// <summary>
        /// Runs Update at once, so the target is set in the same frame the state is entered.
        /// </summary>
        public override void OnEnter()
        {
            Update(_touchJoystickElastic._joystickPointerData);
        }

        public override void Update(PointerEventData pointerData)
        {
            Vector3 originToPointer = CalculateOriginToPointer(pointerData);
            float originToPointerMag = originToPointer.magnitude;
            Vector2 pointerDelta = pointerData.position - _touchJoystickElastic._lastPointerPos;
            float projectionDotProduct = Vector3.Dot(pointerDelta, originToPointer); // projecting pointer delta relative to joystick origin

            // pointer delta points back towards the joystick origin, so the pointer is dragging inwards
            bool pointerIsMovingInwards = projectionDotProduct < 0;
            // A dot product of exactly zero, as when the pointer did not move, keeps this state.
            if (pointerIsMovingInwards) 
            {
                _touchJoystickElastic.ChangeState(_touchJoystickElastic._elasticInwardState);
            }
            else
            {
                // If pointer is inside deadzone, joystick target is within joystick radius of joystick origin
                if (CheckForPointerWithinJoystickBounds(pointerData))
                {
                    return;
                }

                // Maps the pointer distance to 0..1 over the elastic region, clamped at both ends,
                // then passes it through the curve. Example: radius 100, draggable 50 px, joystick
                // elasticity 100 px, touch elasticity 200 px and a linear curve. A pointer at 250
                // px gives 0.5, so 50 px + 50 px = 100 px, under the 150 px cap from the next
                // step. The target then sits 100 px from the origin.
                float percentageWithinElasticRadius = Mathf.InverseLerp(
                    _minPointerDistFromJoystickOrigin,
                    _maxPointerDistFromJoystickOrigin,
                    originToPointerMag);      
                float elasticPercentage = _touchJoystickElastic._elasticityCurve.Evaluate(percentageWithinElasticRadius);
                float newMag = _joystickElasticityDistanceInPixels * elasticPercentage;
                newMag += _draggableRadiusInPixels;

                // We can never exceed the pointer
                newMag = Mathf.Min(newMag, originToPointerMag - _joystickRadiusInPixels);
                // The target lies on the origin-to-pointer line at the computed distance.
                _touchJoystickElastic.SetJoystickTargetPosition(originToPointer.normalized * newMag + _touchJoystickElastic._joystickOrigin);
            }
        }
    }

    private class ElasticInward : ElasticJoystickState
    {
        public ElasticInward(TouchJoystickElastic touchJoystickElastic) : base(touchJoystickElastic) { }

        public override void OnEnter()
        {
            // Pins the target to where the joystick actually is. The following Update then
            // measures origin-to-target from the joystick, not from the farther elastic target.
            _touchJoystickElastic.SetJoystickTargetPosition(_joystick.transform.position);
            Update(_touchJoystickElastic._joystickPointerData);
        }

        public override void Update(PointerEventData pointerData)
        {
            Vector3 originToPointer = CalculateOriginToPointer(pointerData);
            Vector3 originToJoystickTarget = CalculateOriginToJoystickTarget();
            Vector2 pointerDelta = pointerData.position - _touchJoystickElastic._lastPointerPos;
            float projectionDotProduct = Vector3.Dot(pointerDelta, originToPointer);
            bool pointerIsMovingOutwards = projectionDotProduct > 0;

            // Checked first: once the pointer is back inside the draggable radius plus one
            // joystick radius, the state returns to Dragging before any other test.
            if (CalculateOriginToPointer(pointerData).magnitude < _draggableRadiusInPixels + _joystickRadiusInPixels)
            {
                _touchJoystickElastic.ChangeState(_touchJoystickElastic._draggingState);
            }
            else
            {
                // If pointer is inside deadzone, joystick target is within joystick radius of joystick origin
                if (CheckForPointerWithinJoystickBounds(pointerData))
                {
                    return;
                }
                else if (pointerIsMovingOutwards)
                {
                    // Only a positive dot product counts as outward. A pointer that did not move
                    // stays in this state.
                    _touchJoystickElastic.ChangeState(_touchJoystickElastic._elasticOutwardState);
                }
                // if joystick target is farther from the origin than the pointer, drag the joystick along with the pointer
                // otherwise, keep the target's distance from the origin and follow the pointer's direction
                else if (originToJoystickTarget.sqrMagnitude > originToPointer.sqrMagnitude)
                {
                    DragJoystick(pointerData);
                }
                else
                {
                    // Keeps the current target distance but turns it toward the pointer, so the
                    // joystick swings around the origin.
                    _touchJoystickElastic.SetJoystickTargetPosition(
                        _touchJoystickElastic._joystickOrigin +
                        (originToPointer.normalized * originToJoystickTarget.magnitude));
                }
            }
            
        }
    }
    /// <summary>
    /// The position is clamped to the safe area, with the radius as margin, before it is applied.
    /// </summary>
    private void SetJoystickPosition(Vector3 position)
    {
        TouchJoystickBounds.ClampJoystickPositionToSafeArea(ref position, _joystickRadiusInPixels);
        _joystick.transform.position = position;
    }
    
    /// <summary>
    /// Both targets are kept: the unclamped one for state geometry and the clamped one for
    /// movement.
    /// </summary>
    private void SetJoystickTargetPosition(Vector3 position)
    {
        _targetPos = position;
        TouchJoystickBounds.ClampJoystickPositionToSafeArea(ref position, _joystickRadiusInPixels);
        _boundedTargetPos = position;
    }

    /// <summary>
    /// Moves the joystick one step toward the clamped target. With distance d and k = pointer delta
    /// times _pointerDeltaScale, the uncapped step works out to d - 1/(k + 1/d) = k·d²/(k·d + 1).
    /// That step is zero when the pointer did not move this frame and approaches d as the pointer
    /// moves faster; it is then capped at _maxTweenSpeed radii per second.
    /// </summary>
    private void MoveToTarget()
    {
        // joystickSize equals the radius in pixels, recomputed from the current root scale.
        float joystickSize = _joystick.stickRange * _rootRect.localScale.x;
        float normalizedSpeed = _maxTweenSpeed * joystickSize;

        var inverseDistVelocityCoeff = _pointerDelta * _pointerDeltaScale;
        
        Vector3 toTargetVec = _boundedTargetPos - _joystick.transform.position;
        float toTargetMag = toTargetVec.magnitude;
        // Zero distance is special-cased to avoid dividing by zero, and the step is then zero.
        var velocityForJoystickMaxSpeed =  toTargetMag == 0f ? 0f : 1f / (inverseDistVelocityCoeff + 1f / toTargetMag);
        float minCardinalVelocity = normalizedSpeed * Time.deltaTime;

        // Example: d = 100 px and k = 0.001 give 100·0.1/1.1 ≈ 9.1 px. A cap of 10 radii per
        // second with a 100 px radius and a 0.016 s frame is 16 px, so 9.1 px is used. With k =
        // 0.01 the step would be 50 px, which is cut to 16 px.
        float scalarToSet = Mathf.Min(toTargetMag - velocityForJoystickMaxSpeed, minCardinalVelocity);
        
        SetJoystickPosition(_joystick.transform.position + scalarToSet * toTargetVec.normalized);
    }

    private Vector3 CalculateJoystickToPointer(PointerEventData pointerData)
    {
        return (Vector3)pointerData.position - _joystick.transform.position;
    }

    /// <summary>
    /// The raw value is the pointer's offset from the joystick in radii, clamped to length 1.
    /// Example: with radius 100, a pointer 50 px to the right gives (0.5, 0), and 300 px to the
    /// right gives (1, 0).
    /// </summary>
    protected void CorrectRawValue(PointerEventData pointerData)
    {
        Vector3 joystickToPointer = CalculateJoystickToPointer(pointerData);
        Vector2 rawMag = Vector2.ClampMagnitude(joystickToPointer / _joystickRadiusInPixels, 1);
        _joystick.SetRawValue(rawMag);

        // The indicator is optional. When it is present, it refreshes after each new raw value.
        if (_directionIndicator != null)
        {
            _directionIndicator.UpdateRotationAndVisibility();
        }
    }

    /// <summary>
    /// Only the x component of the root's scale is used.
    /// </summary>
    protected float CalculateJoystickRadiusInPixels()
    {
        return _joystick.stickRange * _rootRect.localScale.x;
    }
}
