/*
 * Makes an object disappear on request. After a delay it takes a pooled smoke effect, shapes it to
 * its mesh, hides the mesh and stops collisions. It then destroys itself once the requested total
 * time has passed. The pool instance is fetched in Start, and the pooled particle goes back to the
 * pool either at the end of the sequence or in OnDestroy.
 */
using System.Collections;
using FG.Common;
using FG.Common.LODs;
using MIVAREX.Utility;
using UnityEngine;
using Rennelor.Tools.Utils;

public class VanishingDoorPiece : FGBehaviour
{
    [SerializeField] MeshRenderer _mesh;
    [SerializeField] ParticleSystemPool _particleSystemPool;
    [SerializeField] float _particlePlayDelay = 1f;
    [SerializeField] Collider _col;
	public float ParticlePlayDelay { get { return _particlePlayDelay; } }

	ParticleSystemPool _particleSystemPoolInstance;
	ParticleSystem _particleSystemPoofSmoke;
    bool _isVanishSequenceRunning = false;

    Rigidbody _rb;

    void Awake()
    {
        _rb = GetComponent<Rigidbody>();
    }

    void Start()
    {
        _particleSystemPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool(_particleSystemPool);
    }

    public void StartVanishSequence(float timeToVanish, LodController lodController = null)
    {
        // Repeated calls while a sequence runs are ignored; the flag is never cleared because the
        // object is destroyed at the end.
        if (!_isVanishSequenceRunning)
        {
            if (lodController != null)
            {
                // The LOD controller is told to drop this collider and rigidbody before they are
                // disabled and destroyed.
                lodController.RemoveReference(_col, _rb);
            }

            StartCoroutine(VanishSequence(timeToVanish));
            _isVanishSequenceRunning = true;
        }
    }

    IEnumerator VanishSequence(float timeToVanish)
    {
        yield return CoroutineUtils.WaitForSeconds.Get(_particlePlayDelay);
        _particleSystemPoofSmoke = _particleSystemPoolInstance.Get();
        bool hasParticle = _particleSystemPoofSmoke != null;
        if (hasParticle)
        {
            // Every child system, including inactive ones, that emits from a mesh renderer shape
            // is pointed at this piece's mesh so the smoke takes its form.
            ParticleSystem[] pss = _particleSystemPoofSmoke.GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0, iEnd = pss.Length; i < iEnd; ++i)
            {
                ParticleSystem ps = pss[i];
                ParticleSystem.ShapeModule shapeModule = ps.shape;
                if (shapeModule.shapeType == ParticleSystemShapeType.MeshRenderer)
                {
                    shapeModule.meshRenderer = _mesh;
                }
            }
            _particleSystemPoofSmoke.gameObject.SetActive(true);
        }

        _mesh.enabled = false;

        // If we're using a rigidbody then turn off collision detection so we don't have invisible obstacles
        if (_rb != null)
        {
            _rb.detectCollisions = false;
        }
        else
        {
            Debug.LogWarningFormat(this, "Vanish Sequence called on {0} with no rigid body", nameof(VanishingDoorPiece));
        }

        // The play delay counts toward the total, e.g. a timeToVanish of 3 with a 1 second delay
        // waits 2 more, and a total shorter than the delay waits zero.
        var remainingVanishTime = Mathf.Max(timeToVanish - _particlePlayDelay, 0);
        yield return CoroutineUtils.WaitForSeconds.Get(remainingVanishTime);

        // Recycle the particle
        if (hasParticle)
        {
            _particleSystemPoolInstance.Return(_particleSystemPoofSmoke);
            _particleSystemPoofSmoke = null;
        }

        Destroy(gameObject);
    }

    void OnDestroy()
    {
        // This covers destruction before the sequence finishes, so the pooled particle is still
        // returned.
        if (_particleSystemPoofSmoke != null)
        {
            _particleSystemPoolInstance.Return(_particleSystemPoofSmoke);
            _particleSystemPoofSmoke = null;
        }
    }
}
