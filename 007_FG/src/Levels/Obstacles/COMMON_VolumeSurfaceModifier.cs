/*
 * Reports players entering and leaving this trigger volume to their character's FX controller,
 * passing itself and its assigned collider on both enter and exit.
 */
using FG.Common;
using UnityEngine;

namespace Levels.Obstacles
{
    public class COMMON_VolumeSurfaceModifier : FGBehaviour
    {
        [SerializeField]
        private Collider _collider;
        public Collider Collider => _collider;
        public float LocalUpperY;
      
        private void OnTriggerEnter(Collider other)
        {
            if (GameState.IsPlayerCollider(other, out var fallGuysCharacterController))
            {
                // A player collider may still resolve to no controller; such hits are ignored.
                if (fallGuysCharacterController != null)
                {
                    fallGuysCharacterController.FXController.HandleEnterVolumeModifier(this, _collider);
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (GameState.IsPlayerCollider(other, out var fallGuysCharacterController))
            {
                if (fallGuysCharacterController != null)
                {
                    fallGuysCharacterController.FXController.HandleExitVolumeModifier(this, _collider);
                }
            }
        }
    }
}
