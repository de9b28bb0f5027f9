/*
 * Lowers particle counts and emission rates of particle systems as they get farther from the
 * camera. SceneLoaded resets state, broadcasts OnPreOptimiseParticlesEvent carrying this manager,
 * then records every particle system found, with its current max-particle count and emission rate
 * and any per-system settings registered through ApplyParticleOptimisationSetup. Update then
 * visits a fixed number of recorded systems per frame, in round-robin order, and sets each one's
 * limits from its distance to the camera. Initialise supplies the default cull distance and the
 * per-frame visit count.
 */
using System.Collections.Generic;
using System.Linq;
using MIVAREX.Utility;
using UnityEngine;
using Events;

public struct  OnPreOptimiseParticlesEvent : IEvent
{
    public readonly ParticleOptimisationManager ParticleOptimisationManager;

    public OnPreOptimiseParticlesEvent(ParticleOptimisationManager inParticleOptimisationManager)
    {
        ParticleOptimisationManager = inParticleOptimisationManager;
    }
}

public class ParticleOptimisationManager
{
    class OptimisedParticles
    {
        public ParticleSystem Particles { get; set; }
        public int NearMaxParticles { get; set; }
        public int FarMaxParticles { get; set; }
        public float RateMultiplier { get; set; }
        public float MaxCullDistance { get; set; }

        public bool EnableEmissionRateReduction { get; set; }
    }

    /// <summary>
    /// Stays false until a scene scan finds at least one particle system, so Update does nothing
    /// before that.
    /// </summary>
    bool m_enabled = false;

    float m_defaultMaxCullDistance = 10f;
    int m_numUpdatesPerFrame = 10;
    List<OptimisedParticles> m_particleList = new List<OptimisedParticles>();
    int m_currentParticleIndex = 0;

    /// <summary>
    /// Settings keyed by system. They are read during the next SceneLoaded scan and cleared at its
    /// end, so a registration applies to one scan only.
    /// </summary>
    Dictionary<ParticleSystem, LegacyParticleOptimisationSettings> _particleOptimisationSetupBySystem = new Dictionary<ParticleSystem, LegacyParticleOptimisationSettings>();

    public void Initialise(float defaultCullDistance, int updatesPerFrame)
    {
        GDbg.DebugLog("Initialising particle optimiser - CullDist: " + defaultCullDistance.ToString() + ", FrameUpdates: " + updatesPerFrame.ToString());

        m_numUpdatesPerFrame = updatesPerFrame;
        m_defaultMaxCullDistance = defaultCullDistance;
    }

    public void Update(Transform cameraTransform)
    {
        if(m_enabled)
        {
            Vector3 cameraPosition = Vector3.zero;
            // With no transform given, Camera.main is used. If there is no main camera either, the
            // whole frame is skipped.
            if (null != cameraTransform)
            {
                cameraPosition = cameraTransform.position;
            }
            else
            {
                var camera = Camera.main;
                if(null != camera)
                {    
                    cameraPosition = camera.transform.position; 
                }
                else
                {
                    return;
                }
            }

            int totalParticles = m_particleList.Count;

            if(totalParticles > 0)
            {
                // Index wrapping makes this a round robin. For example, 25 systems at 10 per frame
                // are covered in 2.5 frames, and if the count per frame exceeds the list size,
                // some systems are visited twice in one frame.
                for(int i = 0; i < m_numUpdatesPerFrame; ++i)
                {
                    if(m_currentParticleIndex >= totalParticles)
                    {
                        m_currentParticleIndex = 0;
                    }

                    var optimisedParticle = m_particleList[m_currentParticleIndex];
                    if (optimisedParticle != null && null != optimisedParticle.Particles)
                    {
                        var particles = optimisedParticle.Particles;
                        var mainModule = particles.main;
                        var emissionModule = particles.emission;

                        float dist = Vector3.Distance(particles.transform.position, cameraPosition);

                        // Checking this first also covers a MaxCullDistance of 0, which would
                        // otherwise divide by zero below.
                        if (dist >= optimisedParticle.MaxCullDistance)
                        {
                            mainModule.maxParticles = 0;
                            emissionModule.rateOverTimeMultiplier = 0.0f;
                        }
                        else
                        {
                            // Example: MaxCullDistance 10 and distance 5 give t = 0.5 and EaseOut
                            // = 1 - 0.5³ = 0.875. With Near 100 and Far 0 that is floor(12.5) = 12
                            // particles, and with reduction on the rate becomes RateMultiplier ×
                            // 0.125.
                            float relDist = EaseOut(dist / optimisedParticle.MaxCullDistance);
                            mainModule.maxParticles = Mathf.FloorToInt(Mathf.Lerp(optimisedParticle.NearMaxParticles, optimisedParticle.FarMaxParticles, relDist));
                            emissionModule.rateOverTimeMultiplier = optimisedParticle.EnableEmissionRateReduction ? optimisedParticle.RateMultiplier * (1.0f - relDist) : optimisedParticle.RateMultiplier;
                        }

                    }
                    m_currentParticleIndex++;
                }
            }
        }
    }

