/*
 * Holds per-object particle optimisation overrides and hands them to the optimiser when asked.
 * While enabled, it listens for OnPreOptimiseParticlesEvent on the global broadcaster. It answers
 * each event by passing itself to the event's ParticleOptimisationManager through
 * ApplyParticleOptimisationSetup.
 */
using UnityEngine;

public class LegacyParticleOptimisationSettings : MonoBehaviour
{
    [SerializeField, Tooltip("The systems these overrides apply to")]
    private ParticleSystem[] _affectedSystems = new ParticleSystem[0];

    [SerializeField, Tooltip("Kill switch for particle culling. If this particle system is integral to the level you can set it to true")]
    private bool _disableCullingEntirely = false;

    [SerializeField, Tooltip("The particle optimiser will gradually reduce particles down to this number, blended over distance, until cullDistance is met")]
    private int _farMaxParticles = 0;

    [Tooltip("Multiplies the distance at which these particles will be culled. For the default cull distance values, see relevant PlatformSettings")]
    [SerializeField]
    private float _cullDistanceMultiplier = 1;

    [Tooltip("When enabled, the optimiser gradually reduces the emission rate according to your distance")]
    [SerializeField]
    private bool _enableEmissionRateReduction = true;

    public ParticleSystem[] AffectedSystems { get { return _affectedSystems; } }
    public int FarMaxParticles { get { return _farMaxParticles; } }
    public float CullDistanceMultiplier { get { return _cullDistanceMultiplier; } }
    public bool EnableEmissionRateReduction { get { return _enableEmissionRateReduction; } }
    public bool DisableCullingEntirely { get { return _disableCullingEntirely; } }

    private void OnEnable()
    {
        // Registration is paired with Deregister in OnDisable, so disabled instances supply no
        // settings.
        Events.Broadcaster.Instance.Register<OnPreOptimiseParticlesEvent>(OnPreOptimiseParticles);
    }
    private void OnDisable()
    {
        Events.Broadcaster.Instance.Deregister<OnPreOptimiseParticlesEvent>(OnPreOptimiseParticles);
    }

    private void OnPreOptimiseParticles(OnPreOptimiseParticlesEvent evt)
    {
        evt.ParticleOptimisationManager.ApplyParticleOptimisationSetup(this);
    }

    private void Reset()
    {
        // Unity's editor Reset callback fills the list with the active ParticleSystem components
        // on this object and its descendants.
        _affectedSystems = GetComponentsInChildren<ParticleSystem>();
    }
}
