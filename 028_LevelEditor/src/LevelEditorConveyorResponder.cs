/*
 * Sets the speed and scroll direction of one or more conveyor belts from editor parameters and
 * game-state commands. SetConveyorSpeed applies DesiredSpeed, which is the stored magnitude times
 * plus or minus one for direction, or zero while the object is off or still waiting out its start
 * delay. SetBiDirection also swaps the belt material and flips the shader scroll value so the
 * visuals match the direction. StartActiveObject, Update and EnableActiveObject run the
 * start-delay countdown, and ResetActiveObject restores the starting on-state and direction.
 */
using UnityEngine;
using System.Collections.Generic;
using Albenia.Framework;
using MIVAREX.Utility;
using Levels.Obstacles;

public class LevelEditorConveyorResponder : LevelEditorActiveObjectBase, IParameterStartDelayResponder, IParameterOnOffResponder, IParameterRotateSpeedResponder, IParameterBiDirectionResponder, IAnimatingObject
{
    [SerializeField]
    private List<LevelEditorCommonConveyorBelt> _conveyorComponentList = null;

    [SerializeField]
    private MeshRenderer _conveyorRenderer;

    [SerializeField]
    private GameObject _scaledConveyorObj;

    /// <summary>
    /// When set, each belt's SetVelocityOnExit follows the direction: on when forward, off when
    /// reversed.
    /// </summary>
    [SerializeField]
    private bool _toggleApplyForce = false;
    private float _delayTime;
    /// <summary>
    /// Speed magnitude before direction is applied; it is kept when a belt reports zero, so
    /// switching off does not lose it.
    /// </summary>
    private float _originalSpeed = 0f;
    private bool _isCurrentlyOn = true;
    private bool _isCurrentlyDelayed = false;
    /// <summary>
    /// Time left on the start delay, reduced in Update while the game runs.
    /// </summary>
    private float _elapsedDelayCountDown = 0f;
    /// <summary>
    /// 1 when forward, -1 when reversed.
    /// </summary>
    private float _directionMultiplier = 1f;
    private MaterialPropertyBlock _properties;
    public bool DirectionReversed { get; private set; } = false;
    [SerializeField]
    private int _materialElement = -1;
    /// <summary>
    /// Direction given by an initial-flagged SetBiDirection call, restored on reset.
    /// </summary>
    private bool _initialDirection;

    [HeaderAttribute("Material Swapping")]
    [SerializeField]
    private Material _forwardMat;
    [SerializeField]
    private Material _reverseMat;

    /// <summary>
    /// Example: on, not delayed, speed 4 and reversed gives -4; off or delayed gives 0.
    /// </summary>
    private float DesiredSpeed => _isCurrentlyOn && !_isCurrentlyDelayed ? _originalSpeed * _directionMultiplier : 0;

    protected override void Start()
    {
        base.Start();
        _isCurrentlyOn = startsActive;
        SetConveyorSpeed();
    }

    protected override void Awake()
    {
        base.Awake();
        _properties = new MaterialPropertyBlock();
        FindComponents();
    }

    /// <summary>
    /// Get the conveyor components and the renderer of the game object.
    /// </summary>
    /// <returns>False if the conveyor components or the renderer are missing</returns>
    private bool FindComponents()
    {
        if (_conveyorComponentList == null)
        {
            // GetComponentsInChildren with a list argument fills an existing list, so the list is
            // created first.
            _conveyorComponentList = new List<LevelEditorCommonConveyorBelt>();
            GetComponentsInChildren(_conveyorComponentList);
        }

        if (Helpers.IsNull(_conveyorRenderer))
        {
            _conveyorRenderer = gameObject.GetComponent<MeshRenderer>();

            if (Helpers.IsNull(_conveyorRenderer))
            {
                _conveyorRenderer = gameObject.GetComponentInChildren<MeshRenderer>();
            }
        }

        return _conveyorComponentList != null && Helpers.IsNotNull(_conveyorRenderer);
    }

    private void GetPreviousValidSpeed()
    {
        if (_conveyorComponentList != null && _conveyorComponentList.Count > 0 && Helpers.IsNotNull(_conveyorComponentList[0]))
        {
            float rotSpeed = _conveyorComponentList[0].GetConveyorSpeed();
            // A zero reading keeps the old magnitude; otherwise the absolute value is kept because
            // direction lives in _directionMultiplier. For example, -4 gives 4, and 0 leaves the
            // previous 4.
            _originalSpeed = rotSpeed == 0 ? _originalSpeed : Mathf.Abs(rotSpeed);
        }
    }

    private void SetConveyorSpeed()
    {
        if (_conveyorComponentList != null)
        {
            foreach (var rotator in _conveyorComponentList)
            {
                if (Helpers.IsNull(rotator))
                    continue;

                rotator.SetConveyorSpeed(DesiredSpeed);
            }
        }
    }

    public void SetRotationSpeed(float newSpeed)
    {
        _originalSpeed = newSpeed;
        SetConveyorSpeed();
    }

    private void ResetDelay()
    {
        if (_delayTime > 0)
        {
            _isCurrentlyDelayed = true;
            _elapsedDelayCountDown = _delayTime;
        }
    }

    public void SetStartDelay(float startDelay)
    {
        if (_conveyorComponentList != null)
        {
            // Negative delays are clamped to zero, which turns the delay off.
            _delayTime = Mathf.Clamp(startDelay, 0, float.MaxValue);
            _elapsedDelayCountDown = _delayTime;
        }
        else
        {
            GDbg.DebugLogError("CONVERYOR COMP NOT FOUND");
        }
    }

