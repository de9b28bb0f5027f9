/*
 * Drives a Rigidbody platform back and forth between its start position and an offset endpoint,
 * along a line or a circular or elliptical arc, using a timed state machine stepped in
 * FixedUpdate. Awake runs SetupObject, which caches the rigidbody, the collider and the move
 * durations. StartActiveObject captures the start, end and rotation and places the platform at its
 * start offset. Each physics step then adds time to the current state and lets HandleState move
 * the platform or wait. In the level editor the same component lets a ghost object be painted to
 * set the endpoint, and it redraws the path line, rail mesh, placement collider and outline to
 * match. Write and Read store that endpoint.
 */
using System;
using FG.Common;
using FG.Common.Audio;
using FG.Common.Fraggle;
using FG.Common.LevelEditor;
using FG.Common.LevelEditor.Serialization;
using BrisaRa;
using UnityEngine;
using UnityEngine.Serialization;
using MIVAREX.Utility;
using Util;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;
using LevelEditor;
using Events;
using System.Linq;

namespace Levels.Obstacles
{
    /// <summary>
    /// Needs a Rigidbody because every move goes through MoveToLocalPosition and
    /// MoveToLocalRotation on the cached body.
    /// </summary>
    [Serializable]
    [RequireComponent(typeof(Rigidbody))]
    public class LevelEditorCommonMovingPlatform : LevelEditorActiveObjectBase, IParameterTriggerableResponder, IParameterPowerResponder, IParameterStartDelayResponder, IParameterCooldownResponder, ICompoundMovePatternResponder, ISequenceTimeResponder, IParameterMeshSwapResponder, IWorldSpaceUI, IParameterPreviewResponder
    {
        /// <summary>
        /// Line interpolates straight between the two points. Every other value places points
        /// through GeomUtils around the midpoint, with a radius of half the start-to-end distance.
        /// </summary>
        public enum PlatformPath
        {
            Line,
            Circle,
            SemiCircle,
            Ellipse,
            SemiEllipse,
        }

        /// <summary>
        /// Local plane the painter works in. XZ compares x with z, and XY compares x with y, when
        /// choosing rail rotation, collider size and rail scale.
        /// </summary>
        public enum MovingPlatformAxis
        {
            XZ,
            XY,
        }

        /// <summary>
        /// Repeating cycle is ExtendToEnd, EndDelay, ReturnToStartPosition, StartDelay, then back
        /// to ExtendToEnd. InitialDelay is entered only on reset, start or a trigger-once finish.
        /// Ended is reached only when _shouldRepeat is false.
        /// </summary>
        private enum PlatformState
        {
            InitialDelay,
            ExtendToEnd,
            EndDelay,
            ReturnToStartPosition,
            StartDelay,
            Ended,
        }

        /// <summary>
        /// State HandleState acts on each step, changed by MoveToNextState and reset by
        /// EndActiveObject and ResetDelay.
        /// </summary>
        private PlatformState _platformState;
        /// <summary>
        /// State the InitialDelay wait hands on to after the first wait. DisableActiveObject
        /// records it, and EnableActiveObject may overwrite it with the offset state.
        /// </summary>
        private PlatformState _previousDisabledState = PlatformState.ExtendToEnd;
        /// <summary>
        /// State seen at the end of the previous HandleState call. Comparing against it is how
        /// entry actions run only once per state.
        /// </summary>
        private PlatformState _previousPlatformState;

        [SerializeField] private PlatformPath _movementPath = PlatformPath.Line;
        /// <summary>
        /// Short radius of the ellipse paths as a fraction of the long radius. With 0.5 and a
        /// 10-unit move, the radii are 5 and 2.5.
        /// </summary>
        [SerializeField] private float _ellipseSmallRadiusPercent = 0.5f;

        /// <summary>
        /// Endpoint offset relative to the platform's local position, not an absolute position. The
        /// move distance is its magnitude.
        /// </summary>
        [FormerlySerializedAs("endPoint")] [SerializeField] public Vector3 _endpoint;

        [Header("Moving Platform")]
        [FormerlySerializedAs("speed")][SerializeField] private float _extendSpeed = 1.5f;
        [FormerlySerializedAs("speed")][SerializeField] private float _returnSpeed = 1.5f;
        /// <summary>
        /// Seconds spent in InitialDelay, set through SetStartDelay.
        /// </summary>
        [FormerlySerializedAs("_initialDelay")] private float _initialStartDelay;

        /// <summary>
        /// Bounds for the random speed factor drawn in HandleRandomisation. The default of 1 to 1
        /// leaves durations unchanged.
        /// </summary>
        [SerializeField] private FloatRange _minMaxScaler = new FloatRange(1, 1);

        /// <summary>
        /// Cooldown bounds used by HandleCooldown when useUniqueEndDelay is false. SetCooldown sets
        /// both to the same value.
        /// </summary>
        [SerializeField] private float _cooldownMin;
        [SerializeField] private float _cooldownMax;

        /// <summary>
        /// StartDelay wait chosen once on entering that state, so a random cooldown is not
        /// re-rolled every step.
        /// </summary>
        private float _currentDelay = 0f;
        /// <summary>
        /// When true, StartDelay waits sequenceStartDelay and the cooldown fields are ignored.
        /// </summary>
        [SerializeField] public bool useUniqueEndDelay = true;
        /// <summary>
        /// Both delays are filled by SetTime: sequence index 0 sets the start delay, index 1 the
        /// end delay.
        /// </summary>
        [FormerlySerializedAs("startDelay")] public float sequenceStartDelay;
        [FormerlySerializedAs("endDelay")] public float sequenceEndDelay;

        /// <summary>
        /// When false, the first extend goes to Ended instead of EndDelay, so the platform stops at
        /// the endpoint.
        /// </summary>
        [SerializeField] private bool _shouldRepeat = true;
        [SerializeField] private bool _isRandomCooldown;
        /// <summary>
        /// On re-enable, true restarts from the offset state. False resumes the exact state and
        /// elapsed time saved at disable. It also gates KeepMovingUntilFinished.
        /// </summary>
        [SerializeField] private bool _moveToEndOnDisable = true;
        /// <summary>
        /// At Ended, only the game server destroys the networked object when this is set.
        /// Everywhere else, the component just disables itself.
        /// </summary>
        [SerializeField] private bool _destroyOnEnd = false;

        /// <summary>
        /// When set, the child collider switches layer while extending and goes back to its cached
        /// layer at EndDelay.
        /// </summary>
        [SerializeField] private bool _makeDynamicForExtension;

        [SerializeField] private PlayVFXOnFallGuyImpact _extensionImpactVfx;
        [SerializeField] private PlaySFXOnFallGuyImpact _extensionImpactSfx;
        [SerializeField] private MovingObjectAudio _movingObjectAudioComponent;
        /// <summary>
        /// Painted endpoint marker. Its local position becomes _endpoint, and the line, placement
        /// collider and world UI follow it.
        /// </summary>
        [FormerlySerializedAs("ghostMovingPlatform")] public GameObject GhostMovingPlatform;

