/*
 * Keeps the touch-control preferences: camera sensitivity, camera assist, dynamic joystick,
 * jump/dive layout, player names and grab assist. Some setters push their value straight into
 * PlayerCameraController, PlayerInfoHUDBase or the event broadcaster. LoadSettings assigns through
 * the properties so those side effects happen on load. SaveSettings writes every value and then
 * flushes player prefs.
 */
using Cinemachine;
using Events;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
    public class TouchSettings
    {
        public enum JumpDiveControlScheme
        {
            CombinedJumpDive,
            SeparatedJumpDive
        }

        /// <summary>
        /// Touch sensitivities are kept on a 0–100 scale, and the camera controller receives them
        /// mapped to 0–1.
        /// </summary>
        private const float _DefaultTouchCameraSensitivityX = 35.0f;
        private const float _DefaultTouchCameraSensitivityY = 35.0f;
        private const float _MinimumTouchCameraSensitivity = 0.0f;
        private const float _MaximumTouchCameraSensitivity = 100.0f;
        private const bool _DefaultEnableCameraAssist = false;
        private const JumpDiveControlScheme _DefaultJumpDiveControlScheme = JumpDiveControlScheme.CombinedJumpDive;
        private const bool _DefaultEnableDynamicJoystick = true;
        private const bool _DefaultShowPlayerNames = false;
        private const bool _DefaultEnableGrabAssist = true;

        private float _touchCameraSensitivityX = _DefaultTouchCameraSensitivityX;
        private float _touchCameraSensitivityY = _DefaultTouchCameraSensitivityY;
        private bool _enableCameraAssist = _DefaultEnableCameraAssist;
        
        public float TouchCameraSensitivityX
        {
            get
            {
                return _touchCameraSensitivityX;
            }
            set
            {
                _touchCameraSensitivityX = value;
                // InverseLerp clamps while mapping. For example, 35 becomes 0.35, and 150 becomes
                // 1.
                PlayerCameraController.CameraSensitivityTouchX = Mathf.InverseLerp(_MinimumTouchCameraSensitivity, _MaximumTouchCameraSensitivity, _touchCameraSensitivityX);
            }
        }
        public float TouchCameraSensitivityY
        {
            get
            {
                return _touchCameraSensitivityY;
            }
            set
            {
                _touchCameraSensitivityY = value;
                PlayerCameraController.CameraSensitivityTouchY = Mathf.InverseLerp(_MinimumTouchCameraSensitivity, _MaximumTouchCameraSensitivity, _touchCameraSensitivityY);
            }
        }

        public bool EnableCameraAssist
        {
            get
            {
                return _enableCameraAssist;
            }
            set
            {
                _enableCameraAssist = value;
                PlayerCameraController.EnableCameraAssist = _enableCameraAssist;

                // Assist on switches the close camera to follow with world up; assist off switches
                // it to world space.
                Broadcaster.Instance.RaiseEvent(new OverrideCloseCameraBindingModeEvent(PlayerCameraController.EnableCameraAssist
                    ? CinemachineTransposer.BindingMode.SimpleFollowWithWorldUp
                    : CinemachineTransposer.BindingMode.WorldSpace, false));
            }
        }

        /// <summary>
        /// Plain stored values with no side effects; other code reads them when needed.
        /// </summary>
        public bool EnableDynamicJoystick
        {
            get;
            set;
        }

        public JumpDiveControlScheme TouchJumpDiveControlScheme { get; set; }
        
        /// <summary>
        /// Has no backing field; it reads and writes the HUD's static setting directly.
        /// </summary>
        public bool ShowPlayerNames
        {
            get { return PlayerInfoHUDBase.ShowNames; }
            set { PlayerInfoHUDBase.SetShowPlayerNamesByDefault(value); }
        }

        public bool EnableGrabAssist
        {
            get;
            set;
        }
        
        /// <summary>
        /// Each load runs the setters, so the camera and HUD are updated along with the stored
        /// values.
        /// </summary>
        public void LoadSettings()
        {
            TouchCameraSensitivityX = PlayerPrefsSerializer.Load<float>(Keys.Prefs.TouchCameraSensitivityX, _DefaultTouchCameraSensitivityX);
            TouchCameraSensitivityY = PlayerPrefsSerializer.Load<float>(Keys.Prefs.TouchCameraSensitivityY, _DefaultTouchCameraSensitivityY);
            EnableCameraAssist = PlayerPrefsSerializer.Load<bool>(Keys.Prefs.EnableCameraAssist, _DefaultEnableCameraAssist);
            EnableDynamicJoystick = PlayerPrefsSerializer.Load<bool>(Keys.Prefs.EnableDynamicJoystick, _DefaultEnableDynamicJoystick);
            TouchJumpDiveControlScheme = PlayerPrefsSerializer.Load<JumpDiveControlScheme>(Keys.Prefs.TouchJumpDiveControlScheme, _DefaultJumpDiveControlScheme);
            ShowPlayerNames = PlayerPrefsSerializer.Load<bool>(Keys.Prefs.ShowPlayerNames, _DefaultShowPlayerNames);
            EnableGrabAssist = PlayerPrefsSerializer.Load<bool>(Keys.Prefs.EnableGrabAssist, _DefaultEnableGrabAssist);
        }

	    public void SaveSettings()
	    {
            PlayerPrefsSerializer.Set(Keys.Prefs.TouchCameraSensitivityX, TouchCameraSensitivityX);
            PlayerPrefsSerializer.Set(Keys.Prefs.TouchCameraSensitivityY, TouchCameraSensitivityY);
            PlayerPrefsSerializer.Set(Keys.Prefs.EnableCameraAssist, EnableCameraAssist);
            PlayerPrefsSerializer.Set(Keys.Prefs.EnableDynamicJoystick, EnableDynamicJoystick);
            PlayerPrefsSerializer.Set(Keys.Prefs.TouchJumpDiveControlScheme, TouchJumpDiveControlScheme);
            PlayerPrefsSerializer.Set(Keys.Prefs.ShowPlayerNames, ShowPlayerNames);
            PlayerPrefsSerializer.Set(Keys.Prefs.EnableGrabAssist, EnableGrabAssist);

            PlayerPrefsWrapper.Save();
        }
	}
}
