#if !SERVER
using System;
using UnityEngine;
using System.Collections.Generic;
#endif

/// <summary>
/// This behaviour is used to rotate an object with a Rigidbody component constantly.
/// </summary>
#if !SERVER
[System.Serializable]
public class COMMON_Rotator : FG.Common.SeededRandomisable, IButtonActivatable
{
    [SerializeField]                    // Randomisation related code must only have the minimal MonoBehaviour code required
    private Util.FloatRange _minMaxScaler = new Util.FloatRange(1, 1);
    [SerializeField]
    private bool _waitForRoundStart = true;
    [SerializeField]
    private bool _syncToServer = true;

    // Degrees per second to rotate around each angle
    [SerializeField]
    [Tooltip("Degrees per second to rotate around each angle")]
    private Vector3 _rotationSpeed;
    [SerializeField]
    private bool _randomiseRotationDirection;
    [SerializeField]
    private Transform[] _transformsToFlip;

    [SerializeField]
    private Levels.Obstacles.COMMON_RoundProgressValueScaler _speedScaler;

    [SerializeField]
    private float _startDelay = 0f;

    // ROTATION EVENTS

    [SerializeField]
    [Header("Rotation Events")]
    private Mesh _rotatorGizmoMesh;

    [Header("FOLLOWING FIELDS NOT USED. ASK AN ENGINEER TO ENABLE BACK THE CODE IF NEEDED.")]

    [SerializeField]
    [Tooltip("Raise an event the first time a test is performed. Otherwise, raise the event only if the " +
        "test return value changes (true → false / false → true)")]
    private bool _raiseEventOnFirstTest;
    [SerializeField]
    private RotationEventTrigger[] _rotationEventTriggers;

    private Rigidbody _rigidbody;

    private Quaternion _localRotation;
    private Dictionary<RotationEventTrigger, bool> _raisedRotationEvents = new Dictionary<RotationEventTrigger, bool>();

    public bool IsUGC = false;
    public bool IsUGCActive = false;
    public bool IsLevelEditor = false;

    public event Action Randomised;

    #region Properties

    public bool IsActivated => _rotationSpeed != Vector3.zero;

    public bool AlwaysPulseCableOnButtonPress => false;

    public Vector3 RotationSpeed => _rotationSpeed;

