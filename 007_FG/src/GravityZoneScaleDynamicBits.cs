/*
 * Once on wake, fits an edge particle emitter to a gravity zone by scaling both its shape and its
 * spawn rate by the zone's local X scale.
 */
using UnityEngine;

public class GravityZoneScaleDynamicBits : MonoBehaviour
{

    [SerializeField] private ParticleSystem _particlesEdge;

 
    [SerializeField] private float _particleSpawnRateMultiply = 5f;

    [SerializeField] private Transform _gravityZoneTransform;

    private Vector3 _defaultScaleToFitPrefab = new Vector3(1.05f, .56f, .05f);

    void Awake()
    {
        float currentScaleX = _gravityZoneTransform.localScale.x;
        ParticleSystem.ShapeModule shape = _particlesEdge.shape;

        // For example, an X scale of 2 gives a shape of (2.1, 1.12, 0.1) and 10 particles per
        // second.
        shape.scale = _defaultScaleToFitPrefab * currentScaleX;
        var emission = _particlesEdge.emission;
        emission.rateOverTime = _particleSpawnRateMultiply * currentScaleX;
    }


}
