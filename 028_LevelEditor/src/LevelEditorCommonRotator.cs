/*
 * Spins a level-editor rigidbody each physics step by a per-axis degrees-per-second speed, scaled
 * by a parameter multiplier, an optional round-progress scaler and an invert flag. A start delay
 * is consumed step by step before rotation begins. In the level editor and in preview, a start
 * offset turns the object along the signs of its rotation axes. Randomisation can scale the speed
 * and reverse the direction, and mirrored visuals stay consistent by resetting child scales to
 * stored defaults and flipping them when rotation is inverted.
 */
using System;
using UnityEngine;
using FG.Common;
using FG.Common.Fraggle;
using MIVAREX.Utility;
using Albenia.Framework;
using Levels.Obstacles;
using RewiredConsts;


[Serializable]
public class LevelEditorCommonRotator : LevelEditorActiveObjectBase, IButtonActivatable, ICompoundMovePatternRotator, IParameterRotateSpeedResponder, IParameterStartDelayResponder, IParameterPreviewResponder
{
    /// <summary>
    /// Degrees per second about each axis, before the multiplier; its per-axis signs also pick the
    /// start-offset direction and which scale axis FlipVisualTransforms mirrors.
    /// </summary>
    [SerializeField] private Vector3 _rotationSpeed;
    /// <summary>
    /// _rotationSpeed times the speed multiplier; it stays zero until SetRotationSpeed runs.
    /// </summary>
    private Vector3 _multipliedRotationSpeed;
    private float _delay;
    [SerializeField] private bool _randomiseRotationDirection;
    [SerializeField] private bool _invertRotation;
    /// <summary>
    /// Child transforms mirrored to match reversed rotation; _defaultFlipScales holds their
    /// unflipped scales, index for index.
    /// </summary>
    [SerializeField] private Transform[] _transformsToFlip;
    [SerializeField] private Vector3[] _defaultFlipScales;
    [SerializeField] private LevelEditorCommonRoundProgressValueScaler _speedScaler;
    private Rigidbody _rigidbody;
    private Quaternion _localRotation;
    private float _fixedDeltaTime;
    private Vector3 _appliedRotationSpeed;
    [SerializeField] private float _startRotationOffset = 0f;
    private float _elapsedDelay = 0f;
    /// <summary>
    /// Range for the random speed factor in HandleRandomisation; the default 1..1 leaves the speed
    /// unchanged.
    /// </summary>
    [SerializeField] private Util.FloatRange _minMaxScaler = new Util.FloatRange(1f, 1f);
    private bool _generateRandomSetup = false;
    [SerializeField] private bool _waitForRoundStart = true;
    [SerializeField] private bool _syncToServer = true;

    [UnityEngine.Tooltip("This should only be set to true in objects that have different visuals, it has an unnecessary batching cost otherwise")]
    public bool InvertVisualsWithRotation = false; // Inverts visuals of a rotator instead of the rotation, useful for batch rotators
    public Vector3 RotationSpeed { get => _rotationSpeed; }
    public float StartRotationOffset
    {
        get => _startRotationOffset;
        set => _startRotationOffset = value;
    }
    public bool InvertRotation
    {
        get => _invertRotation;
        set => _invertRotation = value;
    }

    // Controls if the object is considered currently activated, so we do the comms link pulse animation
    public bool IsActivated { get => ( _multipliedRotationSpeed != Vector3.zero); }
    public bool AlwaysPulseCableOnButtonPress { get => false; }


    protected override void Awake()
    {
        base.Awake();

        UpdateVisualRotation();

        //I don't think anything will be using DisableActiveObject to spin rotators, so it shouldn't cause any problems.
        //Spinners and orbiters are not started with DisableActiveObject to keep their "preview" discernible from an enabled object (but paused)
        DisableActiveObject();
        _placedRotation = this.transform.rotation;

        if (_placeableObject.IsNotNull())
        {
            // Without a rotation speed parameter component, the multiplier is set to 1 here.
            LevelEditorRotationSpeedParameter speedParam = _placeableObject.GetComponent<LevelEditorRotationSpeedParameter>();
            if (speedParam.IsNull())
            {
                SetRotationSpeed(1f);
            }
        }
    }
    
