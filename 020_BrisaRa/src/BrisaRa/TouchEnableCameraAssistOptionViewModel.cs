/*
 * Toggle option bound to the profile's camera-assist touch setting, tracked as "Enable Camera
 * Assist". The base class loads it on enable and writes it only on Save.
 */
namespace BrisaRa
{
    public class TouchEnableCameraAssistOptionViewModel : ToggleableOptionViewModel
    {
        protected override bool LoadValue() => _playerProfile.TouchSettings.EnableCameraAssist; 
        protected override void SaveValue(bool value) => _playerProfile.TouchSettings.EnableCameraAssist = value;

        public override string TrackingCategory
        {
            get
            {
                return "Touch settings";
            }
        }

        public override string TrackingID
        {
            get
            {
                return "Enable Camera Assist";
            }
        }
    }
}
