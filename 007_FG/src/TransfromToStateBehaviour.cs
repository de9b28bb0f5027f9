using UnityEngine;

/* Used in VFXTriggerOnStateEnter to grab the vfxSpawnPoints from the LODRoot attached
 * to the animator object */

public class TransfromToStateBehaviour : MonoBehaviour
{
    /// <summary>
    /// Single spawn point read by VFXTriggerOnStateEnter from the animator's GameObject.
    /// </summary>
    public Transform vfxSpawnPoints;
}
