/*
 * Binds the touch jump and dive control scheme choice to the player profile, reading and writing
 * one touch settings field, and gives it a tracking ID and category.
 */
using BrisaRa;

public class TouchJumpDiveSchemeOptionViewModel : MultiValueOptionViewModel<TouchSettings.JumpDiveControlScheme>
{
    protected override void SaveValue(TouchSettings.JumpDiveControlScheme value) => _playerProfile.TouchSettings.TouchJumpDiveControlScheme = value;

    protected override TouchSettings.JumpDiveControlScheme LoadValue() => _playerProfile.TouchSettings.TouchJumpDiveControlScheme;

    public override string TrackingID => "Jump-Dive Scheme";
    public override string TrackingCategory => "Touch settings";
}
