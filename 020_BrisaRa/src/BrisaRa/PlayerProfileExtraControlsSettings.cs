/*
 * Loads, saves and edits mouse and joystick camera sensitivity and rumble. The live values sit in
 * static fields on PlayerCameraController and FallGuysCharacterControllerInput, and this class
 * moves them to and from player prefs. UI code works in normalized 0–1 values, which are scaled by
 * the per-axis maximum. Loading first migrates older single-value sensitivity keys into the
 * per-axis keys.
 */
using static FG.Common.GameStateMachine;
using FG.Common;
using MIVAREX.Utility;
using Keys = MIVAREX.Utility.Keys;

namespace BrisaRa
{
	public class PlayerProfileExtraControlsSettings
	{
        /// <summary>
        /// A maximum of 2 puts the default sensitivity of 1 at the slider midpoint, 0.5.
        /// </summary>
        public const float MaxSensitivityMouseX = 2f;
        public const float MaxSensitivityMouseY = 2f;
        public const float MaxSensitivityJoystickX = 2f;
        public const float MaxSensitivityJoystickY = 2f;
        public const float DefaultSensitivityMouse = 1f;
        public const float DefaultSensitivityJoystick = 1f;
        public const bool DefaultRumble = true;
        public const bool DefaultSwapJPButtons = false;

        public void LoadSettings()
        {
            LoadSensitivity();

            // Haptics are kept in step with rumble whenever rumble is loaded or changed.
            FallGuysCharacterControllerInput.RumbleEnabled = MIVAREX.Utility.PlayerPrefsSerializer.Load<bool>(Keys.Prefs.Rumble, DefaultRumble);
            AudioManager.SetHapticsEnabled(FallGuysCharacterControllerInput.RumbleEnabled);
        }

        public void SaveSettings()
        {
            SaveSensitivity();
            // Sensitivity is saved by SaveSensitivity and rumble here; this method calls no
            // explicit prefs save.
            PlayerPrefsSerializer.Set(Keys.Prefs.Rumble, FallGuysCharacterControllerInput.RumbleEnabled, true);
        }

        /// <summary>
        /// The migration must run before the per-axis loads below; otherwise migrated users would
        /// get defaults instead of their old value.
        /// </summary>
        private void LoadSensitivity()
        {
#pragma warning disable 618
            //Older Versions of the game saved Camera Sensitivity together for X and Y
            if (PlayerPrefsWrapper.HasKey(Keys.Get(Keys.Prefs.CameraSensitivity)))
            {
                // The old shared value is copied to both axes, and the old key is then deleted, so
                // this branch runs only once per key.
                float oldCameraSensitivity = PlayerPrefsSerializer.Load<float>(Keys.Prefs.CameraSensitivity, DefaultSensitivityMouse);
                PlayerPrefsSerializer.Set(Keys.Prefs.CameraSensitivityMouseX, oldCameraSensitivity, true);
                PlayerPrefsSerializer.Set(Keys.Prefs.CameraSensitivityMouseY, oldCameraSensitivity, true);
                PlayerPrefsWrapper.DeleteKey(Keys.Get(Keys.Prefs.CameraSensitivity));
            }
            if (PlayerPrefsWrapper.HasKey(Keys.Get(Keys.Prefs.JoystickSensitivity)))
            {
                float oldJoystickSensitivity = PlayerPrefsSerializer.Load<float>(Keys.Prefs.JoystickSensitivity, DefaultSensitivityJoystick);
                PlayerPrefsSerializer.Set(Keys.Prefs.CameraSensitivityJoystickX, oldJoystickSensitivity, true);
                PlayerPrefsSerializer.Set(Keys.Prefs.CameraSensitivityJoystickY, oldJoystickSensitivity, true);
                PlayerPrefsWrapper.DeleteKey(Keys.Get(Keys.Prefs.JoystickSensitivity));
            }
#pragma warning restore 618

            PlayerCameraController.CameraSensitivityMouseX = PlayerPrefsSerializer.Load<float>(Keys.Prefs.CameraSensitivityMouseX, DefaultSensitivityMouse);
            PlayerCameraController.CameraSensitivityMouseY = PlayerPrefsSerializer.Load<float>(Keys.Prefs.CameraSensitivityMouseY, DefaultSensitivityMouse);
            PlayerCameraController.CameraSensitivityJoystickX = PlayerPrefsSerializer.Load<float>(Keys.Prefs.CameraSensitivityJoystickX, DefaultSensitivityJoystick);
            PlayerCameraController.CameraSensitivityJoystickY = PlayerPrefsSerializer.Load<float>(Keys.Prefs.CameraSensitivityJoystickY, DefaultSensitivityJoystick);
        }

