/*
 * Pushes players, dynamic physics objects and carry objects that are inside a trigger capsule. It
 * either adds a force along a local direction, scaled by a distance curve, or overwrites their
 * velocity. Trigger enter and exit callbacks fill three tracking lists, and FixedUpdate walks
 * those lists each physics step, scaling carry objects down by mass. Players are tracked on the
 * server or by their own client; other rigidbodies are tracked only on the server or in the level
 * editor. SetForceActive switches the force on and off, and during a linked self-respawner's
 * respawn the server sends that switch to every peer through a remote call.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.Network;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Serialization;
using Events;

public class COMMON_DirectionalForce : RMIBehaviour, IButtonActivatable
{
    public enum ForceType
    {
        AddForce,
        SetVelocity
    }

    /// <summary>
    /// AddForce uses _force, the distance curve and the min-distance option; SetVelocity uses
    /// _speed and replaces the body's velocity each step.
    /// </summary>
    public ForceType forceType = ForceType.AddForce;
    [SerializeField] Vector3 _forceDirection = Vector3.up;
    [ShowIf("forceType", ForceType.AddForce)]
    [SerializeField] AnimationCurve _forceOverDistance = AnimationCurve.Linear(0, 1, 1, 0);
    /// <summary>
    /// Players are added only on the server or for the local player's own controller.
    /// </summary>
    protected RefCountedList<FallGuysCharacterController> _charactersToPush = new RefCountedList<FallGuysCharacterController>();
    /// <summary>
    /// Dynamic-layer or PhysicsManager-flagged bodies, pushed at full force; filled only on the
    /// server or in the level editor.
    /// </summary>
    protected RefCountedList<Rigidbody> _dynamicObjectsToPush = new RefCountedList<Rigidbody>();
    /// <summary>
    /// Carry-tagged bodies, pushed with a mass-based scale; dropped from the list once picked up.
    /// </summary>
    protected RefCountedList<Rigidbody> _carryObjectsToPush = new RefCountedList<Rigidbody>();
    [ShowIf("forceType", ForceType.AddForce)]
    [SerializeField] protected bool _useMinForceDistance = true;

    protected bool _isActive = true;
    [SerializeField] bool _isActiveOnStart = true;
    [Tooltip("Applies a force to try and keep the object along the centre of the collider")]
    [SerializeField] bool _keepAlongCentre = false;

    [SerializeField, ShowIf("_keepAlongCentre")]
    float _centeringForce = 1000;

    [ShowIf("forceType", ForceType.SetVelocity)]
    [SerializeField] float _speed;
    [SerializeField, FormerlySerializedAs("_fanForce"), ShowIf("forceType", ForceType.AddForce)]
    float _force;

    public RefCountedList<FallGuysCharacterController> CharactersToPush => _charactersToPush;

    /// <summary>
    /// Height from the transform origin to the capsule top along local y, scaled by localScale.y;
    /// set in Init.
    /// </summary>
    protected float _colliderDistance;

    /// <summary>
    /// Carry objects with a mass between CarryObjectBaseMass and CarryObjectMaxMass get a scale
    /// between these two factors; heavier ones get HeavyCarryObjectForce, which is zero.
    /// </summary>
    private const float CarryObjectBaseForceScaleFactor = 0.1f;
    private const float CarryObjectMaxForceScaleFactor = 0.5f;

    private const float CarryObjectBaseMass = 10f;
    private const float CarryObjectMaxMass = 65f;

    private const float HeavyCarryObjectForce = 0;

    [SerializeField] Levels.Obstacles.COMMON_SelfRespawner _selfRespawner;

    public bool IsActivated => _isActive;
    public bool AlwaysPulseCableOnButtonPress => false;
    /// <summary>
    /// Set true on any trigger add and recomputed by FixedUpdate, which skips all work while it is
    /// false.
    /// </summary>
    public bool ContainsObject { get; private set; }
    
    Events.EventSystem.Handle? _carryObjectStatusChangedHandle;

    /// <summary>
    /// Proportions down to -0.05 are still pushed, so a body just behind the fan origin keeps its
    /// force; anything further back gets none.
    /// </summary>
    private const float ReverseSideProportionLimit = -0.05f;

    [SerializeField]
    protected CapsuleCollider _collider;

    public Vector3 WorldForceDirection => transform.TransformVector(_forceDirection).normalized;
    public float CurrentForceStrength => _force;

    void Awake()
    {
        // Init must run first because SetForceActive enables or disables _collider.
        Init();
        SetForceActive(_isActiveOnStart);
        _forceDirection.Normalize();
        // The handle is kept so OnDestroy can deregister this exact subscription.
        _carryObjectStatusChangedHandle = Broadcaster.Instance.Register<CarryObject.CarryStatusChangedEvent>(HandleCarryStatusChangedEvent);

        // When game server or level editor, the fan turns off and back on at the start of each respawn event.
        if (_selfRespawner != null && WillReceiveRespawnCallback())
        {
            _selfRespawner.OnRespawnBegin += OnRespawnBegin;
            _selfRespawner.OnRespawn += OnRespawnedOrCancelRespawnCallback;
            _selfRespawner.OnRespawnCancel += OnRespawnedOrCancelRespawnCallback;
        }
    }

    void OnDestroy()
    {
        Broadcaster.Instance.Deregister(_carryObjectStatusChangedHandle);

        // Uses the same condition as Awake so handlers are removed only where they were added.
        if (_selfRespawner != null && WillReceiveRespawnCallback())
        {
            _selfRespawner.OnRespawnBegin -= OnRespawnBegin;
            _selfRespawner.OnRespawn -= OnRespawnedOrCancelRespawnCallback;
            _selfRespawner.OnRespawnCancel -= OnRespawnedOrCancelRespawnCallback;
        }
    }

    /// <summary>
    /// True on the game server or when a FraggleCommonManager exists and reports level-editor mode;
    /// only these two contexts act on respawn events.
    /// </summary>
    private bool WillReceiveRespawnCallback()
    {
        return GameState.IsGameServer || 
        (Singleton<FraggleCommonManager>.HasInstance && Singleton<FraggleCommonManager>.Instance.IsInLevelEditor);
    }

    protected virtual void Init()
    {
        if (_collider == null)
        {
            _collider = GetComponent<CapsuleCollider>();
        }
        // Example: height 4, center.y 1 and localScale.y 2 give (4 / 2 + 1) * 2 = 6.
        _colliderDistance = ((_collider.height / 2 + _collider.center.y) * transform.localScale.y);
    }

    /// <summary>
    /// Stays -1 until RegisterRemoteMethods stores the index returned by registration.
    /// </summary>
    int _remoteSetForceActiveIndex = -1;
    protected override void RegisterRemoteMethods()
    {
        // Registered by name string and Action<bool> signature, so renaming RemoteSetForceActive
        // or changing its parameters means changing this call too.
        _remoteSetForceActiveIndex = RegisterRemoteMethod("RemoteSetForceActive", typeof(Action<bool>));
    }

    void RemoteSetForceActive(bool state)
    {
        SetForceActive(state);
    }

    /// <summary>
    /// Re-enables the force after a respawn finishes or is cancelled: the server sends it to every
    /// peer, and the level editor applies it locally.
    /// </summary>
    void OnRespawnedOrCancelRespawnCallback()
    {
        if (GameState.IsGameServer)
        {
            InvokeMethodEverywhere(_remoteSetForceActiveIndex, true);
        }
        else if (Singleton<FraggleCommonManager>.HasInstance && Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
        {
            SetForceActive(true);
        }
    }

    void OnRespawnBegin()
    {
        if (GameState.IsGameServer)
        {
            InvokeMethodEverywhere(_remoteSetForceActiveIndex, false);
        }
        else if (Singleton<FraggleCommonManager>.HasInstance && Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
        {
            SetForceActive(false);
        }
    }

    public bool IsPushingCharacter(FallGuysCharacterController character)
    {
        return _charactersToPush.Contains(character);
    }

    /// <summary>
    /// Disabling also turns off the trigger collider and empties all three lists, so nothing stale
    /// is pushed later; bodies are tracked again only through a fresh OnTriggerEnter.
    /// </summary>
    public virtual void SetForceActive(bool enabled)
    {
        _isActive = enabled;
        _collider.enabled = enabled;

        if (!enabled)
        {
            _charactersToPush.Clear();
            _dynamicObjectsToPush.Clear();
            _carryObjectsToPush.Clear();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (Singleton<FraggleCommonManager>.HasInstance && Singleton<FraggleCommonManager>.Instance.IsInBuildMode)
            return;

        if (GameState.IsPlayerCollider(other, out var playerController))
        {
            if (GameState.IsGameServer || playerController.IsLocalPlayer)
            {
                _charactersToPush.Add(playerController);
                ContainsObject = true;
            }
            // IsInFan is set for every player collider, including remote players that are not
            // added to the push list.
            playerController.IsInFan = true;
        }
        else if ((GameState.IsGameServer || Singleton<FraggleCommonManager>.Instance.IsInLevelEditor) && other.CanRigidbodyReceiveForce(out var rb, out var rbGameObject))
        {
            // Tested before the carry tag, so a body that matches both goes to the full-force
            // list.
            if (rbGameObject.layer == LayersConsts.DYNAMIC_OBJECT_INT || Singleton<PhysicsManager>.Instance.IsFanEffectedRigidbody(other.attachedRigidbody))
            {
                _dynamicObjectsToPush.Add(rb);
                ContainsObject = true;
            }
            else if (rbGameObject.CompareTag("CarryObject") && !rb.gameObject.CompareTag("Player"))
            {
                _carryObjectsToPush.Add(rb);
                ContainsObject = true;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (GameState.IsPlayerCollider(other, out var playerController))
        {
            if (GameState.IsGameServer || playerController.IsLocalPlayer)
            {
                _charactersToPush.RemoveRef(playerController);
            }
            playerController.IsInFan = false;
        }
        else if ((GameState.IsGameServer || Singleton<FraggleCommonManager>.Instance.IsInLevelEditor) && other.CanRigidbodyExitForce(out var rb, out var rbGameObject))
        {
            if (rbGameObject.layer == LayersConsts.DYNAMIC_OBJECT_INT || Singleton<PhysicsManager>.Instance.IsFanEffectedRigidbody(other.attachedRigidbody))
            {
                _dynamicObjectsToPush.RemoveRef(rb);
            }
            else if (rbGameObject.CompareTag("CarryObject"))
            {
                _carryObjectsToPush.RemoveRef(rb);
            }
        }
    }

    void FixedUpdate()
    {
        if (!_isActive || !ContainsObject)
            return;

        // Stays false when all three lists are empty, which stops FixedUpdate work until the next
        // trigger enter.
        var containsObject = false;

        foreach (var character in _charactersToPush)
        {
            ApplyCharacterForce(character);
            containsObject = true;
        }

        foreach (var rigidbody in _dynamicObjectsToPush)
        {
            ApplyForce(rigidbody);
            containsObject = true;
        }

        foreach (var rigidbody in _carryObjectsToPush)
        {
            // Example: a carry object of mass 10 gets 0.1 of the force, mass 65 gets 0.5, and
            // anything heavier gets none.
            var carryObjectScaleFactor = GetCarryObjectForceScaleFactor(rigidbody);
            ApplyForce(rigidbody, carryObjectScaleFactor);
            containsObject = true;
        }

        ContainsObject = containsObject;
    }

    /// <summary>
    /// Virtual so derived fans can change how characters are pushed; does nothing for a controller
    /// without a rigidbody.
    /// </summary>
    protected virtual void ApplyCharacterForce(FallGuysCharacterController fcc, float forceScaleFactor = 1f)
    {
        if (fcc.RigidBody == null)
            return;

        ApplyForce(fcc.RigidBody, forceScaleFactor);
    }

    void ApplyForce(Rigidbody rb, float forceScaleFactor = 1f)
    {
        // Recomputed on every call, so a rotating fan pushes along its current facing.
        var worldForceDirection = transform.TransformVector(_forceDirection).normalized;
        switch (forceType)
        {
            case ForceType.AddForce:
                AddForceToRigidbody(rb, worldForceDirection, forceScaleFactor);
                break;
            case ForceType.SetVelocity:
                // Overwrites the whole velocity, including falling or sideways motion, on each
                // step the body stays tracked.
                rb.velocity = worldForceDirection * _speed;
                break;
        }

        if (_keepAlongCentre)
        {
            var nearestPoint = rb.position.FindNearestPointOnLine(worldForceDirection, transform.position);
            var forceDir = nearestPoint - rb.position;
            var distance = Vector3.Distance(rb.position, nearestPoint);
            // forceDir already has a length equal to distance, so the pull grows with the square
            // of the offset: with a _centeringForce of 1000, a body 0.5 off the line gets 1000 *
            // 0.5 * 0.5 = 250.
            var centeringForce = _centeringForce * distance * forceDir;

            rb.AddForceMT(centeringForce);
        }
    }

    void AddForceToRigidbody(Rigidbody rb, Vector3 relativeForceDirection, float forceScaleFactor)
    {
        var rbSpaceVector = rb.position - transform.position;
        var relForceVector = _useMinForceDistance ? relativeForceDirection * _colliderDistance : Vector3.zero;
        var relativeForceProportion = rbSpaceVector.GetProjectedProportion(relForceVector);

        // If the object is behind the fan, don't apply any forces.
        if (relativeForceProportion < ReverseSideProportionLimit)
        {
            return;
        }

        // Clamping makes bodies past the far end use the curve's end value, and bodies within the
        // reverse-side tolerance use its start value.
        var clampedRelativeForceProportion = Mathf.Clamp(relativeForceProportion, 0, 1);
        var forceMultiplier = _forceOverDistance.Evaluate(clampedRelativeForceProportion);
        // Example: proportion 0.5 on the default curve gives 0.5, so with _force 100 and a carry
        // scale of 0.3 the push is 0.5 * 100 * 0.3 = 15 along the direction.
        var force = forceMultiplier * _force * forceScaleFactor * relativeForceDirection;

        rb.AddForceMT(force);
    }

    /// <summary>
    /// Stops pushing a carry object once it is carried; if it is dropped inside the trigger, it is
    /// not pushed again until it re-enters.
    /// </summary>
    void HandleCarryStatusChangedEvent(CarryObject.CarryStatusChangedEvent evt)
    {
        if (evt.CarryObject == null)
            return;

        if (evt.CarryObject.IsBeingCarried && _carryObjectsToPush.Contains(evt.CarryObject.Rigidbody))
            _carryObjectsToPush.Remove(evt.CarryObject.Rigidbody);
    }

    float GetCarryObjectForceScaleFactor(Rigidbody carryObjectRigidbody)
    {
        var objectMass = carryObjectRigidbody.mass;
        if (objectMass > CarryObjectMaxMass)
        {
            return HeavyCarryObjectForce;
        }

        var massRatio = Maths.Map(objectMass, CarryObjectBaseMass, CarryObjectMaxMass, CarryObjectBaseForceScaleFactor, CarryObjectMaxForceScaleFactor);
        return massRatio;
    }

    public void SetSpeedValue(float speed)
    {
        // Permanently switches the mode to SetVelocity; nothing here switches it back to AddForce.
        forceType = ForceType.SetVelocity;
        _speed = speed;
    }

    void OnDrawGizmosSelected()
    {
        var localCollider = GetComponent<CapsuleCollider>();
        if (localCollider != null)
        {
            GizmosUtils.DrawArrow(transform.TransformPoint(localCollider.center),
                transform.TransformPoint(localCollider.center + _forceDirection), 0.5f,
                Color.red);
        }
    }
}
