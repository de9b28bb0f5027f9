using UnityEngine;

/* Used in VFXTriggerPlayOnStateEnter to grab the vfxSpawnPoints from the LODRoot attached
 * to the animator object. Used for multiple spawn points to grab */

public class TransfromToStateBehaviourMultiple : MonoBehaviour
{
    /// <summary>
    /// Spawn points indexed by VFXTriggerPlayOnStateEnter's _spawnPointToUse.
    /// </summary>
    public Transform[] vfxSpawnPoints;
}