    float EaseOut(float t)
    {
        // Cubic ease-out: it rises fast near 0 and flattens towards 1, so limits drop sharply even
        // at moderate distance.
        float f = 1.0f - t;
        return 1.0f - f * f * f;
    }

    public void SceneLoaded(string[] refactoredParticleSystems, float refactorMultiplier)
    {
        // Reset runs before the broadcast, so the list and the enabled flag are fresh before
        // anything is scanned.
        Reset();
        Broadcaster.Instance.Broadcast<OnPreOptimiseParticlesEvent>(new OnPreOptimiseParticlesEvent(this));
        ParticleSystem[] allSystems = GameObject.FindObjectsOfType<ParticleSystem>();
        if(null != allSystems)
        {
            if (allSystems.Length > 0)
            {
                foreach(var particleSystem in allSystems)
                {
                    // Systems that are not registered leave source null and take the default
                    // values below. Registered systems flagged to disable culling are never
                    // recorded, so Update never touches them.
                    if(_particleOptimisationSetupBySystem.TryGetValue(particleSystem, out var source))
                    {
                        if (source.DisableCullingEntirely)
                        {
                            continue;
                        }
                    }

                    var entry = new OptimisedParticles();
                    entry.Particles = particleSystem;
                    // Near values are captured from the system as it is at scan time and become
                    // the limits used at distance zero.
                    entry.NearMaxParticles = particleSystem.main.maxParticles;
                    entry.RateMultiplier = particleSystem.emission.rateOverTimeMultiplier;
                    
                    if (source != null)
                    {
                        entry.FarMaxParticles = source.FarMaxParticles;
                        // A registered system's cull distance is the default scaled by its own
                        // multiplier.
                        entry.MaxCullDistance = m_defaultMaxCullDistance * source.CullDistanceMultiplier;
                        entry.EnableEmissionRateReduction = source.EnableEmissionRateReduction;
                    }
                    else
                    {
                        entry.FarMaxParticles = 0;
                        entry.MaxCullDistance = m_defaultMaxCullDistance;
                        entry.EnableEmissionRateReduction = false;
                    }
                    
                    // A name match is a substring test against each entry, and a match scales the
                    // stored base emission rate.
                    if (refactoredParticleSystems.Any(ps => particleSystem.name.Contains(ps)))
                    {
                        entry.RateMultiplier *= refactorMultiplier;
                    }
                    
                    m_particleList.Add(entry);
                }

                m_enabled = true;   // Indicate particles to be optimised only if there is anything to optimise in the current scene.
            }

            GDbg.DebugLog("Particle optimiser - Scene Loaded found " + allSystems.Length.ToString() + " particles in the scene");
        }
        _particleOptimisationSetupBySystem.Clear();
    }

    public void ApplyParticleOptimisationSetup(LegacyParticleOptimisationSettings source)
    {
        // A system listed by several settings keeps the last one applied.
        foreach (var system in source.AffectedSystems)
        {
            _particleOptimisationSetupBySystem[system] = source;
        }
    }

    /// <summary>
    /// Only the bookkeeping is cleared. Each particle system keeps whatever max-particle count and
    /// emission rate Update last set on it.
    /// </summary>
    public void Reset()
    {
        GDbg.DebugLog("Clearing Particle optimiser ");
        m_particleList.Clear();
        m_currentParticleIndex = 0;
        m_enabled = false;
    }
}
