/*
 * Makes the particle-system LOD handler start or stop emission, instead of hiding the renderer.
 */
using UnityEngine;

public class LodLevelParticleSystemEmissionState : LodLevelComponentState<ParticleSystem>
{
    protected override void SetObjectActiveState(ParticleSystem ps, bool isActive)
    {
        if (isActive)
        {
            ps.Play();
        }
        else
        {
            ps.Stop();
        }
    }
}
