/*
 * At Awake, removes any ParticleSystem on its GameObject, then removes itself.
 */
using UnityEngine;

public class DestroyParticleSystemOnPlay : MonoBehaviour
{
    private void Awake()
    {
        var partSys = GetComponent<ParticleSystem>();
        if (partSys != null)
        {
            Destroy(partSys);
        }
        Destroy(this);
    }
}
