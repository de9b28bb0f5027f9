/*
 * Holds the editable settings and state for a rotating obstacle, which the runtime rotator reads
 * every physics step. RotationSpeed is the base speed, and MultipliedRotationSpeed is what
 * actually drives rotation; setting the base resets the multiplied value, and SetRotationSpeed
 * rescales it. When rotation is inverted and the object has distinct visuals, the configured
 * transforms are mirrored on one scale axis, with a reset to their stored default scales first.
 * The component also keeps the start delay, start rotation offset and random-setup flag, and the
 * rotation captured on placement that resets restore.
 */
using Levels.Obstacles;
using MIVAREX.Utility;
using UnityEngine;
using System;

[Serializable]
public class LevelEditorCommonRotatorEditor : LevelEditorActiveObjectBase, ICompoundMovePatternRotator,
	IParameterRotateSpeedResponder, IParameterStartDelayResponder, IParameterPreviewResponder
{
    private float _delay;
    [SerializeField] private bool _invertRotation;
    [SerializeField] private Vector3 _rotationSpeed;
    /// <summary>
    /// The speed the runtime actually applies. It is set to the base by the RotationSpeed setter
    /// and to base times a multiplier by SetRotationSpeed.
    /// </summary>
    private Vector3 _multipliedRotationSpeed;
    [Tooltip("This should only be set to true in objects that have different visuals, it has an unnecessary batching cost otherwise")]
    public bool _invertVisualsWithRotation = false;
    [SerializeField] private Transform[] _transformsToFlip;
    [SerializeField] private Vector3[] _defaultFlipScales;

    private bool _generateRandomSetup = false;
    [SerializeField] private float _startRotationOffset = 0f;

    public float Delay => _delay;

    public bool InvertRotation
    {
        get => _invertRotation;
        set
        {
            _invertRotation = value;
        }
    }

    public Vector3 RotationSpeed
    {
        get => _rotationSpeed;
        set
        {
            _rotationSpeed = value;
            // Setting the base speed drops any multiplier previously applied.
            _multipliedRotationSpeed = _rotationSpeed;
        }
    }

    public Vector3 MultipliedRotationSpeed
    {
        get => _multipliedRotationSpeed;
        set { _multipliedRotationSpeed = value; }
    }

    public bool GenerateRandomSetup
    {
        get => _generateRandomSetup;
    }

    public float StartRotationOffset
    {
        get => _startRotationOffset;
        set { _startRotationOffset = value; }
    }

    #region Basic Functionality

    protected override void Awake()
    {
        // Visuals are reset before the object is disabled and the multiplier set to 1, and the
        // current world rotation is recorded for later resets.
        base.Awake();
        UpdateVisualRotation();

        DisableActiveObject();
        SetRotationSpeed(1.0f);

        _placedRotation = transform.rotation;
    }

    public override void StartActiveObject(bool newState)
    {
        base.StartActiveObject(newState);
    }

    public override void ResetActiveObject()
    {
        if (!this.gameObject.activeInHierarchy)
        {
            return;
        }

        // Only objects active in the hierarchy are put back to their placed rotation.
        transform.rotation = GetPlacedRotation();
    }

    public override void EnableActiveObject()
    {
        base.EnableActiveObject();
    }

    public override void DisableActiveObject()
    {
        base.DisableActiveObject();
    }

    public override void EndActiveObject()
    {
        base.EndActiveObject();
    }
    #endregion
    #region Public Methods
    public Quaternion SetPlacedRotation(Quaternion rotation)
    {
        // Returns the rotation just stored.
        return _placedRotation = rotation;
    }

    public void SetStartDelay(float startDelay)
    {
        // Negative delays become 0, which both runtimes treat as no delay.
        _delay = Mathf.Clamp(startDelay, 0, float.MaxValue);
    }

    public void SetInvertedRotation(bool isInverted)
    {
        _invertRotation = isInverted;
        // Visuals are refreshed at once so the mirroring matches the new direction.
        UpdateVisualRotation();
    }

    public void UpdateVisualRotation()
    {
        // Resetting first keeps repeated calls from mirroring twice and cancelling out.
        ResetVisualTransforms();
        if (_invertRotation && _invertVisualsWithRotation)
        {
            FlipVisualTransforms();
        }
    }

    public void FlipVisualTransforms()
    {
        // The mirrored axis depends on the first non-zero speed component, checked in the order y,
        // x, z. For example, a speed of (0, 0, 30) negates the Y scale. A zero speed leaves scales
        // unchanged. Calling this twice without a reset restores the original scales.
        foreach (Transform transformToFlip in _transformsToFlip)
        {
            Vector3 localScale = transformToFlip.localScale;
            if (_rotationSpeed.y != 0)
            {
                localScale.x = -localScale.x;
            }
            else if (_rotationSpeed.x != 0)
            {
                localScale.z = -localScale.z;
            }
            else if (_rotationSpeed.z != 0)
            {
                localScale.y = -localScale.y;
            }

            transformToFlip.localScale = localScale;
        }
    }

    public void ResetVisualTransforms()
    {
        // A length mismatch is logged, and only the shorter length is restored.
        if (_transformsToFlip.Length != _defaultFlipScales.Length)
        {
            GDbg.DebugLogError("Expected same length of TransformsToFlip and FlipScales in " + this.name);
        }

        for (int i = 0; i < _transformsToFlip.Length && i < _defaultFlipScales.Length; i++)
        {
            _transformsToFlip[i].localScale = _defaultFlipScales[i];
        }
    }

    public void SetRotationOffset(float offset)
    {
        _startRotationOffset = offset;
    }

    public void SetRotationOffset(float indexOffset, int index)
    {
        // For example, an index offset of 15 at index 3 gives a 45 degree start offset.
        SetRotationOffset(indexOffset * index);
    }

    public void SetRandomSetup(bool isRandomSetup)
    {
        _generateRandomSetup = isRandomSetup;
    }

    public void SetRotationSpeed(float multiplier)
    {
        // Always scales the base speed, so multipliers do not compound.
        _multipliedRotationSpeed = _rotationSpeed * multiplier;
    }

    public override void PreviewValueChanged()
    {
        base.PreviewValueChanged();

        EndActiveObject();
        ResetActiveObjectPreview();
        StartActiveObject(true);
    }
    #endregion
}
