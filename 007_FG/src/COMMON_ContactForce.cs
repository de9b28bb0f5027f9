/*
 * On the server only, gives this rigidbody a velocity change along a set direction when it
 * collides with anything, with a character, or with one chosen object, depending on
 * _collisionType. It can also add a push along the character's flattened forward.
 */
using FG.Common;
using UnityEngine;

public class COMMON_ContactForce : FGBehaviour
{
    [SerializeField]
    private Rigidbody _rigidbody;
    
    [SerializeField]
    private Vector3 _direction = Vector3.up;
    [SerializeField]
    private float _force;
    [SerializeField]
    private bool _isRelativeDirection;
    
    [SerializeField]
    protected CollisionType _collisionType = CollisionType.Anything;

    [ShowIf(nameof(_collisionType), CollisionType.SpecificObject)]
    [SerializeField]
    private GameObject _collisionObject;

    [ShowIf(nameof(_collisionType), CollisionType.FallGuy)]
    [SerializeField]
    protected bool _applyForwardFallGuyForce = false;
    [ShowIf(nameof(_applyForwardFallGuyForce))] 
    [SerializeField]
    protected float _fallGuyForwardForce;

    protected enum CollisionType
    {
        Anything,
        FallGuy,
        SpecificObject
    }

    protected virtual void Awake()
    {
        if (_rigidbody == null)
        {
            _rigidbody = GetComponent<Rigidbody>();
        }

        // Normalised once so that _force alone sets the size of the push.
        _direction.Normalize();
    }

    protected void OnCollisionEnter(Collision collision)
    {
        if (GameState.IsGameServer)
        {
            FallGuysCharacterController fgcc = null;
            // && binds tighter than ||, so the character test runs only for the FallGuy type;
            // otherwise fgcc stays null.
            if (_collisionType == CollisionType.Anything
                || _collisionType == CollisionType.FallGuy &&
                GameState.IsPlayerOrRagdollCollider(collision.collider, out fgcc) 
                || (_collisionType == CollisionType.SpecificObject && collision.gameObject == _collisionObject))
            {
                DoCollisionReaction(fgcc);
            }
        }
    }

    protected virtual void DoCollisionReaction(FallGuysCharacterController fgcc)
    {
        ApplyForce(fgcc);
    }

    protected void ApplyForce(FallGuysCharacterController fgcc)
    {
        // A relative direction is rotated into world space by this transform.
        Vector3 direction = _isRelativeDirection ? transform.TransformDirection(_direction).normalized : _direction;
        _rigidbody.AddForceMT(_force * direction, ForceMode.VelocityChange);
        if (_collisionType == CollisionType.FallGuy && _applyForwardFallGuyForce)
        {
            // Dropping y keeps the push horizontal, e.g. forward (0.6,0.8,0) becomes (1,0,0).
            Vector3 fgForward = fgcc.CachedTransform.forward.ReplaceComponents(y:0).normalized;
            _rigidbody.AddForceMT(_fallGuyForwardForce * fgForward, ForceMode.VelocityChange);
        }
    }
}
