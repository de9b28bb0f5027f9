/*
 * Launches player characters and other rigidbodies that stay inside its trigger during a blast.
 * The launch direction points along the object's up axis and tilts outward toward the trigger's
 * edge. Timing is shared through a BoomBlasterStateMachine joined via RegisterBoomBlaster. Before
 * pushing a body, the blaster asks that state machine whether the body was already affected this
 * cycle. Button presses and power, speed, delay and range parameters are fed in from outside.
 * Speed and delay changes clone the config asset, or reuse an equivalent one held in a static
 * list, and then re-register so the group is rejoined with the new config.
 */
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

[SelectionBase]
public class COMMON_BoomBlaster : FGBehaviour, IButtonActivatable, IParameterPowerResponder, IParameterStartDelayResponder, IParameterRangeResponder
{
    /// <summary>
    /// Alternative trigger colliders; SetRangeMultiplier swaps one of them in as _trigger by index.
    /// </summary>
    [SerializeField] Collider[] _sizedTriggers;
    [SerializeField] Collider _trigger;
    /// <summary>
    /// ColliderEvents found on this object and its children, whose trigger callbacks drive
    /// OnTriggerStayAction and OnTriggerExitAction.
    /// </summary>
    ColliderEvents[] _colliderEvents;

    [SerializeField] float _modelRadius;

    [Tooltip("(PROTOTYPE) multiplies the force from this specific instance of the boom blaster"), SerializeField] float _prototypeVelocityMultiplier = 1f;
    [Header("Launches"), SerializeField] float _launchVelocity = 35f;
    [SerializeField, Tooltip("How far players get pushed away laterally (y=degrees divergence from up) between the centre (x=0) and edge (x=1) of the boom blaster. Enable gizmos to visualise.")] AnimationCurve _launchAngularDivergenceTowardsEdges = AnimationCurve.Linear(0, 0, 1, 15);
    [SerializeField, Tooltip("How does the sideways force fall off as the distance to the Boom Blaster increases, in the direction of the blast. Enable gizmos to visualise.")] AnimationCurve _lateralForceFalloff = AnimationCurve.Linear(0, 1, 10, 0);

    [SerializeField] COMMON_Button[] _activatorButtons;
    [SerializeField] Renderer _renderer;
    [SerializeField] BoomBlasterVFX _vfx;

    /// <summary>
    /// Characters that have already played the jump sound during their current stay in the trigger.
    /// </summary>
    HashSet<FallGuysCharacterController> _bouncedFallGuys = new HashSet<FallGuysCharacterController>();
    [SerializeField] BoomBlasterConfigSO _config;
    [HideInInspector] public bool ExpandConfig;
    public BoomBlasterConfigSO Config => _config;
    public COMMON_Button[] ActivatorButtons => _activatorButtons;
    public int PowerIndex { get; set; } = 0;
    public int SpeedIndex { get; set; } = 0;

    /// <summary>
    /// Activated means the group state machine is outside its reset state.
    /// </summary>
    public bool IsActivated => !_groupStateMachine.IsInResetState;

    [Space]
    float _triggerRadius;
    /// <summary>
    /// Simulation time of the latest blast start, compared in SetBlastActive(false) to detect a
    /// disable in the same step.
    /// </summary>
    float _lastBlastSimulationTime;
    Coroutine _disableTriggerRoutine;

    BoomBlasterStateMachine _groupStateMachine;

    [HideInNormalInspector, SerializeField] int _numDebugFieldSegments;
    [SerializeField, HideInNormalInspector] int _numDebugFieldRings;
    [HideInNormalInspector, SerializeField] float _debugFieldLayerHeight;
    [SerializeField, HideInNormalInspector] float _debugFieldHeight;

    public bool AlwaysPulseCableOnButtonPress => true;

