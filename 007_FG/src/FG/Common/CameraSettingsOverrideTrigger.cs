/*
 * When the local player's collider enters on a game client, raises close-camera override events
 * according to the flags in the assigned data. One event overrides the binding mode and the other
 * the distance multiplier; either, both or neither may be raised. SetData lets code replace the
 * data at runtime.
 */
using Events;
using FG.Common.Character;
using UnityEngine;

namespace FG.Common
{
    public class CameraSettingsOverrideTrigger : FGBehaviour
    {
        [SerializeField]
        CameraSettingsOverrideData _overrideData;

        public void SetData(CameraSettingsOverrideData cameraSettingsOverrideData)
        {
            _overrideData = cameraSettingsOverrideData;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (GameState.HasGameClient && GameState.IsLocalPlayerCollider(other, out FallGuysCharacterController player))
            {
                if (_overrideData.OverrideBindingMode)
                {
                    // The binding mode event is built with true as its second argument.
                    Broadcaster.Instance.RaiseEvent(new OverrideCloseCameraBindingModeEvent(_overrideData.BindingMode, true));
                }

                if (_overrideData.OverrideCameraDistance)
                {
                    Broadcaster.Instance.RaiseEvent(new OverrideCloseCameraDistanceMultiplierEvent(_overrideData.CameraDistance));
                }
            }
        }
    }
}
