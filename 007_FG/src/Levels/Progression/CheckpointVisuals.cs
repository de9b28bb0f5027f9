/*
 * When a collider with a character controller on it or a parent enters this trigger, each
 * checkpoint flag spins once about its local Y axis over two seconds, and the end-zone effect is
 * spawned where that collider is, if an effect is set.
 */
using DG.Tweening;
using FG.Common;
using UnityEngine;

namespace Levels.Progression
{
    public class CheckpointVisuals : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] _checkpointFlags;

        [SerializeField] 
        private GameObject _endZoneVFX; // the VFX to spawn when a player at the last checkpoint finishes the obstacle.

        private void OnTriggerEnter(Collider other)
        {
            if (other.GetComponentInParent<FallGuysCharacterController>() != null)
            {
                foreach (var flag in _checkpointFlags)
                {
                    // LocalAxisAdd adds the turn to the current rotation, so an entry during a
                    // spin starts another tween on top of it.
                    flag.transform.DOLocalRotate(new Vector3(0, 360.0f, 0), 2f, RotateMode.LocalAxisAdd);
                }
                
                PlayVFX(other);
            }
        }

        private void PlayVFX(Collider other)
        {
            Vector3 position = other.transform.position;
            if (_endZoneVFX != null)
            {
                Instantiate(_endZoneVFX, position, Quaternion.identity);
            }
        }
    }
    
}
