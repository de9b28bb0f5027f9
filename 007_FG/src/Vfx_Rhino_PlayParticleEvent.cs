using System.Collections;
using UnityEngine;
using Rennelor.Tools.Utils;

/// <summary>
/// Plays particle systems from timeline signals and hides them again once they have finished.
/// </summary>
public class Vfx_Rhino_PlayParticleEvent : MonoBehaviour
{
    /// <summary>
    /// Each serialized system is read in Awake, so all three must be assigned or Awake throws.
    /// </summary>
    [SerializeField]
    private ParticleSystem _snoutSteamParticleSystem = null;
    [SerializeField]
    private ParticleSystem _windConeParticleSystem = null;
    [SerializeField]
    private ParticleSystem _hitParticleSystem = null;

    /// <summary>
    /// Seconds from activation until the system is hidden: emission duration plus start lifetime,
    /// so particles emitted at the very end can finish their life.
    /// </summary>
    private float _snoutDelayBeforeDestroy;
    private float _windDelayBeforeDestroy;
    private float _hitDelayBeforeDestroy;

    private void Awake()
    {
        // Example: a duration of 2 and a start lifetime of 1.5 give 3.5 seconds before the object
        // is deactivated.
        _snoutDelayBeforeDestroy = _snoutSteamParticleSystem.main.duration + _snoutSteamParticleSystem.main.startLifetimeMultiplier;
        _windDelayBeforeDestroy = _windConeParticleSystem.main.duration + _windConeParticleSystem.main.startLifetimeMultiplier;
        _hitDelayBeforeDestroy = _hitParticleSystem.main.duration + _hitParticleSystem.main.startLifetimeMultiplier;
    }

    /// <summary>
    /// Play the steam particle system.
    /// This methods attaches itself to timeline's signal reciever.
    /// </summary>
    public void SnoutSteamPlayParticle()
    {
        _snoutSteamParticleSystem.gameObject.SetActive(true);
        // Every call starts its own hide timer, and none of the timers are cancelled.
        StartCoroutine(DestroyParticleCoroutine(_snoutSteamParticleSystem, _snoutDelayBeforeDestroy));
    }

    /// <summary>
    /// Play the wind cone particle system.
    /// This methods attaches itself to timeline's signal reciever.
    /// </summary>
    public void WindConePlayParticle()
    {
        _windConeParticleSystem.gameObject.SetActive(true);
        StartCoroutine(DestroyParticleCoroutine(_windConeParticleSystem, _windDelayBeforeDestroy));
    }

    /// <summary>
    /// Play the hit particle system.
    /// This methods attaches itself to timeline's signal reciever.
    /// </summary>
    public void HitPlayParticle()
    {
        _hitParticleSystem.gameObject.SetActive(true);
        StartCoroutine(DestroyParticleCoroutine(_hitParticleSystem, _hitDelayBeforeDestroy));
    }

    /// <summary>
    /// Coroutine to hide the particle after the designated delay.
    /// </summary>
    /// <param name="particleSystem">Particle System</param>
    /// <param name="delay">The delay before destroying</param>
    private IEnumerator DestroyParticleCoroutine(ParticleSystem particleSystem, float delay)
    {
        // The delay is fixed in Awake, so later changes to the system's duration or lifetime are
        // not picked up.
        yield return CoroutineUtils.WaitForSeconds.Get(delay);
        // The object is only deactivated, not destroyed, so the same system can be activated again
        // by the next signal.
        particleSystem.gameObject.SetActive(false);
    }
}
