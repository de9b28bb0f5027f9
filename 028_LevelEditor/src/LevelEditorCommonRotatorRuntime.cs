/*
 * Turns a Rigidbody each physics step by the rotator editor component's speed. The rotation is
 * scaled by an optional round-progress scaler and negated when rotation is inverted. A start delay
 * counts down in Update with the frame delta, and FixedUpdate rotates only once it has expired.
 * When started in the level editor, or when CreateObjectRotation is called, the placed rotation is
 * recorded before the start offset is applied. HandleRandomisation can also scale the base speed
 * and reverse the direction using a supplied FGRandom.
 */
using FG.Common;
using FG.Common.Fraggle;
using Levels.Obstacles;
using MIVAREX.Utility;
using System;
using UnityEngine;

[Serializable]
public class LevelEditorCommonRotatorRuntime : UniqueSceneIdFGBehaviour, IButtonActivatable
{
    [SerializeField] private LevelEditorCommonRotatorEditor _levelEditorCommonRotatorEditor;
    private float _elapsedDelay = 0f;
    [SerializeField] private Util.FloatRange _minMaxScaler = new Util.FloatRange(1.0f, 1.0f);
    [SerializeField] private bool _waitForRoundStart = true;
    [SerializeField] private bool _syncToServer = true;
    [SerializeField] private bool _randomiseRotationDirection = false;
    /// <summary>
    /// Optional. When it is absent, the speed scale is 1.
    /// </summary>
    [SerializeField] private LevelEditorCommonRoundProgressValueScaler _speedScaler;
    private Rigidbody _rigidbody;
    private Quaternion _localRotation;

    private Vector3 ModifiedRotationSpeed
    {
        get
        {
            // For example, a multiplied speed of (0, 90, 0), a scalar of 1.5 and inverted rotation
            // give (0, -135, 0) degrees per second.
            float modifiedSpeed = _speedScaler != null ? _speedScaler.FixedUpdateScalar : 1;
            return (modifiedSpeed * _levelEditorCommonRotatorEditor.MultipliedRotationSpeed) * (_levelEditorCommonRotatorEditor.InvertRotation ? -1 : 1);
        }
    }

    /// <summary>
    /// Treated as active whenever the applied speed is non-zero.
    /// </summary>
    public bool IsActivated => _levelEditorCommonRotatorEditor.MultipliedRotationSpeed != Vector3.zero;


    #region Button Activatable methods

    public bool AlwaysPulseCableOnButtonPress => false;
	#endregion
	#region GroupObjectGenerationMethods

	public void StartActiveObject(bool newState)
    {
        _levelEditorCommonRotatorEditor.StartActiveObject(newState);

        if (Singleton<FraggleCommonManager>.Instance.IsInLevelEditor && newState)
        {
            // Seeds the editor's random generator from this instance's hash code each time the
            // object is started.
            CreateObjectRotation(LevelEditorRandomManager.Instance.CreateNewFGRandom((uint)GetHashCode()), true);
        }
    }

    public void CreateObjectRotation(FGRandom random, bool shouldResetDelay)
    {
        if (_levelEditorCommonRotatorEditor.GenerateRandomSetup)
        {
            CompoundMovePatternBehaviour.SetRandomSetup(_levelEditorCommonRotatorEditor, random);
        }

		// The placed rotation is recorded before the offset is added, so resets return to the
		// unrotated placement.
		_levelEditorCommonRotatorEditor.SetPlacedRotation(transform.rotation);
		ApplyStartRotation();
		_levelEditorCommonRotatorEditor.UpdateVisualRotation();

		if (shouldResetDelay)
        {
            ResetDelay();
        }
    }

    public void EnableActiveObject()
    {
        _levelEditorCommonRotatorEditor.EnableActiveObject();
        _localRotation = transform.localRotation;
        ResetDelay();
    }

