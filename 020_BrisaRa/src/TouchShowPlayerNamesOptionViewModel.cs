/*
 * Binds the touch toggle for showing player names to the player profile's touch settings and gives
 * it a tracking ID and category.
 */
using BrisaRa;

public class TouchShowPlayerNamesOptionViewModel : ToggleableOptionViewModel
{
    protected override void SaveValue(bool value) => _playerProfile.TouchSettings.ShowPlayerNames = value;
    protected override bool LoadValue() => _playerProfile.TouchSettings.ShowPlayerNames;

    public override string TrackingID => "Show player names";
    public override string TrackingCategory => "Touch settings";
}
