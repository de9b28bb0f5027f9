/*
 * Moves a rigidbody platform from its start position to an offset endpoint and, when repeating,
 * back again. It does this with a timed state machine that advances only in FixedUpdate while the
 * game is playing. Awake turns the endpoint distance and the two speeds into move durations, Start
 * fixes the local start and end positions, and HandleRandomisation can shorten or stretch the
 * durations. Each fixed step adds simulation time to one elapsed counter and dispatches on the
 * current state. The order is InitialDelay, ExtendToEnd, EndDelay, ReturnToStartPosition,
 * StartDelay, then ExtendToEnd again, or Ended when not repeating.
 */
using System;
using FG.Common;
using FG.Common.Utils;
using UnityEngine;
using UnityEngine.Serialization;

namespace Levels.Obstacles
{
    [Serializable]
    [RequireComponent(typeof(Rigidbody))]
    public class COMMON_MovingPlatform : SeededRandomisable
    {
        /// <summary>
        /// Speeds are in units per second. Awake divides the endpoint distance by each one, so 6
        /// units at 1.5 gives a 4 second extend.
        /// </summary>
        [SerializeField] [FormerlySerializedAs("speed")] private float _extendSpeed = 1.5f;
        [SerializeField] [FormerlySerializedAs("speed")] private float _returnSpeed = 1.5f;
        /// <summary>
        /// Range for the seeded speed multiplier picked in HandleRandomisation; the default of 1 to
        /// 1 leaves both speeds unchanged.
        /// </summary>
        [SerializeField] private Util.FloatRange _minMaxScaler = new Util.FloatRange(1f,1f);
        [SerializeField] private bool _shouldRepeat = true;
        /// <summary>
        /// Offset from the start position to the end. It is read through
        /// TransformedRelativeEndpoint, which treats it as local to this transform when
        /// _isRelativeEndPointLocal is set.
        /// </summary>
        [SerializeField] [FormerlySerializedAs("endPoint")] public Vector3 relativeEndpoint;
        [SerializeField] private bool _isRelativeEndPointLocal;
        [SerializeField] private float _initialDelay;
        [SerializeField] public float startDelay = 0f;
        [SerializeField] public float endDelay;

        [SerializeField] private bool _makeDynamicForExtension;
        [SerializeField] private bool _destroyOnEnd = false;

        [SerializeField] private PlayVFXOnFallGuyImpact _extensionImpactVfx;
        [SerializeField] private PlaySFXOnFallGuyImpact _extensionImpactSfx;

        [SerializeField] private UnityEngine.Events.UnityEvent _initialDelayElapsed;

        /// <summary>
        /// True while extending or returning, and cleared by MoveToPosition when a move completes.
        /// </summary>
        [HideInInspector] public bool platformIsMoving;

        private PlatformState _platformState;
        private PlatformState _previousPlatformState;
        private Rigidbody _rigidBody;
        private Vector3 _localStartPosition;
        private Vector3 _localEndPosition;
        private Quaternion _localRotation;
        private float _extendDuration;
        private float _returnDuration;
        /// <summary>
        /// Time spent in the current state, in simulation seconds. Transitions subtract the
        /// finished state's length instead of zeroing it, so overshoot carries into the next state.
        /// </summary>
        private float _elapsedStateDuration;

        private GameObject _colliderGO;
        private int _cachedColliderLayer;

        public event Action<PlatformState, PlatformState> StateChanged;

        public Vector3 TransformedRelativeEndpoint
        {
            // In local mode the offset is rotated and scaled by this transform and returned as a
            // world-space vector; the setter applies the inverse so a world offset round-trips.
            get => _isRelativeEndPointLocal ? transform.TransformPoint(relativeEndpoint) - transform.position : relativeEndpoint;
            set => relativeEndpoint = _isRelativeEndPointLocal ? transform.InverseTransformPoint(value + transform.position) : value;
        }

        /// <summary>
        /// Both deltas depend on positions set in Start, so they are only meaningful after Start
        /// has run.
        /// </summary>
        public Vector3 DeltaPositionFromStartPosition => CachedTransform.localPosition - _localStartPosition;
        public Vector3 DeltaPositionFromStartToEnd => _localEndPosition - _localStartPosition; 

