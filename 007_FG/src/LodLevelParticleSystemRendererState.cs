/*
 * Makes the renderer LOD handler show or hide particles by toggling the renderer's enabled flag.
 */
using UnityEngine;

public class LodLevelParticleSystemRendererState : LodLevelComponentState<ParticleSystemRenderer>
{
    protected override void SetObjectActiveState(ParticleSystemRenderer psr, bool isActive)
    {
        psr.enabled = isActive;
    }
}