    #endregion

    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody>();
        FixLocalRotation();
    }

    void Start()
    {
        FG.Common.LODs.LodController lodController = GetComponent<FG.Common.LODs.LodController>();
        if (lodController != null)
        {
            lodController.OnSwitchLogicalLod += OnSwitchLogicalLod;
        }
        else
        {
            FixNestedRotatorInterpolation();
        }
    }

    private void OnSwitchLogicalLod(FG.Common.LODs.LodLevel lodLevel)
    {
        FixNestedRotatorInterpolation();
    }

    private void OnValidate()
    {
        var mf = GetComponent<MeshFilter>();
        if (mf != null && _rotatorGizmoMesh == null)
        {
            _rotatorGizmoMesh = mf.sharedMesh;
        }

        if (GetComponent<Rigidbody>() == null)
        {
            Debug.LogWarning("[Missing Required Component][Common_Rotator][Rigidbody] " + gameObject.name + " is missing Rigidbody. Add required component manually.", gameObject);
        }
    }

    private void FixNestedRotatorInterpolation()
    {
        if (transform.parent == null)
            return;

        /* Almost all Rigidbody called MoveToLocalRotation, etc. Therefore, if the parent has a Rigidbody, the parent also often moves.
            When actually moving, the rotation reflects the rotation of the parent, which breaks the interpolation.
            → Turn off interpolation if parents are also Rigidbody           */
        if (transform.parent.GetComponentInParent<Rigidbody>() != null)
        {
            _rigidbody.interpolation = RigidbodyInterpolation.None;
        }
    }

    public override string HandleRandomisation(FG.Common.FGRandom rand)
    {
        float speedModifier = rand.Range(_minMaxScaler.Min, _minMaxScaler.Max);
        _rotationSpeed *= speedModifier;

        string message = string.Format("Rotator has rotation speed: {0}", _rotationSpeed);

        if (_randomiseRotationDirection)
        {
            bool direction = rand.Range(0, 2) == 0;
            if (!direction)
            {
                _rotationSpeed = -_rotationSpeed;
                FlipVisualTransforms();
            }

            string directionMessage = direction ? "clockwise" : "anticlockwise";
            message += ", and direction is: " + directionMessage;
        }

        Randomised?.Invoke();

        return message;
    }

    public void SetRotationSpeed(Vector3 speed)
    {
        _rotationSpeed = speed;
        FixLocalRotation();
    }

    public void FixLocalRotation()
    {
        _localRotation = transform.localRotation;
        _rotationSpeed = _localRotation * _rotationSpeed;
    }

    // The modifier based on RotationSpeed
    public Vector3 ModifiedRotationSpeed 
    {
        get
        {
            float multiplier = _speedScaler != null ? _speedScaler.FixedUpdateScalar : 1;
            return multiplier * _rotationSpeed; 
        }
    }

    void FixedUpdate()
    {
        if (IsUGC)
        {
            if (!IsUGCActive)
            {
                return;
            } 
            else if (!IsLevelEditor && _waitForRoundStart && !GameState.IsGamePlaying)
            {
                return;
            }
        }
        else
        {
            if (GameState == null)
                return;

            if (_waitForRoundStart && !GameState.IsGamePlaying)
            {
                return;
            }
        }

        float timeStep = _syncToServer ? GameState.SimulationFixedDeltaTime : Time.fixedDeltaTime;
        Vector3 rotationSpeed = ModifiedRotationSpeed;
        if (_startDelay > 0f)
        {
            if (_startDelay >= timeStep)
            {
                _startDelay -= timeStep;
                return;
            }
            else
            {
                rotationSpeed *= Mathf.Abs(_startDelay - timeStep);
                _startDelay = 0f;
            }
        }
        else
        {
            rotationSpeed *= timeStep;
        }
       
        _localRotation = Quaternion.Euler(rotationSpeed) * _localRotation;
        _rigidbody.MoveToLocalRotation(_localRotation);
    }

    void TestRotationsReached()
    {
        foreach (RotationEventTrigger trigger in _rotationEventTriggers)
        {
            bool rotationReached = trigger.HasRotatorReachedRotation(this);
            bool wasRotationReached;
            if (!_raisedRotationEvents.TryGetValue(trigger, out wasRotationReached))
            {
                // The trigger hasn't been tested before. By default, we only want to raise the event the
                // first time the trigger is tested and rotation has been reached, unless configured otherwise via _raiseEventOnFirstTest.
                if (_raiseEventOnFirstTest)
                    trigger.RaiseRotationReachedEvent(rotationReached);
            }
            else if (wasRotationReached && !rotationReached)
            {
                trigger.RaiseRotationReachedEvent(false);
            }
            else if (!wasRotationReached && rotationReached)
            {
                trigger.RaiseRotationReachedEvent(true);
            }

            _raisedRotationEvents[trigger] = rotationReached;
        }
    }

    void FlipVisualTransforms()
    {
        foreach (Transform t in _transformsToFlip)
        {
            Vector3 newScale = t.localScale;
            // We're upside down
            if (_rotationSpeed.y != 0f)
            {
                newScale.x = -newScale.x;
            }
            // We're on our side
            else if (_rotationSpeed.x != 0f)
            {
                newScale.z = -newScale.z;
            }
            // We're on our other side
            else if (_rotationSpeed.z != 0f)
            {
                newScale.y = -newScale.y;
            }
            t.localScale = newScale;
        }
    }

    [System.Serializable]
    private class RotationEventTrigger
    {
        [System.Serializable]
        public class BoolEvent : UnityEngine.Events.UnityEvent<bool> { }

        private enum RotationDirection
        {
            Both = 0,
            Clockwise = 1,
            AntiClockwise = 2,
        }

        [SerializeField]
        private bool _useGlobalRotation;
        [SerializeField]
        private Vector3 _targetAngle;
        [Tooltip("Tolerance angle based on rotation speeed")]
        [SerializeField]
        private AnimationCurve _tolerance;
        [SerializeField]
        private RotationDirection _rotationDirection = RotationDirection.Both;
        [SerializeField]
        private bool _invert;

        [SerializeField]
        private BoolEvent _rotationReached;

        public Quaternion GetTargetRotation(COMMON_Rotator rotator)
        {
            return (_useGlobalRotation || rotator.transform.parent == null) ? Quaternion.Euler(_targetAngle) : rotator.transform.parent.rotation * Quaternion.Euler(_targetAngle);
        }

        public bool HasRotatorReachedRotation(COMMON_Rotator rotator)
        {
            if (_rotationDirection != RotationDirection.Both)
            {
                bool clockwise = rotator.RotationSpeed.x > -Mathf.Epsilon 
                    && rotator.RotationSpeed.y > -Mathf.Epsilon
                    && rotator.RotationSpeed.z > -Mathf.Epsilon;

                if (_rotationDirection == RotationDirection.Clockwise && !clockwise)
                {
                    return false;
                }
                else if (_rotationDirection == RotationDirection.AntiClockwise && clockwise)
                {
                    return false;
                }
            }

            float tolerance = _tolerance.Evaluate(rotator.RotationSpeed.magnitude);
            bool reached = Quaternion.Angle(rotator.transform.rotation, GetTargetRotation(rotator)) < tolerance;
            return _invert ? !reached : reached;
        }

        public void RaiseRotationReachedEvent(bool reached)
        {
            _rotationReached.Invoke(reached);
        }
    }
}
#endif