        private void Awake()
        {
            _rigidBody = CachedGameObject.GetComponent<Rigidbody>();
            _localRotation = transform.localRotation;

            // Both durations share one distance, so with extend speed 1.5 and return speed 3 over
            // 6 units the platform takes 4 seconds out and 2 seconds back.
            float totalDistance = TransformedRelativeEndpoint.magnitude;
            _extendDuration = totalDistance / _extendSpeed;
            _returnDuration = totalDistance / _returnSpeed;

            // GetComponentInChildren also checks this object itself. The first collider found is
            // the one whose layer ChangeColliderLayerIfConfigured swaps, and its original layer is
            // cached here to restore later.
            Collider c = CachedGameObject.GetComponentInChildren<Collider>();
            if(c != null)
            {
                _colliderGO = c.gameObject;
                _cachedColliderLayer = _colliderGO.layer;
            }
        }

        private void Start()
        {
            _localStartPosition = CachedTransform.localPosition;
            // The world-space offset is converted into the parent's space so it can be added to
            // localPosition; with no parent, local and world space coincide.
            Vector3 endDirection =
                transform.parent == null ? TransformedRelativeEndpoint : 
                transform.parent.InverseTransformVector(TransformedRelativeEndpoint);
            _localEndPosition = _localStartPosition + endDirection;
        }

        private void FixedUpdate()
        {
            if (GameState == null)
            {
                return; //This is a temp fix for platforms that don't have anything initiating them.
            }

            if (GameState.IsGamePlaying)
            {
                _elapsedStateDuration += GameState.SimulationFixedDeltaTime;
                HandleState();
                InheritParentRotation();
            }            
        }

        private void InheritParentRotation()
        {
            if (transform.localRotation != _localRotation)
            {
                //Keep platform's local rotation the same, if parent rotation is changed.
                _rigidBody.MoveToLocalRotation(_localRotation);
            }
        }

        /// <summary>
        /// Awake assigns both durations, so this scaling only sticks if it runs after Awake.
        /// Example: a factor of 2 turns a 4 second extend into 2 seconds, and the reported speed
        /// 1.5 becomes 3.
        /// </summary>
        public override string HandleRandomisation(FGRandom rand)
        {
            float speedScaleFactor = rand.Range(_minMaxScaler.Min, _minMaxScaler.Max);
            _extendDuration /= speedScaleFactor;
            _returnDuration /= speedScaleFactor;
            return $"MovingPlatform has extend speed: {_extendSpeed * speedScaleFactor}, return speed {_returnSpeed * speedScaleFactor}";
        }

        private void HandleState()
        {
            // Comparing with the state recorded at the end of the previous call marks the first
            // pass through a state. A transition made during this call also counts, because
            // MoveToNextState re-enters here before _previousPlatformState is updated.
            bool hasStateChanged = _platformState != _previousPlatformState;
            switch (_platformState)
            {
                case PlatformState.InitialDelay:
                    WaitForDelay(_initialDelay, PlatformState.ExtendToEnd);
                    break;
                case PlatformState.ExtendToEnd:
                    HandleStateExtendToEnd(hasStateChanged);
                    break;
                case PlatformState.EndDelay:
                    HandleStateEndDelay(hasStateChanged);
                    break;
                case PlatformState.ReturnToStartPosition:
                    platformIsMoving = true;
                    MoveToPosition(_localEndPosition, _localStartPosition, PlatformState.StartDelay, _returnDuration);
                    break;
                case PlatformState.StartDelay:
                    HandleStateStartDelay();
                    break;
                case PlatformState.Ended:
                    HandleStateEnd();
                    break;
            }

            _previousPlatformState = _platformState;
        }

