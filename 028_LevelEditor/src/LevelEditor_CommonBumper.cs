/*
 * Bumps players who touch this collider with an impulse along the contact normal. OnCollisionEnter
 * applies the force unless the player's RagdollController reports a recent collision with this
 * collider, and then plays a bounce sound. ApplyForce records the time of each bump per player.
 * OnCollisionStay pushes again only players already recorded, and only once
 * TimeBetweenOnStayForces has passed. The force is the base force, optionally scaled by the fixed
 * timestep, times the power multiplier.
 */
using System.Collections.Generic;
using Cinemachine.Utility;
using FG.Common;
using UnityEngine;
using Levels.Obstacles;
using MIVAREX.Utility;

/// <summary>
/// A level editor control for Common Bumpers
/// </summary>
[RequireComponent(typeof(Collider))]
public class LevelEditor_CommonBumper : LevelEditorActiveObjectCommonBase, IParameterPowerResponder, IBumper
{
    [TooltipAttribute("Translate bump force into an impulse")]
    [SerializeField] private bool _translateBumpForce = true;
    [SerializeField] private float _bumpForce;
    [SerializeField] private bool _shouldRagdollPlayers;
    [AudioEvent]
    [SerializeField] private string _audioEventOnBounce2D;
    [AudioEvent]
    [SerializeField] private string _audioEventOnBounce;
    [SerializeField] private bool _bumpRagdollColliders;

    private Collider _collider;
    /// <summary>
    /// Set through SetPower.
    /// </summary>
    private float _multiplier = 1f;

    protected float CharacterBumpForce
    {
        get
        {
            // For example, with _bumpForce 500, fixedDeltaTime 0.02 and translation on, the base
            // is 10; a multiplier of 2 gives 20.
            return CalculateBaseForce() * _multiplier;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        _collider = GetComponentInChildren<Collider>();
    }

    void Start()
    {
    }

    /// <summary>
    /// Register remote methods. 
    /// This object type needs to be overridden by the user, and this needs to be called by the user.
    /// </summary>
    protected override void RegisterRemoteMethods()
    {
    }

    private bool IsValidPlayerCollision(out FallGuysCharacterController fgcc, Collision collision)
    {
        // `&&` binds tighter than `||`, so if the ragdoll check is off or fails, the player-only
        // check runs and assigns fgcc again.
        return _bumpRagdollColliders && GameState.IsForceReceptivePlayerOrRagdollCollider(collision.collider, out fgcc) || GameState.IsForceReceptivePlayerCollider(collision.collider, out fgcc);
    }

    private void ApplyForce(Collision collision, FallGuysCharacterController fgcc)
    {
        var point = collision.GetContact(0);
        GDbg.DebugLog($"Applying external force to: {collision.collider}");
        // The force is credited to this bumper's own collider object when there is one, and
        // otherwise to the other collider's object.
        GameObject parentGameObject = _collider != null ? _collider.gameObject : collision.collider.gameObject;

        // The impulse points opposite to the contact normal, and its size is CharacterBumpForce.
        fgcc.ApplyExternalForce(
            point.normal,
            -point.normal * CharacterBumpForce,
            point.point,
            parentGameObject,
            _shouldRagdollPlayers,
            ForceMode.Impulse
        );

        // This timestamp is what OnCollisionStay measures against.
        _fallGuyLastCollision[fgcc] = Time.time;
    }

    const float TimeBetweenOnStayForces = 0.5f;
    Dictionary<FallGuysCharacterController, float> _fallGuyLastCollision = new Dictionary<FallGuysCharacterController, float>();
    private void OnCollisionEnter(Collision collision)
    {
        FallGuysCharacterController fgcc;
        if (!IsValidPlayerCollision(out fgcc, collision))
        {
            return;
        }

        // Without a collider of its own, the bumper skips the recent-collision check and always
        // bumps.
        var bumpedRecently = _collider != null && fgcc.RagdollController.RegisterAndCheckRecentCollision(_collider, TimeBetweenOnStayForces);

        if (bumpedRecently)
        {
            return;
        }

        ApplyForce(collision, fgcc);

        // The local player hears the 2D event. If that event is empty, or the player is not local,
        // the positional event plays at the other object's position.
        if (fgcc.IsLocalPlayer && !string.IsNullOrEmpty(_audioEventOnBounce2D))
        {
            AudioManager.PlayOneShot(_audioEventOnBounce2D, new Vector3());
        }
        else if (!string.IsNullOrEmpty(_audioEventOnBounce))
        {
            AudioManager.PlayOneShot(_audioEventOnBounce, collision.transform.position);
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        FallGuysCharacterController fgcc;
        if (!IsValidPlayerCollision(out fgcc, collision))
        {
            return;
        }

        // Players never bumped on enter are not pushed while they stay in contact.
        if (!_fallGuyLastCollision.ContainsKey(fgcc))
        {
            return;
        }

        // For example, with the last bump at 10.0, stay does nothing at 10.4, pushes at 10.6, and
        // ApplyForce moves the stamp to 10.6.
        if (Time.time - _fallGuyLastCollision[fgcc] > TimeBetweenOnStayForces)
        {
            ApplyForce(collision, fgcc);
        }
    }

    public void SetPower(float power, ParameterVariable variable, int powerIndex)
    {
        _multiplier = power;
    }

    /// <summary>
    /// This sets the raw value, before any timestep scaling.
    /// </summary>
    public void SetBumpForce(float bumpForce)
    {
        _bumpForce = bumpForce;
    }

    private float CalculateBaseForce()
    {
        if (_translateBumpForce)
        {
            return _bumpForce * Time.fixedDeltaTime;
        }
        else
        {
            return _bumpForce;
        }
    }
}