    protected override void Start()
    {
        base.Start();
        ResetDelay();
        // FixedUpdate rotates through this Rigidbody, so one is needed on the same GameObject.
        _rigidbody = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Scales the base speed by a random factor from _minMaxScaler; that scaled speed reaches the
    /// applied speed on the next SetRotationSpeed call. When direction randomisation is on, the
    /// anticlockwise choice negates the multiplied speed and flips the visuals. Returns a text
    /// description of the result.
    /// </summary>
    public string HandleRandomisation(FGRandom rand)
    {
        float speedMultiplier = rand.Range(_minMaxScaler.Min, _minMaxScaler.Max);
        _rotationSpeed *= speedMultiplier;
        string debugMessage = string.Format($"Rotator has rotation speed: {_rotationSpeed}");

        if (_randomiseRotationDirection)
        {
            bool clockwise = rand.Range(0, 2) == 0;
            if (!clockwise)
            {
                _multipliedRotationSpeed = -_multipliedRotationSpeed;
                FlipVisualTransforms();
            }
            string dir = clockwise ? "clockwise" : "anticlockwise";
            debugMessage += ", and direction is: " + dir;
        }

        return debugMessage;
    }
    
    // Used by both compound movement patterns and the rotation speed parameter
    public void SetRotationSpeed(float multiplier)
    {
        _multipliedRotationSpeed = _rotationSpeed * multiplier;
    }

    /// <summary>
    /// The speed actually applied: the multiplied speed times the round-progress scalar (1 with no
    /// scaler), negated when rotation is inverted.
    /// </summary>
    Vector3 ModifiedRotationSpeed
    {
        get
        {
            float scale = (_speedScaler != null) ? _speedScaler.FixedUpdateScalar : 1;
            return scale * _multipliedRotationSpeed * (InvertRotation ? -1 : 1);
        }
    }
    /// <summary>
    /// Runs only while active and playing. The delay is consumed in whole fixed steps; on the step
    /// where less than one step remains, rotation covers only the leftover time. With step 0.02 and
    /// delay 0.05, two steps bring it to 0.01, the third rotates by speed * 0.01 and clears it, and
    /// later steps rotate by speed * 0.02.
    /// </summary>
    void FixedUpdate()
    {
        if (IsObjectCurrentlyActiveAndGamePlaying())
        {
            _appliedRotationSpeed = ModifiedRotationSpeed;
            _fixedDeltaTime = GameState.SimulationFixedDeltaTime;

            if (_elapsedDelay > 0)
            {
                if (_elapsedDelay >= _fixedDeltaTime)
                {
                    _elapsedDelay -= _fixedDeltaTime;
                    return;
                }

                _appliedRotationSpeed *= Mathf.Abs(_elapsedDelay - _fixedDeltaTime);
                _elapsedDelay = 0;
            }
            else
            {
                _appliedRotationSpeed *= _fixedDeltaTime;
            }
            Quaternion rot = Quaternion.Euler(_appliedRotationSpeed);
            _rigidbody.MoveRotation(_rigidbody.rotation * rot);
        }
    }
    
    /// <summary>
    /// Mirrors one scale axis per transform, chosen by the first non-zero speed axis in the order
    /// Y, X, Z: Y spin flips X scale, X spin flips Z, and Z spin flips Y. Flipping twice restores
    /// the scale.
    /// </summary>
    void FlipVisualTransforms()
    {
        foreach (Transform tr in _transformsToFlip)
        {
            Vector3 scaleToFlip = tr.localScale;
            if (_rotationSpeed.y != 0)
            {
                scaleToFlip.x = -scaleToFlip.x;
            }
            else if (_rotationSpeed.x != 0)
            {
                scaleToFlip.z = -scaleToFlip.z;
            }
            else if (_rotationSpeed.z != 0)
            {
                scaleToFlip.y = -scaleToFlip.y;
            }
                
            tr.localScale = scaleToFlip;
        }
    }

    public override void StartActiveObject(bool newState)
    {
        base.StartActiveObject(newState);
        if (FraggleCommonManager.Instance.IsInLevelEditor && newState)
        {
            CreateStartRotation();
        }
    }

    /// <summary>
    /// The generator is seeded from the GameObject's instance ID, so repeated calls on the same
    /// object reuse one sequence.
    /// </summary>
    void CreateStartRotation()
    {
        CreateObjectRotation(FGRandom.Create((uint)gameObject.GetInstanceID(), 0), true);
    }

    /// <summary>
    /// Order matters: the random setup runs first, then the current rotation is stored as the
    /// placed rotation, then the start offset is applied on top and the visuals are refreshed.
    /// </summary>
    public void CreateObjectRotation(FGRandom random, bool shouldResetDelay)
    {
        if (_generateRandomSetup)
        {
            CompoundMovePatternBehaviour.SetRandomSetup(this, random);
        }
        
        _placedRotation = transform.rotation;
        
        ApplyStartRotation();
        UpdateVisualRotation(); //For rotation offsets, have to do this or offsets are messed by flipping.
        
        if(shouldResetDelay) ResetDelay();
    }

    public override void EnableActiveObject()
    {
        base.EnableActiveObject();
        _localRotation = transform.localRotation;
        ResetDelay();
    }
    
    /// <summary>
    /// Inactive objects keep their rotation; otherwise the rotation from GetPlacedRotation is
    /// restored.
    /// </summary>
    public override void ResetActiveObject()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        transform.rotation = GetPlacedRotation();
    }

