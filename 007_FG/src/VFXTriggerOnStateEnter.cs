using FG.Common;
using FG.Common.LODs;
using UnityEngine;
using MIVAREX.Utility;

/* Important to note that the Particle Pool Cannon Little Pop has to be assigned through the inspector.
 * Also make sure the spawn point is set on the animation mixer as it slows down/speeds up to spawn in
 * sync with the animation */

public class VFXTriggerOnStateEnter : StateMachineBehaviour
{
    /// <summary>
    /// The pool asset must be set in the inspector; the manager resolves it to the live pool
    /// instance.
    /// </summary>
    [SerializeField] private ParticleSystemPool _cannonPuffVfxPool;    
    private ParticleSystemPool _cannonPuffVfxPoolInstance;
    private Transform _cannonPuffVfxSpawnPoint;

    /// <summary>
    /// Plays a puff at the spawn point each time the state is entered.
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        //gets component from state animator gameobject which is the LODRoot that has the spawn points on it (first pivot Sphere ref)
        if (animator.gameObject.TryGetComponent(out TransfromToStateBehaviour transformToStateBehaviour))
        {
            _cannonPuffVfxSpawnPoint = transformToStateBehaviour.vfxSpawnPoints;

            _cannonPuffVfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool<ParticleSystemPool>(_cannonPuffVfxPool);

            // No effect plays when no pool is registered or the spawn point is unassigned.
            if (_cannonPuffVfxPoolInstance != null && _cannonPuffVfxSpawnPoint != null)
            {
                // The particle is taken and handed back by the pool itself, so nothing here needs
                // cleanup.
                _cannonPuffVfxPoolInstance.PlayOneShotAndReturn(_cannonPuffVfxSpawnPoint.position, _cannonPuffVfxSpawnPoint.rotation, LodLevel.High, true);
            }
        }
    }
}
