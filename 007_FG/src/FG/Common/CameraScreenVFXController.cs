/*
 * Picks a screen-effect player by effect type and forwards show, hide and toggle calls to
 * whichever player was shown last. Awake hands the post-process script and camera to the
 * speed-boost player and clears the current player, so hide and toggle calls made before any show
 * do nothing.
 */
using UnityEngine;

namespace FG.Common
{
    public class CameraScreenVFXController : MonoBehaviour
    {
        [SerializeField] PostprocessCustom _postProcessScript;
        [SerializeField] Camera _brainCamera;
        [SerializeField] SpeedBoostCameraScreenVFXPlayer _speedBoostVFXPlayer; 

        private CameraScreenVFXPlayer _currentVFXPlayer;

        public void ShowScreenVFX(ScreenVFXTypes typeToShow, float duration)
        {
            // This is replaced even when the type has no player, so an unmapped type also silences
            // later hide and toggle calls.
            _currentVFXPlayer = GetPlayerFromType(typeToShow);

            if (_currentVFXPlayer != null)
            {
                _currentVFXPlayer.ShowScreenVFX(duration);
            }
        }

        private CameraScreenVFXPlayer GetPlayerFromType(ScreenVFXTypes typeToShow)
        {
            switch (typeToShow)
            {
                // Only SpeedBoost maps to a player; Count and any other value yield null.
                case ScreenVFXTypes.SpeedBoost:
                    return _speedBoostVFXPlayer;
            }

            return null;
        }

        public void HideScreenVFX(bool instantlyWithReset)
        {
            if (_currentVFXPlayer == null)
            {
                return;
            }

            _currentVFXPlayer.HideScreenVFX(instantlyWithReset);
        }

        public void ToggleCurrentScreenVFX(bool on)
        {
            if (_currentVFXPlayer == null)
            {
                return;
            }

            _currentVFXPlayer.ToggleVFX(on);
        }

        /// <summary>
        /// These two methods act on the speed-boost player directly, whether or not it is the
        /// current player.
        /// </summary>
        public void ToggleSpeedBoostSecondThreshold(bool on, float? duration = null)
        {
            _speedBoostVFXPlayer.ToggleSecondThresholdVFX(on, true, duration);
        }

        public void OnSpeedBoostSameThresholdRefreshed(float duration)
        {
            _speedBoostVFXPlayer.ReapplyCameraFOVTransition(duration);
        }

        private void Awake()
        {
            if (_speedBoostVFXPlayer != null)
            {
                _speedBoostVFXPlayer.Init(_postProcessScript, _brainCamera);
            }

            _currentVFXPlayer = null;
        }
        
        public enum ScreenVFXTypes
        {
            SpeedBoost, 
            Count       
        }
    }
}
