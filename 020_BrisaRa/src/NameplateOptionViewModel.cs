/// <summary>
/// View model for one nameplate item.
/// </summary>
public class NameplateOptionViewModel : BaseOptionViewModel<NameplateOption>
{
    public NameplateOption NameplateOption => OptionData;

    protected override void SetOptionImplementation(NameplateOption nameplateOption)
    {
        RaisePropertyChangedDeferred(nameof(NameplateOption));
    }
}