        private void HandleStateExtendToEnd(bool hasStateChanged)
        {
            if (hasStateChanged)
            {
                platformIsMoving = true;
                if(_extensionImpactVfx != null)
                {
                    _extensionImpactVfx.canPlay = true;
                }
                if(_extensionImpactSfx != null)
                {
                    _extensionImpactSfx.canPlay = true;
                    // Points from the end position toward the start, with both passed through this
                    // transform's TransformPoint.
                    _extensionImpactSfx.impactDirection = transform.TransformPoint(_localStartPosition) - transform.TransformPoint(_localEndPosition);
                }

                ChangeColliderLayerIfConfigured(true);
            }
            // Without repeat the platform goes straight from the end to Ended, skipping the end
            // delay and the return.
            PlatformState nextState = _shouldRepeat ? PlatformState.EndDelay : PlatformState.Ended;
            MoveToPosition(_localStartPosition, _localEndPosition, nextState, _extendDuration);
        }

        private void HandleStateStartDelay()
        {
            // Snaps exactly onto the start position before the wait, in case the return did not
            // leave it there.
            if (transform.localPosition != _localStartPosition)
            {
                _rigidBody.MoveToLocalPosition(_localStartPosition);
            }

            WaitForDelay(startDelay, PlatformState.ExtendToEnd);
        }

        private void HandleStateEndDelay(bool hasStateChanged)
        {
            if (hasStateChanged)
            {
                if(_extensionImpactVfx != null)
                {
                    _extensionImpactVfx.canPlay = false;
                }
                if(_extensionImpactSfx != null)
                {
                    _extensionImpactSfx.canPlay = false;
                }

                ChangeColliderLayerIfConfigured(false);
            }
            
            if (transform.localPosition != _localEndPosition)
            {
                _rigidBody.MoveToLocalPosition(_localEndPosition);
            }
            
            WaitForDelay(endDelay, PlatformState.ReturnToStartPosition);
        }

        private void HandleStateEnd()
        {
            // Only a server with _destroyOnEnd requests destruction. Otherwise the component
            // disables itself, which stops FixedUpdate.
            if (GameState.IsGameServer && _destroyOnEnd)
            {
                GameStateServerActioner.RequestDestroy(GetComponent<MIVAREXNetObject>());
            }
            else
            {
                enabled = false;
            }
        }

        private void ChangeColliderLayerIfConfigured(bool isExtending)
        {
            if(_makeDynamicForExtension && _colliderGO != null)
            {
                // Layer 12 is used while extending, and the cached layer is put back when EndDelay
                // is entered.
                _colliderGO.gameObject.layer = isExtending ? 12 : _cachedColliderLayer;
            }
        }

        private void MoveToNextState(PlatformState newState, float previousStateDuration)
        {
            PlatformState oldState = _platformState;
            _platformState = newState;
            // Subtracting keeps the leftover time: a 2 second extend reached at elapsed 2.05
            // starts EndDelay with 0.05 already counted.
            _elapsedStateDuration -= previousStateDuration;
            StateChanged?.Invoke(oldState, newState);
            // The new state is handled in the same fixed step with that leftover time, so a short
            // delay can also finish within this call.
            HandleState();
        }

        private void WaitForDelay(float delay, PlatformState nextState)
        {
            // The strict comparison means a zero delay still waits until some time has
            // accumulated.
            if (_elapsedStateDuration > delay)
            {
                // Captured before the transition, because MoveToNextState changes _platformState;
                // the event then fires after the first pass of the extend state.
                bool isInitialDelay = _platformState == PlatformState.InitialDelay;
                MoveToNextState(nextState, delay);
                
                if (isInitialDelay)
                {
                    _initialDelayElapsed?.Invoke();
                }
            }
        }

        private void MoveToPosition(Vector3 startPosition, Vector3 targetPosition, PlatformState nextState,
            float moveDuration)
        {
            // The fraction is elapsed over duration. Lerp clamps it to 0..1, so on the
            // overshooting step the platform lands exactly on the target before the state changes.
            Vector3 newPosition = Vector3.Lerp(startPosition, targetPosition, _elapsedStateDuration / moveDuration);
            _rigidBody.MoveToLocalPosition(newPosition);
            if (_elapsedStateDuration > moveDuration)
            {
                platformIsMoving = false;
                MoveToNextState(nextState, moveDuration);
            }
        }

        public enum PlatformState
        {
            InitialDelay,
            ExtendToEnd,
            EndDelay,
            ReturnToStartPosition,
            StartDelay,
            Ended
        }
    }
}
