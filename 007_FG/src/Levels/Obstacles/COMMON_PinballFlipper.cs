/*
 * A pivoting flipper that, while opening, or also while closing if configured, launches players
 * and optionally other rigidbodies it collides with. The launch runs along the contact normal
 * flattened onto the flipper's up plane. A hit only counts if it is inside the collider's vertical
 * extent and inside the arc still to be swept. Per-activation sets stop repeated launches on each
 * collision stay, and SetState clears them when a forceful swing begins. Audio plays on
 * activation, on each new player hit, and as a bonus once enough players are hit.
 */
using System.Collections.Generic;
using FG.Common;
using UnityEngine;

using UnityEngine.Serialization;

namespace Levels.Obstacles
{
public class COMMON_PinballFlipper : COMMON_Pivotable
{
    /// <summary>
    /// The bonus sound plays once per activation, when the hit list reaches exactly this count.
    /// </summary>
    const int kNumberOfHitPlayersToPlayBonusAudio = 4;        
    
    [SerializeField] private bool _applyForceToRigidbodies = false;
    
    [FormerlySerializedAs("_launchForce")]
    [SerializeField] private float _fallGuyLaunchForce;
    [SerializeField] private float _rigidbodyLaunchForce;
    [SerializeField] private Collider _collider;
    [SerializeField] private bool _applyForceWhenClosing;

    /// <summary>
    /// Objects already launched during the current swing; they are ignored until SetState clears
    /// the sets.
    /// </summary>
    HashSet<FallGuysCharacterController> _fallguysBeingFlipped = new HashSet<FallGuysCharacterController>();
    
    HashSet<Rigidbody> _rigidbodiesBeingFlipped = new HashSet<Rigidbody>();
    
    /// <summary>
    /// Distinct players hit this activation, used only for audio; the list is cleared in SetState
    /// alongside the sets.
    /// </summary>
    List<FallGuysCharacterController> _playersHitOnThisActivation = new List<FallGuysCharacterController>();

    Vector3 _startVector;
    Vector3 _endVector;
    float   _halfHeight;

    protected override void Start()
    {
        base.Start();
        CalcVectors();

        if (_collider is MeshCollider)
        {
            // Mesh and box sizes are local, so they are scaled by the absolute lossy y scale;
            // other colliders use world-space bounds directly.
            _halfHeight = (_collider as MeshCollider).sharedMesh.bounds.extents.y;
            _halfHeight *= Mathf.Abs(_collider.transform.lossyScale.y);
        }
        else if (_collider is BoxCollider)
        {
            _halfHeight = (_collider as BoxCollider).size.y / 2;
            _halfHeight *= Mathf.Abs(_collider.transform.lossyScale.y);
        }
        else
        {
            _halfHeight = _collider.bounds.size.y / 2;
        }
    }

    void CalcVectors()
    {
        _startVector = CachedTransform.forward;

        // Taking absolute values ignores the sign of the axis, so the swing direction of the end
        // vector comes from the sign of _endRotation.
        Vector3 axis = new Vector3(
            Mathf.Abs(_rotationAxis.x),
            Mathf.Abs(_rotationAxis.y),
            Mathf.Abs(_rotationAxis.z));
        Vector3 globalAxis = CachedTransform.TransformDirection(axis);

            
        // Rotating the start forward by _endRotation degrees about that world axis gives the
        // forward direction at full swing.
        Quaternion rotationFromStartToEnd = Quaternion.AngleAxis(_endRotation, globalAxis);
        Quaternion finalRotation = rotationFromStartToEnd;
        _endVector = finalRotation * _startVector;
    }
    
    void OnCollisionEnter(Collision collision)
    {
        HandleCollision(collision);
    }

    /// <summary>
    /// Stay is handled as well, so objects already touching when a swing starts are launched; the
    /// sets limit this to once per swing.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        HandleCollision(collision);
    }

    void HandleCollision(Collision collision)
    {
        bool shouldApplyForce =
            _state == State.Opening ||
            (_state == State.Closing && _applyForceWhenClosing);

        if(shouldApplyForce == false)
        {
            return;
        }

        Vector3 normal;
        // The rigidbody branch runs only when the player branch's conditions do not all hold.
        if (GameState.IsPlayerOrRagdollCollider(collision.collider, out FallGuysCharacterController fgcc) 
            && _fallguysBeingFlipped.Contains(fgcc) == false 
            && ShouldApplyForceToObject(collision, fgcc.CachedTransform.position, out normal))
        {
            ApplyForceToPlayer(fgcc, normal);
        }
        else if (_applyForceToRigidbodies)
        {
            Rigidbody rb = collision.rigidbody;

            if (rb != null && _rigidbodiesBeingFlipped.Contains(rb) == false && ShouldApplyForceToObject(collision, rb.position, out normal))
            {
                ApplyForceToNonPlayerRigidbody(rb, normal);
            }
        }
    }

