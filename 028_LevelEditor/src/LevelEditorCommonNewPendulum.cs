/*
 * Swings a rigidbody about its own right axis as a sine of elapsed simulation time, after first
 * waiting out a start delay. Running time starts at minus the delay and advances in FixedUpdate.
 * Once positive, it becomes an angle of up to _maxOscillationAngle, applied with MoveRotation on
 * top of the stored rotations. Compound-movement and preview setters change the delay, direction
 * and speed multiplier, and a speed change rescales running time so the swing does not jump. With
 * FMOD enabled, one-shot sounds play near each end of the swing and as it passes the centre, when
 * the listener is close enough.
 */
using FG.Common;
using System.Diagnostics;
using UnityEngine;
using Albenia.Framework;
using Debug = UnityEngine.Debug;
using MIVAREX.Utility;

[RequireComponent(typeof(Rigidbody))]
public class LevelEditorCommonNewPendulum : LevelEditorActiveObjectBase, 
    ICompoundMovePatternRotator, 
    IParameterStartDelayResponder, 
    IParameterRotateSpeedResponder,
    IParameterMeshSwapResponder,
    IParameterPreviewResponder
{
    /// <summary>
    /// Signed speed used in the phase: frequency times the preview multiplier, negated when
    /// rotation is inverted.
    /// </summary>
    private float _frequencySpeed => _frequency * _speedMultiplier * (_invertRotation ? -1f : 1f);
    /// <summary>
    /// Sine of the current phase, in the range -1 to 1; also passed to ProcessAudio.
    /// </summary>
    public float CurrentSwingPhase { get; private set; }
    /// <summary>
    /// Phase magnitude beyond which the swing counts as being at an end for the mechanical sound.
    /// </summary>
    private const float _proportionLimitThreshold = .95f;

    [SerializeField] private bool _partOfACompound = false;
    [SerializeField] private float _maxOscillationAngle = 60;
    [SerializeField] private float _frequency = 1; // Hz

    [SerializeField] private float _delayMin = 1;
    [SerializeField] private float _delayMax = 1;

    [SerializeField] private Transform _transformOverride = null;

    [SerializeField, AudioEvent] private string _mechaAudioEvent = null;
    [SerializeField, AudioEvent] private string _whooshAudioEvent = null;
    [SerializeField] private float _maxDistanceToListenerToPlaySound = 60.0f;
    [SerializeField] private float _maxDistanceToListenerToEnableMixing = 0.0f;

    [SerializeField] private float _compoundRotationDelay = .5f;
    [SerializeField] private float _compoundRotationRangeDelay = 1.5f;
    /// <summary>
    /// Negative while the start delay is pending; the swing begins once it passes zero.
    /// </summary>
    private float _runningTime = 0f;
    private float _speedMultiplier = 1f;

    private bool _contributingToMixing;
    private float _lastProportion = 0;
    private float _maxDistanceToListenerToPlaySoundSqr;
    private float _maxDistanceToListenerToEnableMixingSqr;
    private Rigidbody _pendulumRb;
    private bool _generateRandomSetup = false;
    [SerializeField] private bool _invertRotation = false;
    private float _delay;
    
    /// <summary>
    /// _initialRot holds the root's local rotation, and _rotationOffset this object's local
    /// rotation at Awake; both are applied beneath the swing angle.
    /// </summary>
    private Quaternion _initialRot;
    private Quaternion _rotationOffset;

    private Rigidbody PendulumRb 
    { 
        get
        {
            if(Helpers.IsNull(_pendulumRb))
            {
                _pendulumRb = GetComponent<Rigidbody>();
            }

            return _pendulumRb;
        }
    }

    /// <summary>
    /// Running time starts at minus a delay drawn between _delayMin and _delayMax, so the swing
    /// waits that long.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        StoreInitialRotation();
        _rotationOffset = transform.localRotation; 
        _delay = UnityEngine.Random.Range(_delayMin, _delayMax);
        _runningTime = -_delay;
    }

    protected override void Start()
    {
        base.Start();
        _contributingToMixing = false;
        _lastProportion = 0.0f;

        if (_maxDistanceToListenerToPlaySound < _maxDistanceToListenerToEnableMixing)
        {
            GDbg.DebugLogError("[COMMON_NewPendulum.Start] ERROR: _maxDistanceToListenerToPlaySound should be >= _maxDistanceToListenerToEnableMixing. It makes no sense than the audio mixing is enabled at a distance in which the audio is not played");
        }

        if(_transformOverride == null)
        {
            _transformOverride = CachedTransform;
        }

        // Squared so they can be compared with sqrMagnitude without a square root.
        _maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound * _maxDistanceToListenerToPlaySound;
        _maxDistanceToListenerToEnableMixingSqr = _maxDistanceToListenerToEnableMixing * _maxDistanceToListenerToEnableMixing;

        StoreInitialRotation();
    }
    
    private void StoreInitialRotation()
    {
        if(Helpers.IsNotNull(PendulumRb))
        {
            // Reads the rotation of the hierarchy root, not of this object.
            _initialRot = PendulumRb.transform.root.localRotation;
        }
    }

    private void FixedUpdate()
    {
        if (GameState == null) return;
        if (!IsObjectCurrentlyActiveAndGamePlaying()) return;
        _runningTime += GameState.SimulationFixedDeltaTime;

        if (_runningTime <= 0f) return;

        UpdateRotationByTime(_runningTime);
    }

    private void UpdateRotationByTime(float time)
    {
        // For example, with frequency 1 and multiplier 1, t = 1 gives a phase of π/2 and a sine of
        // 1, which is the full _maxOscillationAngle; one whole back-and-forth takes until t = 4.
        float phase = time * _frequencySpeed * (float)System.Math.PI * 0.5f;
        CurrentSwingPhase = Mathf.Sin(phase);
        float rotZ = _maxOscillationAngle * CurrentSwingPhase;
    
        // The axis is the object's current right axis in world space, and the swing is applied
        // before the initial and offset rotations.
        Quaternion desiredTransform = Quaternion.AngleAxis(rotZ, transform.right);
      
        desiredTransform *= _initialRot * _rotationOffset;
        RotateTo(desiredTransform);
        ProcessAudio(CurrentSwingPhase); // We don't normalize for the audio so it plays the events correctly
    }

    /// <summary>
    /// Calls to this method compile away unless FMOD_ENABLED is defined.
    /// </summary>
    [Conditional("FMOD_ENABLED")]
    private void ProcessAudio(float proportion)
    {
        if (!AudioManager.CanLevelElementPlayAudio())
            return;

        float sqrDistanceTo = (Singleton<AudioManager>.Instance.Listener.transform.position - transform.position).sqrMagnitude;
        // The mechanical sound plays on the step where the phase drops back below 0.95 in
        // magnitude, just after an end of the swing.
        if ((_lastProportion >= _proportionLimitThreshold && proportion < _proportionLimitThreshold) || 
            (_lastProportion <= -_proportionLimitThreshold && proportion > -_proportionLimitThreshold)) // we've reached the limit
        {
            if (!string.IsNullOrEmpty(_mechaAudioEvent) && sqrDistanceTo <= _maxDistanceToListenerToPlaySoundSqr)
                AudioManager.PlayOneShotAttached(_mechaAudioEvent, _transformOverride.gameObject);
        }

        // The whoosh plays when the phase changes sign, as the pendulum passes the centre.
        if ((proportion >= 0 && _lastProportion < 0) || (proportion < 0 && _lastProportion >= 0))
        {
            if (!string.IsNullOrEmpty(_whooshAudioEvent) && sqrDistanceTo <= _maxDistanceToListenerToPlaySoundSqr)
                AudioManager.PlayOneShotAttached(_whooshAudioEvent, _transformOverride.gameObject);
        }
        
        _lastProportion = proportion;
    }

    public override void StartActiveObject(bool newState)
    {
        base.StartActiveObject(newState);
        if (newState)
        {
            GenerateRandomValues();
        }
    }

    private void GenerateRandomValues()
    {
        // When random setup is on, a generator with a random seed is handed to the compound
        // movement pattern to randomize this pendulum's setup.
        if (_generateRandomSetup)
        {
            FGRandom fgRandom = FGRandom.Create(0, UnityEngine.Random.Range(int.MinValue, int.MaxValue));
            CompoundMovePatternBehaviour.SetRandomSetup(this, fgRandom);
        }
    }

    public override void ResetActiveObject()
    {
        if(!gameObject.activeInHierarchy)
        {
            return;
        }

        // Restores the placed pose and restarts the delay.
        transform.SetPositionAndRotation(GetPlacedPosition(), GetPlacedRotation());
        _runningTime = -_delay;
    }

    public override void OnPlaced(Vector3 position)
    {
        base.OnPlaced(position);
        StoreInitialRotation();
    }

    private void AdjustRunningTimeForPreview(float previousMultiplier, float newMultiplier)
    {
        // Keeps running time times multiplier constant so the phase does not jump: 2 seconds at ×1
        // becomes 1 second at ×2.
        var multiplierDifference = previousMultiplier / newMultiplier;

        _runningTime *= multiplierDifference;
    }

    #region Compound Movement
    public void SetInvertedRotation(bool isInverted)
    {
        _invertRotation = isInverted;
    }
    
    public void SetRotationOffset(float offset)
    {
        // Maps -90 to 90 onto 0 to 1: an offset of 0 gives 0.5, which is a delay of 0.75 with the
        // default 1.5 range.
        offset = (Mathf.Clamp(offset, -90, 90) + 90) / 180;
        SetStartDelay(offset * _compoundRotationRangeDelay);
    }

    public void SetRotationOffset(float indexOffset, int index)
    {
        // Each compound member starts _compoundRotationDelay later than the one before it; index 3
        // gives 1.5 seconds with the default 0.5.
        SetStartDelay(_compoundRotationDelay * index);
    }

    public void SetRandomSetup(bool isRandomSetup)
    {
        _generateRandomSetup = isRandomSetup;
    }

    public void SetStartDelay(float startDelay)
    {
        // Negative delays become 0. Min and max are set equal so later random draws return this
        // same delay, and running time restarts at minus the delay.
        _delay = Mathf.Clamp(startDelay, 0, float.MaxValue);

        _delayMin = _delay;
        _delayMax = _delay;

        _runningTime = -_delay;
    }
    #endregion    
    
    #region Preview Methods
    public void SetRotationSpeed(float multiplier)
    {
        AdjustRunningTimeForPreview(_speedMultiplier, multiplier);
        _speedMultiplier = multiplier;
    }
    
    public void SetMesh(MeshFilter meshFilter, Mesh mesh)
    {
        meshFilter.mesh = mesh;
    }

    public override void Preview()
    {
        base.Preview();
        GenerateRandomValues();
        StoreInitialRotation();
    }

    public override void EndPreview()
    {
        base.EndPreview();
        // Time 0 gives phase 0, the unswung pose.
        UpdateRotationByTime(0);
        _runningTime = -_delay;
    }

    public override void ResetActiveObjectPreview()
    {
        base.ResetActiveObjectPreview();
        UpdateRotationByTime(0);
    }
    #endregion
 
    private void RotateTo(Quaternion rot)
    {
        if (Helpers.IsNotNull(PendulumRb))
        {
            // Normalized before MoveRotation so the rigidbody receives a unit quaternion.
            PendulumRb.MoveRotation(rot.normalized);
        }
    }
}