    public void SetBiDirection(bool reversed, bool isInitialDirection)
    {
        // Parses as (cached list and renderer present) || FindComponents(), so a lookup runs only
        // when something is not yet cached.
        if (_conveyorComponentList != null && Helpers.IsNotNull(_conveyorRenderer) || FindComponents())
        {
            for (int i = 0, j = _conveyorRenderer.materials.Length; i < j; ++i)
            {
                if (i == _materialElement && Helpers.IsNotNull(_reverseMat) && Helpers.IsNotNull(_forwardMat))
                {
                    Material[] materials = _conveyorRenderer.sharedMaterials;
                    materials[_materialElement] = reversed ? _reverseMat : _forwardMat;

                    //Set each new value, otherwise nothing gets updated
                    for (int k = 0; k < materials.Length; ++k)
                        materials[k] = materials[k];

                    _conveyorRenderer.sharedMaterials = materials;
                }

                // Only materials whose shader has the AlbedoV property get their scroll value
                // changed, through the per-material property block.
                if (_conveyorRenderer.sharedMaterials[i].HasProperty(LevelEditorDrawableData.AlbedoV))
                {
                    _conveyorRenderer.GetPropertyBlock(_properties, i);
                    float curScrollvelocity = _properties.GetFloat(LevelEditorDrawableData.AlbedoV);

                    // The sign flips only when the direction actually changes. For example, 0.5
                    // with DirectionReversed false and reversed true becomes -0.5, while a repeat
                    // call with the same direction leaves it as it is.
                    curScrollvelocity = DirectionReversed != reversed ? curScrollvelocity * -1f : curScrollvelocity;

                    // If running at 0 velocity, initiate it in a direction
                    if (curScrollvelocity == 0f)
                    {
                        if (reversed)
                        {
                            curScrollvelocity = -1f;
                        }
                        else
                        {
                            curScrollvelocity = 1f;
                        }
                    }

                    _properties.SetFloat(LevelEditorDrawableData.AlbedoV, curScrollvelocity);
                    _conveyorRenderer.SetPropertyBlock(_properties, i);
                }
            }

            // Direction state is stored after the visuals so the comparison above sees the
            // previous direction.
            DirectionReversed = reversed;
            _directionMultiplier = reversed ? -1 : 1;

            if (_toggleApplyForce)
            {
                foreach (var conv in _conveyorComponentList)
                {
                    conv.SetVelocityOnExit = !reversed;
                }
            }
            SetConveyorSpeed();

            // Only the flagged call records the starting direction; the reset path passes false so
            // it does not overwrite it.
            if (isInitialDirection)
            {
                _initialDirection = reversed;
            }
        }
    }

    private void Update()
    {
        if (IsObjectCurrentlyActiveAndGamePlaying() && _elapsedDelayCountDown > 0f)
        {
            // Uses the simulation delta so the delay follows game time.
            _elapsedDelayCountDown -= GameState.SimulationDeltaTime;

            // When the delay runs out, the belt starts at its full speed.
            if (_elapsedDelayCountDown <= 0f)
            {
                _isCurrentlyDelayed = false;
                SetConveyorSpeed();
            }
        }
    }

    //IParameterOnOffInterface Functions

    public virtual void SetOnOff(bool isOn)
    {
        if (Helpers.IsNotNull(_conveyorComponentList))
        {
            _isCurrentlyOn = isOn;
            // Captures the current magnitude before a possible stop so turning back on restores
            // it.
            GetPreviousValidSpeed();
            SetConveyorSpeed();
        }
    }

    //Commands from Game State

    public override void StartActiveObject(bool newState)
    {
        base.StartActiveObject(newState);

        if (newState)
        {
            // Each start restarts the full delay; with no delay, nothing is applied here and the
            // belt keeps its current speed.
            _elapsedDelayCountDown = _delayTime;

            GetPreviousValidSpeed();
            // With a delay, the belts are set to zero until Update finishes the countdown.
            if (_conveyorComponentList != null && _delayTime > 0f)
            {
                _isCurrentlyDelayed = true;
                SetConveyorSpeed();
            }
        }
    }

    public override void ResetActiveObject()
    {
        if (_conveyorComponentList != null)
        {
            _isCurrentlyDelayed = false;
            _isCurrentlyOn = startsActive;
            SetConveyorSpeed();
            // Restores the initial direction without recording it again.
            SetBiDirection(_initialDirection, false);
        }
    }

    public override void DisableActiveObject()
    {
        base.DisableActiveObject();

        if (_conveyorComponentList != null)
        {
            _isCurrentlyOn = false;
            SetConveyorSpeed();
        }
    }

    public override void EnableActiveObject()
    {
        base.EnableActiveObject();

        // Starts the start delay again when one is set, so enabling waits it out once more.
        ResetDelay();

        if (_conveyorComponentList != null)
        {
            _isCurrentlyOn = true;
            // While the delay is counting down, the speed is left for Update to apply when it
            // ends.
            if (_elapsedDelayCountDown <= 0f)
            {
                SetConveyorSpeed();
            }
        }
    }

    public override void Read(FG.Common.LevelEditor.Serialization.UGCObjectDataSchema schema)
    {
        base.Read(schema);

        // Objects saved as starting off are disabled right after loading.
        if (!startsActive)
        {
            DisableActiveObject();
        }
    }

    //IAnimating Interface Functions
    public bool ShouldStopAnimating()
    {
        // Any positive start delay asks for animations to stop.
        return _delayTime > 0f;
    }

    public void EnableAnimations(bool enabled)
    {
        foreach (var rotator in _conveyorComponentList)
        {
            // Sets belt speed directly without touching the on or delay flags, so a later
            // SetConveyorSpeed returns to DesiredSpeed.
            rotator.SetConveyorSpeed(enabled ? DesiredSpeed : 0.0f);
        }
    }
}
