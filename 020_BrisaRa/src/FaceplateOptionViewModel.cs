/// <summary>
/// View model for one faceplate item.
/// </summary>
public class FaceplateOptionViewModel : BaseOptionViewModel<FaceplateOption>
{
    public FaceplateOption FaceplateOption => OptionData;

    protected override void SetOptionImplementation(FaceplateOption faceplateOption)
    {
        RaisePropertyChangedDeferred(nameof(FaceplateOption));
    }
}
