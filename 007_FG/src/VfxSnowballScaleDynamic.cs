/*
 * Keeps a pooled snow-trail effect under a rolling snowball while it touches ground, scaled to the
 * snowball's size. Start records the effect's offset relative to the snowball's scale and takes a
 * trail instance from the pool. OnDestroy returns that instance to the pool. Ground contact is
 * rebuilt each physics step: FixedUpdate clears the flag and OnCollisionStay, which Unity calls
 * after it, sets it again from qualifying contacts. LateUpdate then turns emission on or off and,
 * while grounded, places, scales and tilts the trail.
 */
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Serialization;

public class VfxSnowballScaleDynamic : FGBehaviour
{
    //Related to the Trail VFX that follows the snowball around
    [SerializeField] private ParticleSystemPool _trailVfxPool;
    private ParticleSystemPool _trailVfxPoolInstance;
    private ParticleSystem _trailVfx;
    private VfxSnowballTrailController _trailController;
    private Transform _trailVfxTransform;

    /// <summary>
    /// Parent transform that holds all the ParticleSystems
    /// for the Snowball VFX. Used to calculate offset from
    /// snowball_mesh object.
    /// </summary>
    [SerializeField, FormerlySerializedAs("_vfxParentTransform")] private Transform _vfxTransformTarget;

    private Vector3 _initialOffsetFactor;
    private bool _isTouchingGround;
    [SerializeField] private LayerMask _groundMask;
    private Vector3 _surfaceNormal;

    private void Awake()
    {
        if (GameState.IsStandaloneServer)
        {
            // Only this component is removed on a standalone server; the snowball object stays.
            Destroy(this);
        }
    }

    private void Start()
    {
        // Stores the offset per unit of X scale. For example, an offset of (0, -1, 0) at scale 2
        // becomes (0, -0.5, 0), which places the trail 2 below the centre at scale 4.
        _initialOffsetFactor =
            (_vfxTransformTarget.position - CachedTransform.position) / CachedTransform.localScale.x;

        SetupTrailVfx();
    }

    private void SetupTrailVfx()
    {
        _trailVfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool(_trailVfxPool);
        _trailVfx = _trailVfxPoolInstance.Get();

        // If the pool yields nothing, the component removes itself.
        if (_trailVfx == null)
        {
            Destroy(this);
            return;
        }

        _trailVfx.gameObject.SetActive(true);
        _trailVfxTransform = _trailVfx.transform;
        _trailController = _trailVfx.GetComponent<VfxSnowballTrailController>();
        GDbg.assert(_trailController != null,
            "[VfxSnowballScaleDynamic] Trail Controller is Null - Please ensure the component is added to the trail VFX particle system.");
    }

    private void OnDestroy()
    {
        if (_trailVfxPoolInstance != null && _trailVfx != null)
        {
            _trailVfxPoolInstance.Return(_trailVfx);
        }
    }

    private void FixedUpdate()
    {
        _isTouchingGround = false;
    }

    private void OnCollisionStay(Collision col)
    {
        for (int i = col.contactCount, j = 0; j < i; j++)
        {
            var contact = col.GetContact(j);
            
            // The layer is in the mask exactly when OR-ing its bit into the mask leaves the mask
            // unchanged. Only surfaces tilted less than 45° from flat count as ground, and the
            // first match wins.
            if (_groundMask == (_groundMask | 1 << contact.otherCollider.gameObject.layer)
                && Vector3.Angle(contact.normal, Vector3.up) < 45f)
            {
                _isTouchingGround = true;
                _surfaceNormal = contact.normal;
                break;
            }
        }
    }

    public void LateUpdate()
    {
        _trailController.IsEmitting = _isTouchingGround;

        // While airborne the trail stays where it was last placed and only its emission stops.
        if (!_isTouchingGround) return;

        // Scale the trail VFX as we scale the snowball
        var radius = CachedTransform.localScale.x;

        _trailController.SetTrailVfxProperties(radius);

        // Set the location of the Trail VFX
        _trailVfxTransform.position = CachedTransform.position + _initialOffsetFactor * radius;

        // Set the upright-ness of the VFX
        _trailVfxTransform.rotation = Quaternion.LookRotation(Vector3.forward, _surfaceNormal);
    }
}