	    private void SaveSensitivity()
	    {
            PlayerPrefsSerializer.Set(Keys.Prefs.CameraSensitivityMouseX, PlayerCameraController.CameraSensitivityMouseX);
            PlayerPrefsSerializer.Set(Keys.Prefs.CameraSensitivityMouseY, PlayerCameraController.CameraSensitivityMouseY);
            PlayerPrefsSerializer.Set(Keys.Prefs.CameraSensitivityJoystickX, PlayerCameraController.CameraSensitivityJoystickX);
            PlayerPrefsSerializer.Set(Keys.Prefs.CameraSensitivityJoystickY, PlayerCameraController.CameraSensitivityJoystickY);
	    }

	    public bool GetRumble()
	    {
	        return FallGuysCharacterControllerInput.RumbleEnabled;
	    }

        /// <summary>
        /// Changes the live value only; it is persisted only when SaveSettings runs.
        /// </summary>
        public void ModifyRumble(bool newRumble)
        {
            FallGuysCharacterControllerInput.RumbleEnabled = newRumble;
            AudioManager.SetHapticsEnabled(FallGuysCharacterControllerInput.RumbleEnabled);
        }

        /// <summary>
        /// The result is not clamped. A stored sensitivity of 1 gives 0.5, but a stored value above
        /// 2 would give more than 1.
        /// </summary>
        public float GetNormalizedSensitivityMouseX()
        {
            return PlayerCameraController.CameraSensitivityMouseX / MaxSensitivityMouseX;
        }

        public float GetNormalizedSensitivityMouseY()
        {
            return PlayerCameraController.CameraSensitivityMouseY / MaxSensitivityMouseY;
        }

        /// <summary>
        /// Input is clamped to 0–1 before scaling. For example, 0.75 becomes 1.5, and 1.3 becomes
        /// 2.
        /// </summary>
        public void SetNormalizedSensitivityMouseX(float normalizedSensitivity)
        {
            PlayerCameraController.CameraSensitivityMouseX = UnityEngine.Mathf.Clamp01(normalizedSensitivity) * MaxSensitivityMouseX;
        }

        public void SetNormalizedSensitivityMouseY(float normalizedSensitivity)
        {
            PlayerCameraController.CameraSensitivityMouseY = UnityEngine.Mathf.Clamp01(normalizedSensitivity) * MaxSensitivityMouseY;
        }

        public float GetNormalizedSensitivityJoystickX()
        {
            return PlayerCameraController.CameraSensitivityJoystickX / MaxSensitivityJoystickX;
        }

        public float GetNormalizedSensitivityJoystickY()
        {
            return PlayerCameraController.CameraSensitivityJoystickY / MaxSensitivityJoystickY;
        }
        
        public void SetNormalizedSensitivityJoystickX(float normalizedSensitivity)
        {
            PlayerCameraController.CameraSensitivityJoystickX = UnityEngine.Mathf.Clamp01(normalizedSensitivity) * MaxSensitivityJoystickX;
        }

        public void SetNormalizedSensitivityJoystickY(float normalizedSensitivity)
        {
            PlayerCameraController.CameraSensitivityJoystickY = UnityEngine.Mathf.Clamp01(normalizedSensitivity) * MaxSensitivityJoystickY;
        }
	}
}