        public Renderer railRenderer;
        public LineRenderer movementLineRenderer;
        public BoxCollider placementColToScale;
        public Collider movingObjectCollider;
        public Collider ghostObjectCollider;
        /// <summary>
        /// Point count passed to GeomUtils for curved paths. It only affects the drawn line, not
        /// the motion.
        /// </summary>
        [SerializeField] [Range(10, 100)] private int _circularRendererPoints = 100;
        /// <summary>
        /// True while extending or returning. Cleared when a move finishes or the object is ended.
        /// </summary>
        [HideInInspector] public bool platformIsMoving;
        public LevelEditorSnappablePlane snappablePlane;

        /// <summary>
        /// Set by RotateObject. It shifts the semicircle angles from 0..180 to 90..270 and swaps
        /// the ellipse radii.
        /// </summary>
        bool _isRotatedY = false;

        private Rigidbody _rigidBody;

        /// <summary>
        /// Start and end are captured in StartActiveObject, so moving the transform afterwards does
        /// not change the path until the next start.
        /// </summary>
        private Vector3 _localStartPosition;
        private Vector3 _localEndPosition;
        private Quaternion _localRotation;

        /// <summary>
        /// Seconds for a full extend or return. Recomputed by SetupObject and
        /// PlaceEndPointAndCalculateSpeed, and divided by the random factor in HandleRandomisation.
        /// </summary>
        private float _extendDuration;
        private float _returnDuration;

        /// <summary>
        /// Seconds spent in the current state. It can exceed the state's length for one step, and
        /// MoveToNextState carries the excess into the next state.
        /// </summary>
        private float _elapsedStateDuration;

        private GameObject _colliderGO;

        /// <summary>
        /// Layer the child collider had at setup, restored after an extension.
        /// </summary>
        private int _cachedColliderLayer;

        /// <summary>
        /// Needed by random cooldowns and random start offsets. It comes from Start inside the
        /// level editor, or from SetFGRandom otherwise.
        /// </summary>
        private FGRandom _fgRandom;

        /// <summary>
        /// Shared property block used for both the line colour and the rail's _WorldScale. Each use
        /// reads the renderer's block first, so other properties are kept.
        /// </summary>
        private MaterialPropertyBlock _mpb;

        private Vector3 _placementColliderStartingSize;

        /// <summary>
        /// Seconds of progress the first move starts with after InitialDelay, derived from the
        /// start offset in ResetStartOffset.
        /// </summary>
        private float _initialMoveStateValue = 0f;
        /// <summary>
        /// Elapsed time restored when re-enabled without _moveToEndOnDisable. ResetStartOffset also
        /// seeds it from the offset.
        /// </summary>
        private float _previousDisabledDuration = 0f;
        /// <summary>
        /// Setting the path redraws the line at once, so the preview matches the new shape.
        /// </summary>
        public LevelEditorCommonMovingPlatform.PlatformPath MovementPath {
            get {
                return _movementPath;
            }
            set {
                _movementPath = value;
                UpdateLineRenderer();
            }
        }


        private bool _isRandomOffset = false;
        /// <summary>
        /// Fraction of one extend-and-return cycle, below 0.5 in the extend half and 0.5 or above
        /// in the return half. SetMoveOffset keeps only its fractional part.
        /// </summary>
        private float _startOffset = 0f;

        /// <summary>
        /// True from StartActiveObject until the first move begins. While set, InitialDelay goes to
        /// the offset state instead of _previousDisabledState.
        /// </summary>
        private bool _inFirstWait = false;

        /// <summary>
        /// Same value as the TransformedRelativeEndpoint getter: local position plus endpoint
        /// offset.
        /// </summary>
        public Vector3 PreviousGhostLocalPosition
        {
            get { return transform.localPosition + _endpoint; }
        }

        [Header("Moving Platform Painter Settings")]
        [Space(10f)]
        public bool paintableMovingPlatform = false;
        public MovingPlatformAxis paintableAxis = MovingPlatformAxis.XZ;
        /// <summary>
        /// Not read anywhere in this class.
        /// </summary>
        public float maxDistance = 20f;
        private bool _started = false;

        /// <summary>
        /// Set by DisableActiveObject, so EnableActiveObject knows to restore or re-aim the state.
        /// </summary>
        private bool _wasDisabled = false;
        /// <summary>
        /// Trigger-once platforms disable themselves after one full extend and return.
        /// </summary>
        private bool _triggerOnce = false;
        /// <summary>
        /// Speed factor applied to both speeds, replaced by SetPower. With the default 1.5 and a
        /// speed of 1.5, a 6-unit move takes 6 / 2.25 ≈ 2.67 s.
        /// </summary>
        private float _speedMultiplier = 1.5f;
        /// <summary>
        /// Guards SetupObject against running twice. It also stops moves, rotation fixes and offset
        /// placement before the rigidbody is cached.
        /// </summary>
        private bool _hasSetup = false;
        /// <summary>
        /// Only on a first placement does setup hide the ghost and line and reset the rail. Read
        /// clears it for loaded objects.
        /// </summary>
        private bool _firstTimePlacement = true;
        public bool FirstTimePlacement
        {
            get
            {
                return _firstTimePlacement;
            }
            set
            {
                _firstTimePlacement = value;
            }
        }

        /// <summary>
        /// Getter adds the local position, but the setter stores the value as given into _endpoint.
        /// Writing then reading back does not return the same vector.
        /// </summary>
        public Vector3 TransformedRelativeEndpoint
        {
            get { return _endpoint + transform.localPosition; }
            set { _endpoint = value; }
        }
        public Vector3 WorldUIResizeOffsetNoRotation => GhostMovingPlatform.transform.localPosition;
        GameObject IWorldSpaceUI.gameObject => this.gameObject;

        /// <summary>
        /// Setup has to run here so the rigidbody and durations exist before Start or any
        /// active-object call.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            SetupObject();
        }

        private void SetupObject()
        {
            if (_hasSetup)
                return;

            _rigidBody = GetComponent<Rigidbody>();

            _localRotation = transform.localRotation;

            // This distance equals _endpoint.magnitude, because the local position cancels out.
            float distance = (TransformedRelativeEndpoint - transform.localPosition).magnitude;
            _extendDuration = distance / (_extendSpeed * _speedMultiplier);
            _returnDuration = distance / (_returnSpeed * _speedMultiplier);

            // First collider found in this object or its children. Its GameObject is the one whose
            // layer ChangeColliderLayerIfConfigured swaps.
            Collider col = GetComponentInChildren<Collider>();

            if (Helpers.IsNotNull(col))
            {
                _colliderGO = col.gameObject;
                _cachedColliderLayer = _colliderGO.layer;
            }

            _mpb = new MaterialPropertyBlock();

            // Fresh paintable placements start with the ghost and path line hidden and the rail
            // hidden, until the player paints an endpoint.
            if (paintableMovingPlatform && FirstTimePlacement)
            {
                if (Helpers.IsNotNull(GhostMovingPlatform))
                {
                    GhostMovingPlatform.SetActive(false);
                }

                if (Helpers.IsNotNull(movementLineRenderer))
                {
                    movementLineRenderer.gameObject.SetActive(false);
                    movementLineRenderer.startWidth = 0.3f;
                    movementLineRenderer.endWidth = 0.3f;

                    if (Helpers.IsNotNull(LevelEditorOutlineManager.Instance))
                    {
                        SetMovementLineColour(LevelEditorOutlineManager.Instance.ColorInHandAndValid);
                    }
                }

                if (Helpers.IsNotNull(placementColToScale))
                {
                    // Unscaled collider size, restored by ScalePlacementCollider(false) and used
                    // as the fixed depth on the unpainted axis.
                    _placementColliderStartingSize = placementColToScale.size;
                }

                PositionAndScaleRail(false);
            }

            _hasSetup = true;
        }