    /// <summary>
    /// Called from both Awake and OnEnable; handlers are removed before being added, so each is
    /// subscribed only once.
    /// </summary>
    void InitColliderEvents()
    {
        _colliderEvents = GetComponentsInChildren<ColliderEvents>();
        foreach (var c in _colliderEvents)
        {
            c.OnTriggerStayAction -= OnTriggerStayAction;
            c.OnTriggerExitAction -= OnTriggerExitAction;
            c.OnTriggerStayAction += OnTriggerStayAction;
            c.OnTriggerExitAction += OnTriggerExitAction;
        }
    }
    void Awake()
    {
        CacheTriggerRadius();
        if (_renderer == null) _renderer = gameObject.GetComponentInChildren<Renderer>();
        // The trigger starts disabled and is only enabled while a blast is active.
        _trigger.enabled = false;
        if (_activatorButtons != null)
        {
            foreach (var b in _activatorButtons)
            {
                GDbg.assert(b, $"[COMMON_BoomBlaster] {gameObject.name} has an invalid or null button entry in its Activator Buttons list");
                b.OnPress += OnButtonPressed;
            }
        }
        // OnEnable also calls this, but the null check in RegisterToStateMachine keeps the blaster
        // registered only once.
        RegisterToStateMachine();
        InitColliderEvents();
    }

    void OnDisable()
    {
        foreach (var c in _colliderEvents)
        {
            c.OnTriggerStayAction -= OnTriggerStayAction;
            c.OnTriggerExitAction -= OnTriggerExitAction;
        }
        // Clearing the reference lets the next OnEnable register afresh.
        DeregisterFromStateMachine();
    }

    void OnEnable()
    {
        RegisterToStateMachine();
        InitColliderEvents();
    }

    void RegisterToStateMachine()
    {
        if (_groupStateMachine == null)
        {
            _groupStateMachine = BoomBlasterStateMachine.RegisterBoomBlaster(this);
        }
    }

    void DeregisterFromStateMachine()
    {
        if (_groupStateMachine != null)
        {
            _groupStateMachine.DeregisterBoomBlaster(this);
            _groupStateMachine = null;
        }
    }

    void CacheTriggerRadius()
    {
        // Only the X scale is read, so the trigger is treated as a circle in the local XZ plane; a
        // local scale of 6 gives a radius of 3.
        _triggerRadius = _trigger.transform.localScale.x * .5f;
    }

    public void SetPropertyBlock(MaterialPropertyBlock mainPropertyBlock)
    {
        _renderer.SetPropertyBlock(mainPropertyBlock);
    }

    void OnTriggerStayAction(Collider other)
    {
        // Must have RB
        if (other.attachedRigidbody == null || other.isTrigger)
            return;

        // If other is requestable, and it's not already received the pulse this cycle.
        if (GameState.IsForceReceptivePlayerOrRagdollCollider(other, out FallGuysCharacterController ffc) && !_groupStateMachine.CheckRigidbodyAffectedThisCycle(ffc.RigidBody))
        {
            // The new velocity replaces the motion along the launch direction and keeps the rest,
            // as worked out in CalculateResultantVelocity.
            var velocity = CalculateResultantVelocity(ffc.RigidBody);
            ffc.SetVelocity(velocity, other.transform.position, gameObject, false);
            ffc.ResetDiveIfDiving();
            ffc.TemporarilyBlockCoyoteTime();
            // The sound plays once per stay; a 2D event is used for the local player and a 3D
            // event for other characters.
            if (!_bouncedFallGuys.Contains(ffc))
            {
                AudioManager.PlayOneShot(ffc.IsLocalPlayer ? AudioManager.EventMasterData.BoomBlasterJump2D : AudioManager.EventMasterData.BoomBlasterJump3D);
                _bouncedFallGuys.Add(ffc);
            }
        }
        // Otherwise if not received the pulse this cycle.
        else if (!_groupStateMachine.CheckRigidbodyAffectedThisCycle(other.attachedRigidbody))
        {
            // Non-character rigidbodies get the same launch velocity set directly.
            other.attachedRigidbody.velocity = CalculateResultantVelocity(other.attachedRigidbody);
        }
    }

    void OnTriggerExitAction(Collider other)
    {
        // Must have RB
        if (other.attachedRigidbody == null || other.isTrigger)
            return;

        if (GameState.IsForceReceptivePlayerOrRagdollCollider(other, out FallGuysCharacterController ffc))
        {
            // Removing the character lets the jump sound play again on its next entry.
            if (_bouncedFallGuys.Contains(ffc))
            {
                _bouncedFallGuys.Remove(ffc);
            }
        }
    }

