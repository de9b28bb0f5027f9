/*
 * Toggle option bound to the profile's dynamic joystick touch setting, tracked under "Touch
 * settings" as "Dynamic joystick". The base class loads it on enable and writes it only on Save.
 */
namespace BrisaRa
{
    public class TouchDynamicJoystickOptionViewModel : ToggleableOptionViewModel
    {
        protected override bool LoadValue() => _playerProfile.TouchSettings.EnableDynamicJoystick;
        protected override void SaveValue(bool value) => _playerProfile.TouchSettings.EnableDynamicJoystick = value;

        public override string TrackingID
        {
            get
            {
                return "Dynamic joystick";
            }
        }

        public override string TrackingCategory
        {
            get
            {
                return "Touch settings";
            }
        }
    }
}