        protected override void Start()
        {
            base.Start();

            // Seeding from the hash code gives each instance its own random stream in the editor.
            if (Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
            {
                _fgRandom = global::LevelEditorRandomManager.Instance.CreateNewFGRandom((uint)this.GetHashCode());
            }
        }

        /// <summary>
        /// Time only advances while the object is active in play, or while a move started in editor
        /// play finishes. Paused platforms keep their elapsed time.
        /// </summary>
        private void FixedUpdate()
        {

            if (GameState == null) return;
            if (IsObjectCurrentlyActiveAndGamePlaying() || KeepMovingUntilFinished())
            {
                _elapsedStateDuration += GameState.SimulationFixedDeltaTime;
                HandleState();
                InheritParentRotation();
            }
        }

        /// <summary>
        /// Despite the name, it puts back the rotation cached at setup or start whenever the
        /// transform drifts, through the rigidbody so physics sees the change.
        /// </summary>
        private void InheritParentRotation()
        {

            if (!_hasSetup)
                return;

            if (transform.localRotation != _localRotation)
            {
                _rigidBody.MoveToLocalRotation (_localRotation);
            }
        }

        /// <summary>
        /// Draws one factor and divides both durations by it. A factor of 2 turns 4 s into 2 s. Any
        /// later PlaceEndPointAndCalculateSpeed recomputes durations and drops this factor. The
        /// returned text reports the scaled speeds.
        /// </summary>
        public string HandleRandomisation(FGRandom rand)
        {
            float speedMultiplier = rand.Range(_minMaxScaler.Min, _minMaxScaler.Max);

            _extendDuration /= speedMultiplier;
            _returnDuration /= speedMultiplier;

            return string.Format("MovingPlatform has extend speed: {0}, return speed {1}", _extendSpeed * speedMultiplier, _returnSpeed * speedMultiplier);
        }


        /// <summary>
        /// Runs one step of the current state. When a state finishes, MoveToNextState calls back
        /// into this method, so several short states can finish within one physics step. The change
        /// flag lets each state run its entry actions only on its first call.
        /// </summary>
        private void HandleState()
        {
            var hasStateChanged = !_platformState.Equals(_previousPlatformState);

            switch (_platformState)
            {
                case PlatformState.InitialDelay:
                    // First wait goes to extend or return depending on the start offset. Later
                    // waits, after a disable, go to the state saved for re-enable.
                    WaitForDelay(_initialStartDelay, _inFirstWait ? GetOffsetState() : _previousDisabledState, _inFirstWait);
                    break;
                case PlatformState.ExtendToEnd:
                    HandleStateExtendToEnd(hasStateChanged);
                    _inFirstWait = false;
                    break;
                case PlatformState.EndDelay:
                    HandleStateEndDelay(hasStateChanged);
                    break;
                case PlatformState.ReturnToStartPosition:
                    platformIsMoving = true;
                    // Return runs end to start over _returnDuration. On finishing it goes to
                    // StartDelay, where the cooldown is chosen.
                    MoveToPosition(_localEndPosition, _localStartPosition, PlatformState.StartDelay, _returnDuration);
                    _inFirstWait = false;
                    break;
                case PlatformState.StartDelay:
                    HandleCooldown(hasStateChanged);
                    break;
                case PlatformState.Ended:
                    HandleStateEnd();
                    break;
            }

            // Recorded after the switch, so a state entered through a recursive call is already
            // marked as seen when control returns here.
            _previousPlatformState = _platformState;
        }

        /// <summary>
        /// Entry actions arm impact effects and may switch the collider layer. Each step then moves
        /// toward the endpoint.
        /// </summary>
        private void HandleStateExtendToEnd(bool hasStateChanged)
        {
            if (hasStateChanged)
            {
                platformIsMoving = true;
                if (_extensionImpactVfx != null)
                {
                    _extensionImpactVfx.canPlay = true;
                }

                if (_extensionImpactSfx != null)
                {
                    _extensionImpactSfx.canPlay = true;
                    // Direction from the end point back to the start in world space, passed to the
                    // impact sound.
                    _extensionImpactSfx.impactDirection = transform.TransformPoint(_localStartPosition) - transform.TransformPoint(_localEndPosition);
                }

                ChangeColliderLayerIfConfigured(true);
            }

            var nextState = _shouldRepeat ? PlatformState.EndDelay : PlatformState.Ended;
            MoveToPosition(_localStartPosition, _localEndPosition, nextState, _extendDuration);
        }

        /// <summary>
        /// Entry actions disarm the impact effects, clear the VFX pool and restore the collider
        /// layer. It then waits sequenceEndDelay before returning.
        /// </summary>
        private void HandleStateEndDelay(bool hasStateChanged)
        {
            if (hasStateChanged)
            {

                if (_extensionImpactVfx != null)
                {
                    _extensionImpactVfx.canPlay = false;
                    _extensionImpactVfx.ResetVFXPool();
                }

                if (_extensionImpactSfx != null)
                {
                    _extensionImpactSfx.canPlay = false;
                }

                ChangeColliderLayerIfConfigured(false);
            }
            WaitForDelay(sequenceEndDelay, PlatformState.ReturnToStartPosition);
        }

        /// <summary>
        /// Runs every step while in Ended. On clients, or when not destroying, turning the
        /// component off stops further FixedUpdate calls.
        /// </summary>
        private void HandleStateEnd()
        {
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
            if (_makeDynamicForExtension && _colliderGO != null)
            {
                // Uses a fixed layer during extension and the cached original layer otherwise.
                _colliderGO.gameObject.layer = (isExtending ? 12 : _cachedColliderLayer);
            }
        }

        /// <summary>
        /// Switches state and keeps the leftover time. With a 2 s state and 2.05 s elapsed, the
        /// next state starts at 0.05 s. The optional flag replaces elapsed with
        /// _initialMoveStateValue instead. The immediate HandleState call spends that leftover in
        /// the same step.
        /// </summary>
        private void MoveToNextState(PlatformState newState, float previousStateDuration, bool useInitStateValue = false)
        {
            _platformState = newState;

            if (useInitStateValue)
            {
                _elapsedStateDuration = _initialMoveStateValue;
            }
            else
            {
                _elapsedStateDuration -= previousStateDuration;
            }

            HandleState();
        }

        /// <summary>
        /// Leaves the state once elapsed passes the delay. With the flag set, the amount subtracted
        /// is reduced by _initialMoveStateValue, so the next move starts that far in. Example:
        /// delay 1, initial value 0.6, elapsed 1.02 gives 0.62.
        /// </summary>
        private void WaitForDelay(float delay, PlatformState nextState, bool useInitStateValue = false)
        {
            if (_elapsedStateDuration > delay)
            {
                MoveToNextState(nextState, delay - (useInitStateValue?_initialMoveStateValue:0f));
            }
        }

        /// <summary>
        /// Sets the position for progress elapsed / duration, clamped to 0..1 in GetLerpedPos. The
        /// step that passes the duration still lands exactly on the target before switching state.
        /// </summary>
        private void MoveToPosition(Vector3 startPosition, Vector3 targetPosition, PlatformState nextState, float moveDuration)
        {
            if (!_hasSetup)
                return;

            Vector3 newPosition = GetLerpedPos(startPosition, targetPosition, _elapsedStateDuration / moveDuration);

            _rigidBody.MoveToLocalPosition(newPosition);

            if (_elapsedStateDuration > moveDuration)
            {
                // Trigger-once platforms disable themselves when the return completes.
                // DisableActiveObject saves the state and elapsed time for a later enable.
                if (_triggerOnce && _platformState == PlatformState.ReturnToStartPosition && nextState == PlatformState.StartDelay)
                {
                    DisableActiveObject();
                    _platformState = PlatformState.InitialDelay;
                }

                platformIsMoving = false;
                // A move that takes no time uses up all the elapsed time, so states that take no
                // time cannot hand on to each other without end within one step.
                MoveToNextState(nextState, moveDuration > 0f ? moveDuration : _elapsedStateDuration);
            }
        }

        /// <summary>
        /// A new start, or a change inside the parameters menu, takes the current transform as the
        /// start. The endpoint is taken relative to that start.
        /// </summary>
        public override void StartActiveObject(bool newState)
        {
            base.StartActiveObject(newState);

            if (newState || ParameterUtils.IsInParametersMenu())
            {
                _wasDisabled = false;
                _localStartPosition = transform.localPosition;
                _localRotation = transform.localRotation;
                _localEndPosition = TransformedRelativeEndpoint;
                _inFirstWait = true;

                // Random offsets need _fgRandom to be set beforehand by Start or SetFGRandom.
                if (_isRandomOffset)
                {
                    _startOffset = _fgRandom.Range(0f, 1f);
                }

                // since this platform us used in the level editor as well, the starting offset changes every time the mod & seed changes, which is every round
                // previously the offset could should only be done on Start, since Start is not called in the LE, we call it here instead

                ResetStartOffset();
                _started = true;
            }
        }

        /// <summary>
        /// Snapshot used by EnableActiveObject when _moveToEndOnDisable is false.
        /// </summary>
        public override void DisableActiveObject()
        {
            base.DisableActiveObject();

            _previousDisabledState = _platformState;
            _previousDisabledDuration = _elapsedStateDuration;

            _wasDisabled = true;
        }

        /// <summary>
        /// Puts the platform back at its captured start, both through the rigidbody and directly on
        /// the transform. This takes effect at once even outside physics, and resets the state
        /// machine to a clean InitialDelay.
        /// </summary>
        public override void EndActiveObject()
        {
            base.EndActiveObject();

            if (_started && Helpers.IsNotNull(_rigidBody))
            {
                _rigidBody.MoveToLocalPosition(_localStartPosition);
                transform.localPosition = _localStartPosition;
            }

            platformIsMoving = false;
            _elapsedStateDuration = 0f;
            _platformState = PlatformState.InitialDelay;
            _previousPlatformState = PlatformState.InitialDelay;
        }

        /// <summary>
        /// Non-paintable platforms restart their delay timing on every enable. After a disable, the
        /// platform either re-aims at the offset state or resumes the saved state and time.
        /// </summary>
        public override void EnableActiveObject()
        {
            base.EnableActiveObject();

            if (!paintableMovingPlatform)
            {
                ResetDelay();
            }

            if (_wasDisabled)
            {
                if (_moveToEndOnDisable)
                {
                    // Takes effect when the InitialDelay wait ends, because _inFirstWait is false
                    // by then.
                    _previousDisabledState = GetOffsetState();
                }
                else
                {
                    _platformState = _previousDisabledState;
                    _elapsedStateDuration = _previousDisabledDuration;
                }

                _wasDisabled = false;
            }
        }

        /// <summary>
        /// The cooldown is picked on the first step of StartDelay and reused until the delay ends.
        /// </summary>
        private void HandleCooldown(bool hasStateChanged)
        {
            if (hasStateChanged)
            {
                // Order of choice: the sequence start delay if unique delays are on, otherwise a
                // random value between min and max, otherwise min.
                _currentDelay = useUniqueEndDelay ? sequenceStartDelay : (_isRandomCooldown ? _fgRandom.Range(_cooldownMin, _cooldownMax) : _cooldownMin);
            }

            WaitForDelay(_currentDelay, PlatformState.ExtendToEnd);
        }

        private PlatformState GetOffsetState()
        {
            PlatformState offsetState = PlatformState.ExtendToEnd;
            if (IsStartExtend())
            {
                offsetState = PlatformState.ExtendToEnd;
            }
            else
            {
                offsetState = PlatformState.ReturnToStartPosition;
            }

            return offsetState;
        }

        /// <summary>
        /// An offset of exactly 1 counts as extend, because a finished return leaves the platform
        /// back at the start.
        /// </summary>
        private bool IsStartExtend()
        {
            return _startOffset < 0.5f || _startOffset == 1f;
        }

        /// <summary>
        /// Only speed-type parameters apply. The new factor rescales both durations at once and
        /// sets the audio parameter.
        /// </summary>
        public void SetPower(float power, ParameterVariable variable, int powerIndex)
        {
            if (variable == ParameterVariable.Speed || variable == ParameterVariable.DoorSpeed)
            {
                _speedMultiplier = power;
                PlaceEndPointAndCalculateSpeed();
            }
        }

        public void SetStartDelay(float startDelay)
        {
            _initialStartDelay = startDelay;
        }

        /// <summary>
        /// With a random offset, elapsed starts part way into the first move: offset times the
        /// extend or return duration. Offset 0.3 with a 4 s extend gives 1.2 s.
        /// </summary>
        private void ResetDelay()
        {
            _elapsedStateDuration = 0f;
            _platformState = PlatformState.InitialDelay;
            _previousPlatformState = PlatformState.InitialDelay;
            if (_isRandomOffset)
            {
                if (IsStartExtend())
                {
                    _elapsedStateDuration = _startOffset * _extendDuration;
                }
                else
                {
                    _elapsedStateDuration = _startOffset * _returnDuration;
                }
            }
        }

        public void SetRandomCooldown(float minCooldown, float maxCooldown)
        {
            _isRandomCooldown = true;
            _cooldownMin = minCooldown;
            _cooldownMax = maxCooldown;
        }

        public void SetCooldown(float cooldown)
        {
            _isRandomCooldown = false;
            _cooldownMin = cooldown;
            _cooldownMax = cooldown;
        }

        /// <summary>
        /// Only the fractional part is kept, because casting to int truncates toward zero. 2.3
        /// becomes about 0.3, and -1.25 becomes -0.25.
        /// </summary>
        public void SetMoveOffset(float offset, bool isRandom)
        {
            _isRandomOffset = isRandom;
            _startOffset = offset - (int)offset;
        }

        /// <summary>
        /// Places the platform where the offset falls in the cycle and sets the time the first move
        /// starts with. Offset 0.25 with a 4 s extend puts the platform halfway out with 2 s done.
        /// Offset 0.75 with a 4 s return puts it halfway back with 2 s done.
        /// </summary>
        private void ResetStartOffset()
        {

            if (!_hasSetup)
                return;

            var offset = _startOffset;
            var newPosition = _localStartPosition;
            if (offset < 0.5f)
            {
                newPosition = GetLerpedPos(_localStartPosition, _localEndPosition, offset * 2f);
                _initialMoveStateValue = (offset * 2f).Remap(new Vector2(0f, 1f), new Vector2(0f, _extendDuration));
                _previousDisabledDuration = offset * _extendDuration;
            }
            else
            {
                // Maps the 0.5..1 return half onto 0..1 progress from end to start.
                var normalisedDuration = offset.Remap(new Vector2(.5f, 1f), new Vector2(0f, 1f));
                newPosition = GetLerpedPos(_localEndPosition, _localStartPosition, normalisedDuration);
                _previousDisabledDuration = offset * _returnDuration;
                _initialMoveStateValue = (normalisedDuration).Remap(new Vector2(0f, 1f), new Vector2(0f, _returnDuration));
            }

            // Moving through the rigidbody and forcing InitialDelay means the platform waits at
            // the offset point before its first move.
            _rigidBody.MoveToLocalPosition(newPosition);
            _platformState = PlatformState.InitialDelay;
        }

        /// <summary>
        /// Supplies the random stream outside the level editor, where Start does not create one.
        /// </summary>
        public void SetFGRandom(FGRandom fgRandom)
        {
            _fgRandom = fgRandom;
        }

        /// <summary>
        /// Draws the path in world space from this object to the ghost. This relies on the ghost
        /// and line renderer both being assigned.
        /// </summary>
        public void UpdateLineRendererPositions()
        {
            Vector3[] positions = GetMovementPoints(transform.position, GhostMovingPlatform.transform.position);
            movementLineRenderer.positionCount = positions.Length;
            movementLineRenderer.SetPositions(positions);
        }

        /// <summary>
        /// Start and end angles of the arc, turned a quarter when the platform has been rotated by
        /// RotateObject.
        /// </summary>
        float GetCircleStartAngle()
        {
            if (_isRotatedY)
            {
                return 90f;
            }
            else
                return 0f;
        }
        float GetCircleEndAngle()
        {
            if (_isRotatedY)
            {
                return 270f;
            }
            else
                return 180f;
        }


        /// <summary>
        /// Returns world points for the path line. A Line path gives just the two ends. A curved
        /// path gives GeomUtils' 2D points laid on the XZ plane, rotated by the placeable's
        /// rotation and centred on the midpoint. A 10-unit move gives radius 5.
        /// </summary>
        private Vector3[] GetMovementPoints(Vector3 startPos, Vector3 endPos)
        {
            float radius = Vector3.Distance(startPos, endPos) / 2f;
            float ellipseY = _ellipseSmallRadiusPercent * radius;
            Vector2[] points = null;


            switch (_movementPath)
            {
                case PlatformPath.Line:
                    return new Vector3[] { startPos, endPos };
                case PlatformPath.Circle:
                    points = GeomUtils.PointsInCircle(radius, _circularRendererPoints);
                    break;
                case PlatformPath.SemiCircle:
                    points = GeomUtils.PointsInCircleArc(radius, _circularRendererPoints
                        , GetCircleEndAngle(), GetCircleStartAngle());
                    break;
                case PlatformPath.Ellipse:
                    // When rotated, the radii swap so the long axis of the ellipse follows the
                    // rotated move direction.
                    points = GeomUtils.PointsInOval(_isRotatedY ? ellipseY : radius, _isRotatedY ? radius : ellipseY, _circularRendererPoints);
                    break;
                case PlatformPath.SemiEllipse:
                    points = GeomUtils.PointsInOvalArc(_isRotatedY ? ellipseY : radius, _isRotatedY ? radius : ellipseY, _circularRendererPoints
                        , GetCircleEndAngle(), GetCircleStartAngle());
                    break;
            }

            Vector3 startOffset = ((endPos - startPos) / 2f) + startPos;
            Vector3[] new3DPoints = new Vector3[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                new3DPoints[i] = (_placeableObject.transform.rotation * new Vector3(points[i].x, 0f, points[i].y));
                new3DPoints[i] += startOffset;
            }
            return new3DPoints;
        }

        /// <summary>
        /// Progress is clamped first, so overshoot at the end of a move stays on the target.
        /// </summary>
        private Vector3 GetLerpedPos(Vector3 startPosition, Vector3 endPosition, float elapsed)
        {
            elapsed = Mathf.Clamp01(elapsed);

            if (_movementPath == PlatformPath.Line)
            {
                return Vector3.Lerp(startPosition, endPosition, elapsed);
            }
            else
                return GetCircularLerpedPos(startPosition, endPosition, elapsed);
        }
        /// <summary>
        /// Turns 0..1 progress into a point on the arc around the midpoint of the two positions.
        /// The sweep direction is flipped when the ghost's local x and z have opposite signs. It is
        /// also flipped when the start is exactly the zero vector, which is usually the case for
        /// the return move. The point is not rotated.
        /// </summary>
        private Vector3 GetCircularLerpedPos(Vector3 startPosition, Vector3 endPosition, float elapsed)
        {
            // object.Equals on Vector3 is an exact comparison, so only a start of exactly zero
            // counts.
            bool isStartVectorZero = object.Equals(startPosition, Vector3.zero);
            bool isGhostPositionNegative= Mathf.Sign(GhostMovingPlatform.transform.localPosition.x) * Mathf.Sign(GhostMovingPlatform.transform.localPosition.z) < 0f;
            bool isSemiCircle = _movementPath == PlatformPath.SemiCircle || _movementPath == PlatformPath.SemiEllipse;


            elapsed = Mathf.Clamp01(elapsed);
            elapsed = isGhostPositionNegative ? 1 - elapsed : elapsed;

            float currentRadians = 0f;
            if(isSemiCircle)
            {
                // Semicircles sweep in one fixed angular order and reverse progress for the zero
                // start. Full paths instead swap which angle is the start.
                elapsed = isStartVectorZero ? 1 - elapsed : elapsed;
                currentRadians = Mathf.LerpAngle(GetCircleStartAngle(), GetCircleEndAngle(), elapsed);
            }
            else
            {
                currentRadians = Mathf.LerpAngle(isStartVectorZero ? GetCircleEndAngle() : GetCircleStartAngle(),
                isStartVectorZero ? GetCircleStartAngle() : GetCircleEndAngle(), elapsed);

            }

            float radius = Vector3.Distance(startPosition, endPosition) / 2f;
            float ellipseY = _ellipseSmallRadiusPercent * radius;
            Vector3 startOffset = startPosition + ((endPosition - startPosition) / 2f);
            Vector2 point = new Vector2();
            switch (_movementPath)
            {
                case PlatformPath.SemiCircle:
                case PlatformPath.Circle:
                    point = GeomUtils.PointInCircle(radius, currentRadians);
                    break;
                case PlatformPath.SemiEllipse:
                case PlatformPath.Ellipse:
                    point = GeomUtils.PointInOval(radius, ellipseY, currentRadians);
                    break;
                default:
                    GDbg.DebugLogError("LevelEditorCommonMovingPlatform unsuported path type for " + _movementPath.ToString() + " in " + name);
                    break;
            }
            // 2D x and y become local x and z, so curved motion always stays in the horizontal
            // plane.
            Vector3 new3DPoint = new Vector3(point.x, 0f, point.y);
            return new3DPoint + startOffset;

        }

        /// <summary>
        /// Shows or hides the painting helpers. When shown, it re-registers the placeable's
        /// colliders so the scaled placement collider counts for placement checks. The shadow
        /// projector is refreshed either way.
        /// </summary>
        public void EnableGhost(bool active)
        {
            if (Helpers.IsNull(GhostMovingPlatform))
                return;

            GhostMovingPlatform.SetActive(active);
            movementLineRenderer.gameObject.SetActive(active);
            ScalePlacementCollider(active);

            RefreshOutline();

            if (Helpers.IsNotNull(_placeableObject) & active)
            {
                _placeableObject.ProcessColliders(null);
                LevelEditorPlaceableObject.RegisterAllCollidersForPlaceable(_placeableObject);
                _placeableObject.OnApplicationStateChanged();
            }

            LevelEditorShadowProjector projector = LevelEditorManager.Instance.ShadowProjector;
            if (Helpers.IsNotNull(projector))
            {
                projector.OnSelectedPlaceableObjectChanged(_placeableObject);
            }
        }

        /// <summary>
        /// Moves the ghost, then updates everything that depends on it: line, collider, line
        /// colour, object and rail rotation, bounds and shadow. Needs the placeable object and the
        /// outline manager.
        /// </summary>
        public void UpdateMovingPlatformPosition(Vector3 position, bool worldPosition = true)
        {
            if (worldPosition)
            {
                GhostMovingPlatform.transform.position = position;
            }
            else
            {
                GhostMovingPlatform.transform.localPosition = position;
            }

            UpdateLineRendererPositions();

            ScalePlacementCollider(true);

            SetMovementLineColour(_placeableObject.IsInValidPosition() ? LevelEditorOutlineManager.Instance.ColorInHandAndValid : LevelEditorOutlineManager.Instance.ColorInHandAndInvalid);

            if (paintableAxis == MovingPlatformAxis.XZ)
            {
                bool correctlyOriented = Mathf.Abs(GhostMovingPlatform.transform.localPosition.z) > Mathf.Abs(GhostMovingPlatform.transform.localPosition.x);
                // The object's current turn is read from its local Y angle, so a rotation is
                // applied only when the wanted orientation differs.
                bool currentlyOriented = transform.localEulerAngles.y > Mathf.Epsilon;
                if (correctlyOriented && !currentlyOriented)
                {
                    RotateObject(90f);
                    RotateRail(90f);
                }
                else if (!correctlyOriented && currentlyOriented)
                {
                    RotateObject(0f);
                    RotateRail(0f);
                }
            }
            else if (paintableAxis == MovingPlatformAxis.XY)
            {
                // In the XY plane only the rail turns, to 90 when |y| exceeds |x|.
                bool zGreaterThanX = Mathf.Abs(GhostMovingPlatform.transform.localPosition.y) > Mathf.Abs(GhostMovingPlatform.transform.localPosition.x);
                if (zGreaterThanX)
                {
                    RotateRail(90);
                }
                else
                {
                    RotateRail(0);
                }
            }

            _placeableObject.BuildColliderBounds();
            LevelEditorManager.Instance.ShadowProjector.OnSelectedResized();
        }

        /// <summary>
        /// Redraws and recolours the path line when it exists. Called from the MovementPath setter.
        /// </summary>
        public void UpdateLineRenderer()
        {
            if (Helpers.IsNotNull(movementLineRenderer))
            {
                UpdateLineRendererPositions();
                SetMovementLineColour(_placeableObject.IsInValidPosition() ? LevelEditorOutlineManager.Instance.ColorInHandAndValid : LevelEditorOutlineManager.Instance.ColorInHandAndInvalid);
            }
        }

        /// <summary>
        /// While painting, the placement collider is centred halfway to the ghost and stretched to
        /// span the move plus the moving part. Ghost at (8,0,-4) with a 2×1×2 box gives centre
        /// (4,0,-2) and size (10, startY, 6). Otherwise it returns to its starting size and
        /// position.
        /// </summary>
        private void ScalePlacementCollider(bool ghostActive = true)
        {
            if (Helpers.IsNotNull(placementColToScale))
            {
                if (ghostActive)
                {
                    Vector3 responsibleAxis = GhostMovingPlatform.transform.localPosition;
                    placementColToScale.transform.localPosition = responsibleAxis / 2f;

                    Vector3 colliderSize = GetColliderSize();
                    switch (paintableAxis)
                    {
                        case MovingPlatformAxis.XZ:
                            responsibleAxis.x = Mathf.Abs(responsibleAxis.x) + colliderSize.x;
                            responsibleAxis.z = Mathf.Abs(responsibleAxis.z) + colliderSize.z;
                            placementColToScale.size = new Vector3(responsibleAxis.x, _placementColliderStartingSize.y, responsibleAxis.z);
                            break;
                        case MovingPlatformAxis.XY:
                            responsibleAxis.x = Mathf.Abs(responsibleAxis.x) + colliderSize.x;
                            responsibleAxis.y = Mathf.Abs(responsibleAxis.y) + colliderSize.y;
                            placementColToScale.size = new Vector3(responsibleAxis.x, responsibleAxis.y, _placementColliderStartingSize.z);
                            break;
                    }
                    
                }
                else
                {
                    placementColToScale.transform.localPosition = Vector3.zero;
                    placementColToScale.size = new Vector3(_placementColliderStartingSize.x, _placementColliderStartingSize.y, _placementColliderStartingSize.z);
                }
            }
        }

        public bool IsGhostPositionValid()
        {
            return !_placeableObject.SpawnBounceActive && _placeableObject.IsInValidPosition();
        }

        /// <summary>
        /// Approximate extents of the moving collider. A capsule is treated as upright, using its
        /// radius and height. Unsupported collider types count as zero size.
        /// </summary>
        public Vector3 GetColliderSize()
        {
            switch (movingObjectCollider)
            {
                case BoxCollider box:
                    return box.size;
                case CapsuleCollider capsule:
                    return new Vector3(capsule.radius * 2, capsule.height, capsule.radius * 2);
                case MeshCollider mesh:
                    return new Vector3(mesh.sharedMesh.bounds.size.x, mesh.sharedMesh.bounds.size.y, mesh.sharedMesh.bounds.size.z);
                default:
                    return Vector3.zero;
            }
        }



        /// <summary>
        /// Writes the colour to material index 0 through _mpb, which SetupObject must have created
        /// first.
        /// </summary>
        private void SetMovementLineColour(Color colour)
        {
            movementLineRenderer.GetPropertyBlock(_mpb);
            _mpb.SetColor("_Color", colour);
            movementLineRenderer.SetPropertyBlock(_mpb, 0);
        }

        private static readonly int WorldScale = Shader.PropertyToID("_WorldScale");

        /// <summary>
        /// Applies the Y turn to both the object and the ghost, and records whether it is turned
        /// for the arc angle choice.
        /// </summary>
        private void RotateObject(float eulerAngle)
        {

            _isRotatedY = !Mathf.Approximately(eulerAngle, 0f);
            Vector3 newEuler = new Vector3(transform.localEulerAngles.x, eulerAngle, transform.localEulerAngles.z);
            transform.localEulerAngles = newEuler;


            GhostMovingPlatform.transform.localEulerAngles = new Vector3(GhostMovingPlatform.transform.localEulerAngles.x, eulerAngle, GhostMovingPlatform.transform.localEulerAngles.z);
        }

        /// <summary>
        /// In XZ the rail turns about Y with an extra 90 degrees. In XY it turns about X.
        /// </summary>
        private void RotateRail(float eulerAngle)
        {
            if (Helpers.IsNotNull(railRenderer))
            {
                switch (paintableAxis)
                {
                    case MovingPlatformAxis.XZ:
                        railRenderer.transform.localEulerAngles = new Vector3(railRenderer.transform.localEulerAngles.x, eulerAngle + 90f, railRenderer.transform.localEulerAngles.z);
                        break;
                    case MovingPlatformAxis.XY:
                        railRenderer.transform.localEulerAngles = new Vector3(eulerAngle, railRenderer.transform.localEulerAngles.y, railRenderer.transform.localEulerAngles.z);
                        break;
                }
            }
        }

        /// <summary>
        /// Fixes the painted ghost position as the endpoint and recomputes durations from it. Any
        /// random factor from HandleRandomisation is lost here.
        /// </summary>
        public void PlaceEndPointAndCalculateSpeed()
        {
            if (paintableMovingPlatform)
            {
                _endpoint = GhostMovingPlatform.transform.localPosition;
            }

            float distance = (TransformedRelativeEndpoint - transform.localPosition).magnitude;
            _extendDuration = distance / (_extendSpeed * _speedMultiplier);
            _returnDuration = distance / (_returnSpeed * _speedMultiplier);

            if (_movingObjectAudioComponent != null)
            {
                // Audio gets the whole part of the speed factor: 1.5 gives 1.
                _movingObjectAudioComponent.AudioParamValue = Mathf.Floor(_speedMultiplier);
            }
        }

        /// <summary>
        /// Shows the rail when active, otherwise shows the path line if the ghost is active. When
        /// active, the rail sits at the midpoint and its _WorldScale z grows with the longer
        /// painted component. Endpoint (12,0,4) gives half (6,0,2) and a scale of 1 + 6/2 = 4.
        /// </summary>
        public void PositionAndScaleRail(bool active)
        {
            if (Helpers.IsNotNull(railRenderer))
            {
                // True when the rail's visibility is about to change. The outline is then rebuilt
                // for the new renderer set.
                bool isWhileRemoving = !(railRenderer.gameObject.activeInHierarchy == active);
                railRenderer.gameObject.SetActive(active);
                if (isWhileRemoving)
                {
                    RefreshOutline();
                }

                movementLineRenderer.gameObject.SetActive(!active && GhostMovingPlatform.gameObject.activeInHierarchy);
                if (active)
                {
                    railRenderer.transform.localPosition = _endpoint / 2f;

                    Vector3 previewScale = _endpoint / 2f;
                    var firstAxis = true;
                    railRenderer.GetPropertyBlock(_mpb);
                    switch (paintableAxis)
                    {
                        case MovingPlatformAxis.XZ:
                            firstAxis = Mathf.Abs(previewScale.x) > Mathf.Abs(previewScale.z);
                            _mpb.SetVector(WorldScale, new Vector3(1, 1f, firstAxis ? 1 + Mathf.Abs(previewScale.x) / 2f : (1 + Mathf.Abs(previewScale.z) / 2f)));
                            break;
                        case MovingPlatformAxis.XY:
                            firstAxis = Mathf.Abs(previewScale.x) > Mathf.Abs(previewScale.y);
                            _mpb.SetVector(WorldScale, new Vector3(1, 1f, firstAxis ? 1 + Mathf.Abs(previewScale.x) / 2f : (1 + Mathf.Abs(previewScale.y) / 2f)));
                            break;
                    }
                    railRenderer.SetPropertyBlock(_mpb, 0);

                    ScaleRailBounds(firstAxis, paintableAxis);
                    ScaleMagnetism(_mpb.GetVector(WorldScale));
                }
            }
        }

        /// <summary>
        /// Stretches the rail mesh bounds along the painted axis to the endpoint length, but only
        /// when that makes them bigger, so they never shrink. This edits the shared mesh, so every
        /// renderer using that mesh sees it.
        /// </summary>
        private void ScaleRailBounds(bool firstAxis, MovingPlatformAxis axis)
        {
            MeshFilter meshFilter = railRenderer.GetComponent<MeshFilter>();
            Bounds bounds = meshFilter.sharedMesh.bounds;

            switch (axis)
            {
                case MovingPlatformAxis.XZ:
                    bounds.size = new Vector3(bounds.size.x, bounds.size.y, firstAxis ? Mathf.Abs(_endpoint.x) : Mathf.Abs(_endpoint.z));
                    break;
                case MovingPlatformAxis.XY:
                    bounds.size = new Vector3(bounds.size.x, firstAxis ? Mathf.Abs(_endpoint.x) : Mathf.Abs(_endpoint.y), bounds.size.z);
                    break;
            }

            if (bounds.size.magnitude > meshFilter.sharedMesh.bounds.size.magnitude)
            {
                meshFilter.sharedMesh.bounds = bounds;
            }
        }

        /// <summary>
        /// Moves the snap plane onto the rail and sizes it from the _WorldScale vector. With the
        /// vector set above, the width is 1 and the height is the rail's z scale.
        /// </summary>
        private void ScaleMagnetism(Vector3 scale)
        {
            if (Helpers.IsNotNull(snappablePlane))
            {
                if (Helpers.IsNotNull(railRenderer))
                {
                    snappablePlane.transform.position = railRenderer.transform.position;
                }
                snappablePlane.Width = scale.x;
                snappablePlane.Height = scale.z;
            }
        }

        public void SetTriggerable(bool triggerableOnce)
        {
            _triggerOnce = triggerableOnce; 
        }

        /// <summary>
        /// Index 0 feeds StartDelay when unique delays are on, index 1 feeds EndDelay. Any other
        /// index is ignored.
        /// </summary>
        public void SetTime(float time, int sequenceIndex)
        {
            if(sequenceIndex == 0)
                sequenceStartDelay = time;
            else if (sequenceIndex == 1)
                sequenceEndDelay = time;
        }

        /// <summary>
        /// Only paintable platforms save the endpoint offset, as three floats x, y, z.
        /// </summary>
        public override void Write(UGCObjectDataSchema schema)
        {
            base.Write(schema);

            if (paintableMovingPlatform)
            {
                schema.LocalEndPosition = new float[] { _endpoint.x, _endpoint.y, _endpoint.z };
            }
        }

        /// <summary>
        /// Expects LocalEndPosition to hold at least three values for paintable platforms. The
        /// order matters: the ghost is placed first, then the endpoint and durations are taken from
        /// it.
        /// </summary>
        public override void Read(UGCObjectDataSchema schema)
        {
            base.Read(schema);

            if (paintableMovingPlatform)
            {
                var values = schema.LocalEndPosition;
                var end = new Vector3(values[0], values[1], values[2]);

                UpdateMovingPlatformPosition(end, false);
                UpdateLineRendererPositions();
                PlaceEndPointAndCalculateSpeed();

                // Both helpers are turned on here, but PositionAndScaleRail(true) below hides the
                // path line again once the rail is shown.
                GhostMovingPlatform.SetActive(true);
                movementLineRenderer.gameObject.SetActive(true);

                // Marks the object as already placed, so a later SetupObject skips first-placement
                // hiding.
                FirstTimePlacement = false;

                if (Helpers.IsNotNull(railRenderer))
                {
                    PositionAndScaleRail(true);
                }
            }
        }

        /// <summary>
        /// Outlines the object only when its spawn bounce is not playing. The path line is coloured
        /// either way while a placeable exists.
        /// </summary>
        public void SetOutlinePlacementState(bool valid)
        {
            Color outlineColor = valid ? LevelEditorOutlineManager.Instance.ColorInHandAndValid : LevelEditorOutlineManager.Instance.ColorInHandAndInvalid;
            if (Helpers.IsNotNull(_placeableObject))
            {
                _placeableObject.SetOutlined(!_placeableObject.SpawnBounceActive, outlineColor);
                SetMovementLineColour(outlineColor);
            }
        }

        /// <summary>
        /// Rebuilds the outline after ghost or rail visibility changes: it clears it, re-caches
        /// only enabled renderers, then restores the earlier colour if there was one.
        /// </summary>
        private void RefreshOutline()
        {
            if (Helpers.IsNull(LevelEditorOutlineManager.Instance))
                return;

            bool hasOutline = LevelEditorOutlineManager.Instance.IsOutlineEnabled(_placeableObject.gameObject, out var outlineColor);

            _placeableObject.SetOutlined(false);
            _placeableObject.CacheOutlineRenderersEnabledOnly();
            if (hasOutline)
            {
                _placeableObject.SetOutlined(true, outlineColor);
            }
        }

        public void SetMesh(MeshFilter meshFilter, Mesh mesh)
        {
            meshFilter.mesh = mesh;
        }

        /// <summary>
        /// Paintable platforms show a resize handle at the ghost's offset on hover, and remove it
        /// on hover off.
        /// </summary>
        public void OnObjectHover()
        {
            if (paintableMovingPlatform)
            {
                LevelEditorWorldSpaceUIManager.Instance.CreateObjectWorldSpaceUI(LevelEditorWorldSpaceUI.WorldSpaceUIType.Resize, null, this, WorldUIResizeOffsetNoRotation, true);
            }
        }

        public void OnObjectHoverOff()
        {
            if (paintableMovingPlatform)
            {
                LevelEditorWorldSpaceUIManager.Instance.RemoveWorldSpaceUIForObject(null, this, null, LevelEditorWorldSpaceUI.WorldSpaceUIType.Resize);
            }
        }

        /// <summary>
        /// Selection and deselection toggle the same resize handle with opposite flags. Deselection
        /// also hides the height helper.
        /// </summary>
        public void OnObjectSelected()
        {
            if (paintableMovingPlatform)
            {
                LevelEditorWorldSpaceUIManager.Instance.ToggleWorldSpaceUI(this, false, LevelEditorWorldSpaceUI.WorldSpaceUIType.Resize);
            }
        }

        public void OnObjectDeselected()
        {
            if (paintableMovingPlatform)
            {
                LevelEditorManager.Instance.HideHeightHelper();
                LevelEditorWorldSpaceUIManager.Instance.ToggleWorldSpaceUI(this, true, LevelEditorWorldSpaceUI.WorldSpaceUIType.Resize);

            }
        }

        /// <summary>
        /// Clicking the resize handle enters painter mode, but only when the editor is in the
        /// reticle state. It records the change, selects the object and starts the placement audio.
        /// The handle is then removed in every case, and the rail is hidden so the path line shows.
        /// </summary>
        public void OnUIInteracted(LevelEditorWorldSpaceUI uiSelected)
        {
            if (paintableMovingPlatform)
            {
                LevelEditorStateReticle reticle = LevelEditorManager.Instance.CurrentState as LevelEditorStateReticle;

                if (reticle != null)
                {
                    LevelEditorManager.Instance.ObjectChange(_placeableObject, ChangeType.Resized, RecordType.Resized);
                    reticle.CurrentMovingPlatform = this;
                    _placeableObject.SelectObject();
                    reticle.SetReticleMode(LevelEditorStateReticle.ReticleMode.MovingPlatformPainter);
                    reticle.SetMovingPlatformDirections(_placeableObject.transform);
                    Broadcaster.Instance.RaiseEvent(new StartDynamicItemPlacementAudioEvent());
                }

                LevelEditorWorldSpaceUIManager.Instance.RemoveWorldSpaceUIForObject(null, this, null, LevelEditorWorldSpaceUI.WorldSpaceUIType.Resize);
                PositionAndScaleRail(false);
            }
        }

        /// <summary>
        /// Lets an editor-play platform finish an extend or return, or keep running Ended, after it
        /// is no longer active. Delay states do not advance. Paintable platforms and those without
        /// _moveToEndOnDisable never qualify.
        /// </summary>
        private bool KeepMovingUntilFinished()
        {
            return LevelEditorManager.Instance != null &&
                   !paintableMovingPlatform &&
                   _platformState != PlatformState.StartDelay &&
                   _platformState != PlatformState.InitialDelay &&
                   _platformState != PlatformState.EndDelay &&
                   LevelEditorManager.Instance.IsInPlayState() &&
                   _moveToEndOnDisable;
        }

        /// <summary>
        /// Preview resets the platform to its start before base preview begins, and hides the
        /// painting helpers.
        /// </summary>
        public override void Preview()
        {
            EndActiveObject();
            base.Preview();
            EnableGhost(false);
        }

        /// <summary>
        /// Restarts motion from the start so parameter edits show at once. It skips objects not set
        /// up or not active in the hierarchy.
        /// </summary>
        public override void PreviewValueChanged()
        {
            if(!_hasSetup || !gameObject.activeInHierarchy)
                return;
            
            EndActiveObject();
            ResetActiveObjectPreview();
            StartActiveObject(true);
        }

        /// <summary>
        /// Painting helpers are shown again before the base class ends the preview.
        /// </summary>
        public override void EndPreview()
        {
            EnableGhost(true);
            base.EndPreview();
        }
    }
}
