/*
 * Screen effects shown while the local player stands in a volume score zone. It switches the
 * low-gravity post-process, a screen border object and a character transition event together.
 */
using MIVAREX.Utility;
using UnityEngine;
using Levels.Obstacles;
using FG.Common;
using FG.Common.Character;

namespace Levels.ScoreZone {

	public class VolumeZoneVFX : MonoBehaviour 
	{
		[SerializeField] private PostprocessGravityVolume _postprocessScript;
        [SerializeField] private GameObject _screenBorderVFXObject;

        public void DestroyVFX()
        {   
            // The border object is destroyed along with this component. A later toggle would then
            // fail on the destroyed references.
            Destroy (_screenBorderVFXObject);
            Destroy(this);
        }

        private void TogglePostProcess(bool active)
        {
            // The zone reuses the gravity post-process in its Low state to tint the screen.
            _postprocessScript.OnLocalPlayerTrigger(COMMON_GravityModifierVolume.State.Low,active);
        }

        private void ToggleScreenBorderVFX(bool active)
        {
            _screenBorderVFXObject.SetActive(active);
        }

        public void ToggleOccupiedVFX(FallGuysCharacterController fgcc, bool active)
        {
            TogglePostProcess(active);
            ToggleScreenBorderVFX(active);
            // The character is told about the transition so its own effects can follow the same on
            // or off state.
            fgcc.CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxScoreZoneTransitionEvent(active));
        }
    }
}
