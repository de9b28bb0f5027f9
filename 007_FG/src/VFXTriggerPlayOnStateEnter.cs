using UnityEngine;
using FG.Common;
using MIVAREX.Utility;

/* Used for if you want to play particles on multiple spawn locations.
 * CANNOT use VFXTriggerOnStateEnter on same animator. This script uses Coroutines
 * via PlayParticleWithDelay script */

public class VFXTriggerPlayOnStateEnter : StateMachineBehaviour
{
    /// <summary>
    /// Cached after the first lookup; the animator must carry a PlayParticleWithDelay, or this
    /// stays null and the call throws.
    /// </summary>
    private PlayParticleWithDelay _delayScript = null;

    [SerializeField] private int _spawnPointToUse;
    [SerializeField] private int _particleDelayAmount;
    [SerializeField] private ParticleSystemPool _particlePool;    
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        //gets component from state animator gameobject which is the LODRoot that has the spawn points on it
        if (animator.gameObject.TryGetComponent(out TransfromToStateBehaviourMultiple transformToStateBehaviour))
        {
            if(_delayScript == null)
            {
                _delayScript = animator.GetComponent<PlayParticleWithDelay>();
            }
            // _spawnPointToUse must be a valid index into vfxSpawnPoints. The delay is in whole
            // seconds.
            _delayScript.PlayParticle(_particlePool, transformToStateBehaviour.vfxSpawnPoints[_spawnPointToUse], _particleDelayAmount);
        }
    }
}