    private bool ShouldApplyForceToObject(Collision collision, Vector3 objectPosition, out Vector3 normal)
    {
        normal = Vector3.zero;
        ContactPoint contactPoint = collision.GetContact(0);

        // Contacts above or below the collider's half height, measured in the flipper's local y,
        // are rejected.
        if (Mathf.Abs(CachedTransform.InverseTransformPoint(contactPoint.point).y) >= _halfHeight)
        {
            return false;
        }

        Vector3 flipperVector = CachedTransform.forward;
        Vector3 fromObjectToPivotPoint = (objectPosition - CachedTransform.position).normalized;

        // The target is the full-swing vector while opening and the start vector while closing.
        Vector3 endVector = _state == State.Opening ? _endVector : _startVector;

        float flipperToEndAngle = Vector3.Angle(flipperVector, endVector); 
        float flipperToObjectAngle = Vector3.Angle(flipperVector, fromObjectToPivotPoint); 
        // Angles are unsigned, so both tests are needed. With 40 degrees left to sweep, an object
        // 15 degrees from the flipper and 25 from the end passes; one 50 degrees from the flipper
        // fails.
        float endToObjectAngle = Vector3.Angle(endVector, fromObjectToPivotPoint); 

        // Hit point is in the angle between the flipper and it's end
        if (flipperToObjectAngle <= flipperToEndAngle && endToObjectAngle <= flipperToEndAngle)
        {
            normal = -contactPoint.normal;
            // Flattening onto the flipper's up plane keeps the launch horizontal relative to the
            // flipper.
            normal = Vector3.ProjectOnPlane(normal, CachedTransform.up);
            return true;
        }

        return false;
    }
    
    private void ApplyForceToPlayer(FallGuysCharacterController fgcc, Vector3 normal)
    {
        // Players are always ragdolled by the flipper, whatever the force.
        fgcc.ApplyExternalForce(normal, normal * _fallGuyLaunchForce, fgcc.CachedTransform.position, CachedGameObject, true, ForceMode.Impulse, false);
        _fallguysBeingFlipped.Add(fgcc);
        PlayFGCCAudioEvents(fgcc);
    }

    private void PlayFGCCAudioEvents(FallGuysCharacterController fgcc)
    {
        if (_playersHitOnThisActivation.Contains(fgcc) == false)
        {
            string impactEvent = AudioManager.EventMasterData.PinballFlipperHit;

            if (fgcc.IsLocalPlayer)
            {
                impactEvent = AudioManager.EventMasterData.PinballFlipperHitPlayer;
            }

            AudioManager.PlayOneShot(impactEvent, CachedTransform.position);
            _playersHitOnThisActivation.Add(fgcc);

            if (_playersHitOnThisActivation.Count == kNumberOfHitPlayersToPlayBonusAudio)
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.PinballFlipperBonus, CachedTransform.position);
            }
        }
    }

    private void ApplyForceToNonPlayerRigidbody(Rigidbody rb, Vector3 normal)
    {
        rb.AddForceMT(normal * _rigidbodyLaunchForce, ForceMode.Impulse);
        _rigidbodiesBeingFlipped.Add(rb);
    }

    protected override void SetState(State state)
    {
        // Opening and Closing are set again on every step of the swing, so only a real change
        // clears the sets.
        bool stateChanged = _state != state;
        // The base is called first so _state already holds the new state in the check below.
        base.SetState(state);

        // Clearing at the start of opening, or at the start of a closing that applies force, lets each object be
        // launched again.
        if(stateChanged && (_state == State.Opening || (_state == State.Closing && _applyForceWhenClosing)))
        {
            // Start of opening
            ClearObjectsBeingFlipped();
            AudioManager.PlayOneShot(AudioManager.EventMasterData.PinballFlipperActivate, CachedTransform.position);
            _playersHitOnThisActivation.Clear();
        }
    }
        
    public void OnDrawGizmos()
    {
        // Draws the full-swing direction, 5 units long, in the scene view.
        Debug.DrawLine(CachedTransform.position, CachedTransform.position + _endVector * 5f);
    }

    private void ClearObjectsBeingFlipped()
    {
        _fallguysBeingFlipped.Clear();
        _rigidbodiesBeingFlipped.Clear();
    }
}
}
