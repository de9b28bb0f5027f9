/*
 * Plays a short pulse on a laser bar when a player collider hits it: two pooled beam-end particles
 * at the left and right transforms, plus a shader value driven along an animation curve.
 * Collisions arrive through a ColliderEvents subscription that Awake adds and OnDestroy removes.
 * The running coroutine handle doubles as the busy flag, so hits during a pulse are ignored until
 * the coroutine returns both particle instances and clears the handle.
 */
using FG.Common;
using MIVAREX.Utility;
using System.Collections;
using UnityEngine;

public class LaserBarVfx : FGBehaviour
{
    [SerializeField] private float _pulseDuration = 1.0f;
    [SerializeField] private AnimationCurve _pulseShaderCurve = null;

    [SerializeField] private ColliderEvents _colliderEvents = null;

    [SerializeField] private Transform _beamEndVfxLeftTransform = null;
    [SerializeField] private Transform _beamEndVfxRightTransform = null;
    [SerializeField] private ParticleSystemPool _beamEndVfxPool = null;
    private ParticleSystemPool _beamEndVfxPoolInstance = null;

    [SerializeField] private Renderer _laserBarRenderer = null;
    private MaterialPropertyBlock _materialPropertyBlock;

    private ParticleSystem _beamEndVfxInstanceLeft;
    private ParticleSystem _beamEndVfxInstanceRight;

    private Coroutine _pulseVfxCoroutine;
    private float _pulseCounter;
    private bool IsBeamVfxPlaying => _pulseVfxCoroutine != null;

    private void Awake()
    {
        // With no GameState, Awake stops here and leaves the collision hook and the pool unset.
        if (GameState == null) return;

        if (!GameState.HasGameClient)
        {
            Destroy(this);
        }

        if (_colliderEvents != null)
        {
            _colliderEvents.OnCollisionEnterAction += OnCollisionEnter;
        }

        _beamEndVfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool(_beamEndVfxPool);
        _materialPropertyBlock = new MaterialPropertyBlock();
    }

    private void OnDestroy()
    {
        if (_colliderEvents != null)
        {
            _colliderEvents.OnCollisionEnterAction -= OnCollisionEnter;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (GameState.IsPlayerCollider(collision.collider) && !IsBeamVfxPlaying)
        {
            PlayBeamVfx();
        }
    }

    private void PlayBeamVfx()
    {
        // The instances are taken with Get rather than played as one-shots, so the coroutine can
        // hand them back explicitly when the pulse ends.
        _beamEndVfxInstanceLeft = _beamEndVfxPoolInstance.Get();
        _beamEndVfxInstanceRight = _beamEndVfxPoolInstance.Get();

        _beamEndVfxPoolInstance.PlayOneShotWithInstance(_beamEndVfxInstanceLeft, true, false, _beamEndVfxLeftTransform.position, _beamEndVfxLeftTransform.rotation, _beamEndVfxLeftTransform, true);
        _beamEndVfxPoolInstance.PlayOneShotWithInstance(_beamEndVfxInstanceRight, true, false, _beamEndVfxRightTransform.position, _beamEndVfxRightTransform.rotation, _beamEndVfxRightTransform, true);

        _pulseCounter = 0;
        _pulseVfxCoroutine = StartCoroutine(PulseBeamRoutine());
    }

    private IEnumerator PulseBeamRoutine()
    {
        // Clamping makes the last pass evaluate the curve at exactly 1 before the loop exits; a
        // zero duration skips the loop and returns the instances at once. Example: a duration of 1
        // with 0.4 s elapsed evaluates the curve at 0.4.
        while(_pulseCounter < _pulseDuration)
        {
            _pulseCounter = Mathf.Clamp(_pulseCounter + Time.deltaTime, 0, _pulseDuration);
            var time = _pulseCounter / _pulseDuration;
            var shaderValue = _pulseShaderCurve.Evaluate(time);

            // Reading the renderer's block first keeps any other overrides already on it.
            _laserBarRenderer.GetPropertyBlock(_materialPropertyBlock);
            _materialPropertyBlock.SetFloat("_OuterFresnelScale", shaderValue);
            _laserBarRenderer.SetPropertyBlock(_materialPropertyBlock);

            yield return null;
        }

        _beamEndVfxPoolInstance.Return(_beamEndVfxInstanceLeft);
        _beamEndVfxPoolInstance.Return(_beamEndVfxInstanceRight);

        // Clearing the handle lets the next player hit start a new pulse.
        _pulseVfxCoroutine = null;
    }
}