	private void ApplyStartRotation()
	{
		// Uses the base speed, not the multiplied one, so only the direction of each axis matters
		// here.
		Vector3 initialRotation = _levelEditorCommonRotatorEditor.RotationSpeed;

		// Convert each component to its sign (0, 1, or -1)
		Vector3 rotationSigns = new Vector3(
			initialRotation.x == 0 ? 0 : Mathf.Sign(initialRotation.x),
			initialRotation.y == 0 ? 0 : Mathf.Sign(initialRotation.y),
			initialRotation.z == 0 ? 0 : Mathf.Sign(initialRotation.z)
		);

		// Each spinning axis is turned by the offset in its own direction. For example, a speed of
		// (0, -60, 0) with a 30 degree offset adds a rotation of (0, -30, 0).
		rotationSigns *= _levelEditorCommonRotatorEditor.StartRotationOffset;
		transform.rotation *= Quaternion.Euler(rotationSigns);
	}

    public void DisableActiveObject()
    {
        _levelEditorCommonRotatorEditor.DisableActiveObject();
    }
	#endregion
	#region Custom methods

	private void Start()
    {
        ResetDelay();
        _rigidbody = GetComponent<Rigidbody>();
        if (!_rigidbody)
        {
            GDbg.DebugLogError("LevelEditorCommonRotatorRuntime must have a rigidbody referenced");
        }
    }

    public string HandleRandomisation(FGRandom rand)
    {
        float propRoll= rand.Range(_minMaxScaler.Min, _minMaxScaler.Max);
        // The RotationSpeed setter also resets the multiplied speed to the new base, dropping any
        // earlier multiplier.
        _levelEditorCommonRotatorEditor.RotationSpeed *= propRoll;
        string propRollString = string.Format("Rotator has rotation speed: {0}", _levelEditorCommonRotatorEditor.RotationSpeed);
        if (_randomiseRotationDirection)
        {
            bool clockwise = rand.Range(0, 2) == 0;  // 0 is clockwise
			if (!clockwise)
            {
                // Only the multiplied speed is negated, so a later SetRotationSpeed or
                // RotationSpeed assignment brings back the original direction.
                _levelEditorCommonRotatorEditor.MultipliedRotationSpeed = -_levelEditorCommonRotatorEditor.MultipliedRotationSpeed;
				FlipVisualTransforms();
			}

			string directionString = clockwise ? "clockwise" : "anticlockwise";
			propRollString += ", and direction is: " + directionString;
		}

        return propRollString;
    }

    private void Update()
    {
        if (_levelEditorCommonRotatorEditor.Delay > 0 && _levelEditorCommonRotatorEditor.IsObjectCurrentlyActiveAndGamePlaying() && _elapsedDelay > 0)
        {
            _elapsedDelay -= GameState.SimulationDeltaTime;
        }
    }

    private void FixedUpdate()
    {
        // Rotates only while active and playing and once any start delay has run out.
        if (_levelEditorCommonRotatorEditor.IsObjectCurrentlyActiveAndGamePlaying() && (_levelEditorCommonRotatorEditor.Delay <= 0 || _elapsedDelay <= 0f))
        {
            float deltaTime = GameState.SimulationFixedDeltaTime;
            // Speed is in degrees per second, scaled by the fixed step.
            Quaternion rotationThisFrame = Quaternion.Euler(deltaTime * ModifiedRotationSpeed);

            // The step is multiplied on the right, so it turns about the body's own axes, and it
            // goes through MoveRotation to stay within rigidbody physics.
            _rigidbody.MoveRotation(_rigidbody.rotation * rotationThisFrame);
        }
    }

    private void FlipVisualTransforms()
    {
		_levelEditorCommonRotatorEditor.FlipVisualTransforms();
	}

    public void SetRotationSpeed(float multiplier)
    {
        _levelEditorCommonRotatorEditor.SetRotationSpeed(multiplier);
    }

    private void ResetDelay()
    {
        // Restarts the countdown from the editor's delay, or sets it to 0 when no delay is set.
        if (_levelEditorCommonRotatorEditor.Delay > 0)
        {
            _elapsedDelay = _levelEditorCommonRotatorEditor.Delay;
        }
        else
        {
            _elapsedDelay = 0f;
        }
    }
    #endregion
}