    public void SetBlastActive(bool isBlastActive)
    {
        if (isBlastActive)
        {
            // We set up the VFX send VFX the frame BEFORE we want the trigger to be enabled.
            _lastBlastSimulationTime = GameState.SimulationFixedTime;
            _trigger.enabled = isBlastActive;
            _vfx.EmitBlast();
            // A pending delayed disable from an earlier blast is cancelled so it cannot switch off
            // this new blast.
            if (_disableTriggerRoutine != null)
            {
                StopCoroutine(_disableTriggerRoutine);
                _disableTriggerRoutine = null;
            }
        }
        else
        {
            // If it's off within the same frame it's been enabled, wait a frame to turn it off - so that the VFX fly the distance.
            if (GameState.SimulationFixedTime == _lastBlastSimulationTime)
            {
                _disableTriggerRoutine = StartCoroutine(DisableTriggerRoutine());
            }
            else
            {
                _trigger.enabled = false;
            }
        }
    }

    public void PlayTellAnim()
    {
        _vfx.PlayTellAnim();
    }

    IEnumerator DisableTriggerRoutine()
    {
        // Waiting one fixed step means a blast enabled and disabled in the same step still stays
        // on for one step.
        yield return CoroutineUtils.WaitForFixedUpdate;
        _trigger.enabled = false;
    }

    void OnButtonPressed()
    {
        _groupStateMachine.OnBoomBlasterActivatedByButton();
    }

    Vector3 CalculateResultantVelocity(Rigidbody rb)
    {
        // Launch speed is _launchVelocity times the per-instance multiplier, e.g. 35 * 1 = 35
        // along the unit direction.
        var forceVelocity = CalculateVelocityDirection(rb.position) * _launchVelocity * _prototypeVelocityMultiplier;

        // ProjectOnPlane keeps only the part of the current velocity perpendicular to the launch,
        // so (3,-10,0) under an upward launch of 35 becomes (3,35,0).
        var resultVelocity = forceVelocity + Vector3.ProjectOnPlane(rb.velocity, forceVelocity);

        return resultVelocity;
    }

    Vector3 CalculateVelocityDirection(Vector3 rigidbodyPos)
    {
        // Works in local space so the tilt is measured against the blaster's own up axis.
        var localRbPos = transform.InverseTransformPoint(rigidbodyPos);
        var flatRbPosDir = localRbPos.ReplaceComponents(y: 0);
        // Horizontal distance from the axis as a fraction of the radius, clamped to 1; with radius
        // 3, a body 1.5 units out gives 0.5, which the default 0-to-15-degree curve turns into 7.5
        // degrees.
        var ratioDistToCentre = Mathf.Min(1.0f, flatRbPosDir.magnitude / _triggerRadius);
        // With the default falloff curve a body 5 units up keeps half the tilt, e.g. 7.5 degrees
        // becomes 3.75.
        var extraAngleDivergenceTowardsEdges = _launchAngularDivergenceTowardsEdges.Evaluate(ratioDistToCentre);
        // Gradually take away effect as they get higher up on the vertical axis of the boom blaster
        extraAngleDivergenceTowardsEdges *= _lateralForceFalloff.Evaluate(localRbPos.y);
        // The axis is perpendicular to both up and the body's offset, so rotating up about it
        // tilts the direction away from the centre; a body on +X is pushed toward +X.
        var rotationAxis = Vector3.Cross(Vector3.up, localRbPos);
        var forceDir = Quaternion.AngleAxis(extraAngleDivergenceTowardsEdges, rotationAxis) * Vector3.up;
        // Use the transform's orientation
        return transform.TransformDirection(forceDir).normalized;
    }

    void OnDrawGizmosSelected()
    {
        var fastPinkColour = Color.magenta;
        var fastOrangeColour = new Color(1, 0.6f, 0, 1);

        Gizmos.color = fastPinkColour;
        // Draws a field of launch directions in layers every _debugFieldLayerHeight, with rings
        // out to the trigger radius and segments around each ring; the radius is recached so it
        // follows the current scale.
        var radiansPerSegment = Mathf.PI * 2 / (float)_numDebugFieldSegments;
        CacheTriggerRadius();
        var radiusPerRing = _triggerRadius / (float)_numDebugFieldRings;
        // y holds the layer count and i the layer index, so a height of 2 with a layer height of
        // 0.5 gives ceil(4) = 4 and five layers at heights 0 to 2.
        for (int y = Mathf.CeilToInt(_debugFieldHeight / _debugFieldLayerHeight), i = 0; i <= y; i++)
        {
            var height = i * _debugFieldLayerHeight;
            for (int ring = 0; ring <= _numDebugFieldRings; ring++)
            {
                var radius = ring * radiusPerRing;
                for (int segment = 0; segment < _numDebugFieldSegments; segment++)
                {
                    var radians = segment * radiansPerSegment;
                    var cos = Mathf.Cos(radians);
                    var sin = Mathf.Sin(radians);
                    var xzPos = new Vector2(cos, sin).normalized * radius;
                    var pos = new Vector3(xzPos.x, height, xzPos.y);
                    var dir = CalculateVelocityDirection(transform.position + pos) * _debugFieldLayerHeight;
                    Gizmos.DrawRay(pos, dir);
                }
            }
        }
        // Draw cable locations
        if (_activatorButtons != null)
        {
            Gizmos.color = fastOrangeColour;
            foreach (var b in _activatorButtons)
            {
                if (b)
                {
                    Gizmos.DrawLine(transform.position + Vector3.up, b.transform.position + Vector3.up);
                }
            }
        }
    }

