/*
 * Binds the touch grab-assist toggle to the player profile's touch settings and gives it a
 * tracking ID and category.
 */
using BrisaRa;

public class TouchEnableGrabAssistViewModel : ToggleableOptionViewModel
{
    protected override void SaveValue(bool value) => _playerProfile.TouchSettings.EnableGrabAssist = value;
    protected override bool LoadValue() => _playerProfile.TouchSettings.EnableGrabAssist;

    public override string TrackingID => "Enable grab assist";
    public override string TrackingCategory => "Touch settings";
}
