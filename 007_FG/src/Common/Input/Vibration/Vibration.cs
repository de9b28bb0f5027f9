using MIVAREX.Utility;
using Rewired;
using UnityEngine;

namespace Common.Input.Vibration
{
    /// <summary>
    /// Wraps Rewired vibration so that rumble reaches only players whose controller is a joystick,
    /// unless vibration is forced.
    /// </summary>
    public class Vibration : Singleton<Vibration>
    {
        private void Awake()
        {
        }

        /// <summary>
        /// Set controller vibration.
        /// </summary>
        /// <param name="player">Rewired player instance.</param>
        /// <param name="motorIndex">Motor index. Some controllers have multiple rumble motors.</param>
        /// <param name="motorLevel">Motor value between 0.0f and 1.0f.</param>
        public void Set(Player player, int motorIndex, float motorLevel, bool forceVibrationSetting = false)
        {
            if (player == null) return;

            // Vibrate when using a gamepad or when the vibration is forced
            bool isUsingGamepad = IsUsingGamepad(player);
            // Forcing sets the level even without a gamepad. Otherwise the motor is set to zero
            // rather than left running.
            if (isUsingGamepad || forceVibrationSetting)
            {
                player.SetVibration(motorIndex, motorLevel);
            }
            else if (!isUsingGamepad)
            {
                player.SetVibration(motorIndex, 0);
            }
        }

        /// <summary>
        /// Stops all vibration for the player.
        /// </summary>
        /// <param name="player">Rewired player instance.</param>
        public void Stop(Player player)
        {
            if (player == null) return;

            // Does nothing for non-gamepad players, even if Set forced vibration on them.
            if (IsUsingGamepad(player))
            {
                player.StopVibration();
            }
        }

        private bool IsUsingGamepad(Player player)
        {
            var controller = RewiredUtility.GetActiveControllerOrAssigned(player);
            // A missing controller counts as not a gamepad.
            return (controller != null && controller.type == ControllerType.Joystick);
        }
    }
}