    internal int GetGroupHash()
    {
        // Button hashes are added, so the result does not depend on button order; in C#'s default
        // unchecked context the sum wraps on overflow.
        var result = Config.GetHashCode();
        if (_activatorButtons != null)
        {
            foreach (var b in _activatorButtons)
            {
                result += b.GetHashCode();
            }
        }
        return result;
    }

    public void SetPower(float power, ParameterVariable variable, int powerIndex)
    {
        // Power sets the launch speed directly, Speed is passed on as a beat duration for the
        // config, and any other variable is ignored.
        switch (variable)
        {
            case ParameterVariable.Power:
                _launchVelocity = power;
                PowerIndex = powerIndex;
                break;
            case ParameterVariable.Speed:
                SetSpeed(power);
                SpeedIndex = powerIndex;
                break;
        }
    }

    void SetSpeed(float beatDuration)
    {
        // Skips cloning when both durations already match, which avoids a needless regroup.
        if (_config.StepDuration == beatDuration && _config.ForceApplyDuration == beatDuration) return;

        var newConfig = Instantiate(Config); // Necessary so that prefab assets aren't edited with level-specific settings in the editor.
        newConfig.StepDuration = beatDuration;
        newConfig.ForceApplyDuration = beatDuration;

        AssignConfigOrFindIdentical(newConfig);
    }
    
    public void SetStartDelay(float startDelay)
    {
        if (_config.StartDelay == startDelay) return;

        var newConfig = Instantiate(Config); // Necessary so that prefab assets aren't edited with level-specific settings in the editor.
        newConfig.StartDelay = startDelay;
        AssignConfigOrFindIdentical(newConfig);
    }

    /// <summary>
    /// Shared by all instances, so blasters with groupable settings end up referencing the same
    /// config object.
    /// </summary>
    static List<BoomBlasterConfigSO> _existingConfigs = new List<BoomBlasterConfigSO>();
    void AssignConfigOrFindIdentical(BoomBlasterConfigSO config)
    {
        foreach (var c in _existingConfigs)
        {
            // The first stored config that CheckGroupable accepts is reused, and the fresh clone
            // is left unreferenced.
            if (c.CheckGroupable(config))
            {
                AssignNewConfig(c);
                return;
            }
        }

        if (!_existingConfigs.Contains(config))
        {
            _existingConfigs.Add(config);
        }
        AssignNewConfig(config);
    }

    void AssignNewConfig(BoomBlasterConfigSO config)
    {
        // Returning early when unchanged avoids leaving and rejoining the state machine.
        if (_config == config) return;

        _config = config;
        // Deregistering and then registering rejoins the state machine with the new config already
        // in place.
        DeregisterFromStateMachine();
        RegisterToStateMachine();
    }

    public void SetRangeMultiplier(float rangeMultiplier, int index)
    {
        // Ignored when there are no sized triggers or the index is past the end.
        if (_sizedTriggers.IsNullOrEmpty() || _sizedTriggers.Length <= index) return;

        var sizedTrigger = _sizedTriggers[index];
        // The chosen trigger inherits the current enabled state before the old one is turned off,
        // so a blast in progress carries on through the new collider.
        sizedTrigger.enabled = _trigger.enabled;
        _trigger.enabled = false;
        _trigger = sizedTrigger;
        _vfx.InitVFXPoolInstance(index);
    }

    public void StartActiveObject()
    {
        // The trigger is switched off before the state machine starts its cycle.
        SetBlastActive(false);
        _groupStateMachine.Start();
    }
}
