namespace BrisaRa
{
    /// <summary>
    /// Toggle for vertical sync, stored in the player profile graphics settings; the graphics page applies and saves it.
    /// </summary>
    public class VSyncOptionViewModel : ToggleableOptionViewModel
    {
        protected override bool LoadValue() => _playerProfile.GraphicsSettings.VSync;
        protected override void SaveValue(bool value) => _playerProfile.GraphicsSettings.VSync = value;

        public override string TrackingID => "VSync";
        public override string TrackingCategory => "Graphics settings";
    }
}