    /// <summary>
    /// Mathf.Sign returns 1 for 0, hence the explicit zero checks. Example: speed (0, -90, 0) with
    /// offset 30 turns the object by (0, -30, 0).
    /// </summary>
    void ApplyStartRotation()
    {
        Vector3 rotationOffset = new Vector3(RotationSpeed.x == 0 ? 0 : Mathf.Sign(RotationSpeed.x),
            RotationSpeed.y == 0 ? 0 : Mathf.Sign(RotationSpeed.y),
            RotationSpeed.z == 0 ? 0 : Mathf.Sign(RotationSpeed.z));
        rotationOffset *= StartRotationOffset;

        transform.rotation *= Quaternion.Euler(rotationOffset);
    }

    public override void DisableActiveObject()
    {
        base.DisableActiveObject();
    }
    
    /// <summary>
    /// Logs when the arrays differ in length and restores only the indices both arrays have.
    /// </summary>
    public void ResetVisualTransforms()
    {
        if (_transformsToFlip.Length != _defaultFlipScales.Length)
        {
            GDbg.DebugLogError("Expected same length of TransformsToFlip and FlipScales in " + name);
        }

        for (int i = 0; (i < _transformsToFlip.Length) && (i < _defaultFlipScales.Length); i++)
        {
            _transformsToFlip[i].localScale = _defaultFlipScales[i];
        }
    }

    public void SetInvertedRotation(bool isInverted)
    {
        _invertRotation = isInverted;
        UpdateVisualRotation();
    }

    /// <summary>
    /// Visuals are reset first, so the flip is applied at most once no matter how often this runs.
    /// </summary>
    public void UpdateVisualRotation()
    {
        ResetVisualTransforms();
        
        if (_invertRotation && InvertVisualsWithRotation)
        {
            FlipVisualTransforms();
        }
    }
    
    public void SetRotationOffset(float offset)
    {
        _startRotationOffset = offset;
    }
    
    /// <summary>
    /// The offset grows with the index: 15 and index 3 give 45.
    /// </summary>
    public void SetRotationOffset(float indexOffset, int index)
    {
        SetRotationOffset(indexOffset * index);
    }

    public void SetRandomSetup(bool isRandomSetup)
    {
        _generateRandomSetup = isRandomSetup;
    }

    public void SetStartDelay(float startDelay)
    {
        _delay = Mathf.Clamp(startDelay, 0, float.MaxValue);
        ResetDelay();
    }

    void ResetDelay()
    {
        if (_delay > 0)
        {
            _elapsedDelay = _delay;
        }
        else
        {
            _elapsedDelay = 0f;
        }
    }

    public override void Preview()
    {
        base.Preview();
        CreateStartRotation();
    }
}
