/*
 * Swings an object between a closed and an open rotation about a configured axis. The progress of
 * each move is passed in as a proportion through Open or Close and is not timed here. Each call
 * maps the proportion through the opening or closing curve, turns from one stored rotation toward
 * the other, and applies the pose through a strategy that writes either the transform or its
 * Rigidbody. The state changes these calls cause start and stop FMOD events, and the start events
 * get a speed parameter scaled by the steepest slope of their curve, measured once in Start. Start
 * must run before Open or Close.
 */
using FMOD.Studio;
using FMODUnity;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.Obstacles
{
    public class COMMON_Pivotable : FG.Common.FGBehaviour, IButtonActivatable
    {
        /// <summary>
        /// Closed is the initial state; Opening and Closing mean a move with proportion below 1 is
        /// under way, and they are what IsActivated reports.
        /// </summary>
        public enum State
        {
            Closed  = 0,
            Opening = 1,
            Open    = 2,
            Closing = 3,
        }

        /// <summary>
        /// How a running event is ended when its phase is over: TriggerCue keys it off, Stop stops
        /// it, and OneShot only releases the handle.
        /// </summary>
        public enum EAudioStopMode
        {
            Stop        = 0,
            TriggerCue  = 1,
            OneShot     = 2,
        }

        /// <summary>
        /// Lets the same pose be applied either by writing the transform or by moving a Rigidbody,
        /// chosen once in InitPivotStrategy.
        /// </summary>
        private interface IPivotableStrategy
        {
            void UpdatePositionAndRotationLocal(Vector3 position, Quaternion rotation);
        }

        private class MoveTransform : IPivotableStrategy
        {
            private Transform _transform;

            public MoveTransform(Transform transform)
            {
                _transform = transform;
            }
            
            public void UpdatePositionAndRotationLocal(Vector3 position, Quaternion rotation)
            {
                _transform.localPosition = position;
                _transform.localRotation = rotation;
            }
        }
        
        /// <summary>
        /// Used when the object has a Rigidbody; the pose is handed to the rigidbody's local-move
        /// helpers rather than written to the transform.
        /// </summary>
        private class MoveRigidbody: IPivotableStrategy
        {
            private Rigidbody _rb;

            public MoveRigidbody(Rigidbody rb)
            {
                _rb = rb;
            }
            
            public void UpdatePositionAndRotationLocal(Vector3 position, Quaternion rotation)
            {
                _rb.MoveToLocalPosition(position);
                _rb.MoveToLocalRotation(rotation);
            }
        }       
        
        /// <summary>
        /// DeltaTime is the change in proportion since the previous call, not seconds, and
        /// DeltaValue is the matching change in curve value; both come from state shared by Open
        /// and Close.
        /// </summary>
        public struct RotatePivotOutput
        {
            public Vector3 Position;
            public Quaternion Rotation;
            public float DeltaTime;
            public float DeltaValue;
        }        
        
        [SerializeField] protected Vector3 _rotationAxis = Vector3.right;
        [SerializeField] protected float _endRotation;
        [SerializeField] protected AnimationCurve _openingCurve;
        [SerializeField] protected AnimationCurve _closingCurve;
        [SerializeField] protected Transform _collisionTransform;
        [SerializeField] private float _maxDistanceToListenerToPlaySound = 60;
        [AudioEventAttribute][SerializeField] protected string _genericStartOpeningAudioEvent;
        [SerializeField][AudioEventAttribute] protected string _genericEndOpeningAudioEvent;
        [AudioEventAttribute][SerializeField] protected string _genericStartClosingAudioEvent;
        [SerializeField][AudioEventAttribute] protected string _genericEndClosingAudioEvent;
        [SerializeField] protected EAudioStopMode _startOpeningStopMode = EAudioStopMode.Stop;
        [SerializeField] protected EAudioStopMode _startClosingStopMode = EAudioStopMode.Stop;
        [SerializeField] protected EAudioStopMode _endOpeningStopMode = EAudioStopMode.Stop;
        [SerializeField] protected EAudioStopMode _endClosingStopMode = EAudioStopMode.Stop;
        
        private IPivotableStrategy  _pivotStrategy;
        
        /// <summary>
        /// Steepest slope of each curve, in value per unit of proportion, used to normalise the
        /// audio speed parameter.
        /// </summary>
        private float _maxOpeningTangent;
        private float _maxClosingTangent;

        
        /// <summary>
        /// Last proportion and curve value, shared by opening and closing, so the first call after
        /// a reversal gets a delta measured against the other direction's last sample.
        /// </summary>
        private float               _previousTime;
        private float               _previousValue;

        private const float         _stepForMaxGradientCheck = 0.01f;
        
        protected EventInstance     _startOpeningAudioEvt;
        private EventInstance       _endOpeningAudioEvt;
        
        protected EventInstance     _startClosingAudioEvt;
        private EventInstance       _endClosingAudioEvt;

        /// <summary>
        /// Starts false, so no state sound plays until Update has seen AudioManager allow audio.
        /// </summary>
        private bool        _lastCanPlayAudio = false;
        
        private float               _maxDistanceToListenerToPlaySoundSqr;

        protected Quaternion        _startRotationQ;
        protected Quaternion        _endRotationQ;

        protected Vector3           _startPos;
        protected Vector3           _pivotPoint;
        
        protected State _state = State.Closed;

        public bool IsActivated => _state == State.Opening || _state == State.Closing;
        public bool AlwaysPulseCableOnButtonPress => false;

        public bool IsOpen => _state == State.Open;

        public bool IsClosed => _state == State.Closed;

        /// <summary>
        /// Picks the strategy by whether a Rigidbody sits on this same GameObject.
        /// </summary>
        private void InitPivotStrategy()
        {
            Rigidbody rb = GetComponent<Rigidbody>();
            
            if (rb == null)
            {
                _pivotStrategy = new MoveTransform(transform);
            }
            else
            {
                _pivotStrategy = new MoveRigidbody(rb);
            }
        }
        
        protected virtual void Start()
        {
            InitPivotStrategy();
            SetupStartAndEndPositions();
            
            // The pivot and start point are the local position at Start, so the poses are built
            // relative to where the object was placed.
            _pivotPoint = transform.localPosition;

            _startPos = _pivotPoint;

            _maxOpeningTangent = GetMaxGradient(_openingCurve);
            _maxClosingTangent = GetMaxGradient(_closingCurve);

            // Stored squared so PlayAudioEvent can compare against sqrMagnitude without a square
            // root; the default 60 gives 3600.
            _maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound * _maxDistanceToListenerToPlaySound;
        }

        protected virtual void SetupStartAndEndPositions()
        {
            _startRotationQ = transform.localRotation;
            
            // Only axis components that are non-zero take _endRotation as an absolute Euler angle;
            // the others keep the current angle. Example: axis (1,0,0), _endRotation 90 and
            // current angles (0,45,0) give an end rotation of (90,45,0).
            float endX = _rotationAxis.x == 0 ? transform.localEulerAngles.x : _endRotation;
            float endY = _rotationAxis.y == 0 ? transform.localEulerAngles.y : _endRotation;
            float endZ = _rotationAxis.z == 0 ? transform.localEulerAngles.z : _endRotation;
            _endRotationQ = Quaternion.Euler(endX, endY, endZ);
        }

        /// <summary>
        /// Stops all four events directly, whatever their configured stop modes.
        /// </summary>
        protected virtual void OnDestroy()
        {
            AudioManager.StopAudioEvent(ref _startOpeningAudioEvt);
            AudioManager.StopAudioEvent(ref _endOpeningAudioEvt);

            AudioManager.StopAudioEvent(ref _startClosingAudioEvt);
            AudioManager.StopAudioEvent(ref _endClosingAudioEvt);
        }

        /// <summary>
        /// Watches for the audio permission changing; when it turns off, all four events are
        /// stopped, and ProcessAudioState plays nothing until it turns on again.
        /// </summary>
        protected virtual void Update()
        {
            bool canPlayAudio = AudioManager.CanLevelElementPlayAudio();
            if (canPlayAudio != _lastCanPlayAudio)
            {
                if (canPlayAudio == false)
                {
                    AudioManager.StopAudioEvent(ref _startOpeningAudioEvt);
                    AudioManager.StopAudioEvent(ref _endOpeningAudioEvt);

                    AudioManager.StopAudioEvent(ref _startClosingAudioEvt);
                    AudioManager.StopAudioEvent(ref _endClosingAudioEvt);
                }

                _lastCanPlayAudio = canPlayAudio;
            }
        }

        public void Open(float proportion)
        {
            // Any proportion of 1 or more counts as finished and moves the state to Open, which
            // ends the start sound and plays the end sound.
            bool animationInProgress = proportion < 1.0f;
            SetState(animationInProgress ? State.Opening : State.Open);

            RotatePivotOutput result;
            GetOpenPositionRotation(proportion, _startRotationQ, _endRotationQ, _openingCurve , out result);
            
            UpdateSpeedParam(animationInProgress, _maxOpeningTangent, ref _startOpeningAudioEvt, result);

            _pivotStrategy.UpdatePositionAndRotationLocal(result.Position, result.Rotation);
        }
        
        public void Close(float proportion)
        {
            bool animationInProgress = proportion < 1.0f;
            SetState(animationInProgress ? State.Closing : State.Closed);

            RotatePivotOutput result;
            // The from and to rotations are swapped relative to Open, so proportion 0 is the open
            // pose and 1 is the closed one.
            GetOpenPositionRotation(proportion, _endRotationQ, _startRotationQ, _closingCurve , out result);
            
            UpdateSpeedParam(animationInProgress, _maxClosingTangent, ref _startClosingAudioEvt, result);

            _pivotStrategy.UpdatePositionAndRotationLocal(result.Position, result.Rotation);
        }

        public void GetOpenPositionRotation(float proportion, Quaternion from, Quaternion to, AnimationCurve curve, out RotatePivotOutput output)
        {
            output.DeltaTime = proportion - _previousTime;
            _previousTime = proportion;

            // The curve maps proportion to how far along the rotation is; Quaternion.Lerp clamps
            // that value to 0..1, so a curve that overshoots does not overshoot the pose.
            float value = curve.Evaluate(proportion);
            output.DeltaValue = value - _previousValue;
            _previousValue = value;
                
            output.Rotation = Quaternion.Lerp(from, to, value);
            // The rotation travelled away from the from-rotation is applied to the start point
            // around the pivot to get the position.
            Quaternion deltaRot = Quaternion.Inverse(from) * output.Rotation; 
            output.Position = Vector3ExtensionClass.RotatePointAroundPivot(_startPos, _pivotPoint, deltaRot);
        }

        protected virtual void SetState(State state)
        {
            // Repeated calls with the same state return early, so per-frame Open or Close calls
            // trigger audio only on a transition.
            if (_state == state)
                return;
            
            ProcessAudioState(state);
            _state = state;
        }
        
        /// <summary>
        /// Samples the curve every 0.01 in time from 0 up to its last key and returns the largest
        /// absolute slope; the curve needs at least one key. Example: a straight curve from 0 to 1
        /// over time 1 changes by 0.01 per step, so it returns 1.
        /// </summary>
        private float GetMaxGradient(AnimationCurve curve)
        {
            float value = curve.keys[0].value;
            float t = 0;
            
            float maxDiff = 0;
            
            while (t <= curve.keys[curve.keys.Length - 1].time)
            {
                t += _stepForMaxGradientCheck;
                float valueAtT = curve.Evaluate(t);
                float diff = valueAtT - value;
                maxDiff = Mathf.Max(maxDiff, Mathf.Abs(diff / _stepForMaxGradientCheck));
                value = valueAtT;
            }

            return maxDiff;
        }
        
        /// <summary>
        /// Because of the Conditional attribute, calls to this method are removed when FMOD_ENABLED
        /// is not defined, and SetState then only changes the state.
        /// </summary>
        [System.Diagnostics.Conditional("FMOD_ENABLED")]
        private void ProcessAudioState(State state)
        {
            if (_lastCanPlayAudio == false)
            {
                return;
            }
            
            // Entering a moving state ends the previous phase's end sound and plays this phase's
            // start sound; reaching a rest state ends the start sound and plays the end sound,
            // each with its own stop mode.
            switch (state)
            {
                case State.Opening:
                    StopAudioEvent(ref _endClosingAudioEvt, _endClosingStopMode);
                    PlayAudioEvent(_genericStartOpeningAudioEvent, ref _startOpeningAudioEvt);
                    break;
                case State.Closing:
                    StopAudioEvent(ref _endOpeningAudioEvt, _endOpeningStopMode);
                    PlayAudioEvent(_genericStartClosingAudioEvent, ref _startClosingAudioEvt);
                    break;
                case State.Open:
                    StopAudioEvent(ref _startOpeningAudioEvt, _startOpeningStopMode);
                    PlayAudioEvent(_genericEndOpeningAudioEvent, ref _endOpeningAudioEvt);
                    break;
                case State.Closed:
                    StopAudioEvent(ref _startClosingAudioEvt, _startClosingStopMode);
                    PlayAudioEvent(_genericEndClosingAudioEvent, ref _endClosingAudioEvt);
                    break;
                default:
                    //Unhandled state. should not happen
                    break;
            }
        }
        
        private void PlayAudioEvent(string audioEvent, ref EventInstance evtInstance)
        {
            if (string.IsNullOrEmpty(audioEvent) == true)
            {
                return;
            }

            // Skips the sound when the listener is farther away than the configured distance.
            float sqrDist = (AudioManager.Instance.Listener.transform.position - transform.position).sqrMagnitude;
            if (sqrDist > _maxDistanceToListenerToPlaySoundSqr)
            {
                return;
            }
            
            // The handle is only replaced and started when an instance was created; otherwise the
            // previous handle is left as it was.
            EventInstance? maybeInstance = AudioManager.CreateAudioEvent(audioEvent, transform.position);
            if (maybeInstance != null)
            {
                evtInstance = (EventInstance)maybeInstance;
                evtInstance.start();
            }
        }

        private void StopAudioEvent(ref EventInstance evtInstance, EAudioStopMode stopMode)
        {
            if (evtInstance.isValid())
            {
                switch (stopMode)
                {
                    case EAudioStopMode.TriggerCue:
                        AudioManager.KeyOffAudioEvent(ref evtInstance);
                        break;
                    case EAudioStopMode.Stop:
                        AudioManager.StopAudioEvent(ref evtInstance);
                        break;
                    // OneShot lands here and only releases the handle, leaving the event to finish
                    // playing on its own.
                    default:
                        evtInstance.release();
                        break;
                }
            }
        }

        private void UpdateSpeedParam(bool curveInProgress, float maxTangent, ref EventInstance instance, RotatePivotOutput output)
        {
            // Only updated while moving, for forward progress and for a valid instance. The
            // DeltaTime check skips the first call after a reversal, and the maxTangent check
            // avoids dividing by zero.
            if (curveInProgress && maxTangent > 0 && output.DeltaTime > 0 && instance.isValid())
            {
                // Example: DeltaValue 0.02 over DeltaTime 0.01 gives speed 2; with maxTangent 4
                // the parameter is 0.5, and anything steeper clamps to 1.
                float newSpeed = Mathf.Abs(output.DeltaValue / output.DeltaTime);
                float newSpeedNormalized = Mathf.Clamp01(newSpeed / maxTangent);

                // The parameter name is the prefix followed by "0"; only the start events get it,
                // since those are the instances Open and Close pass in.
                instance.setParameterByName(AudioManager.EventMasterData.Continuous01Prefix + 0, newSpeedNormalized, false);
            }
        }
    }
}
