/// <summary>
/// View model for one colour scheme item.
/// </summary>
public class ColourOptionViewModel : BaseOptionViewModel<ColourOption>
{
    public ColourOption ColourOption => OptionData;

    protected override void SetOptionImplementation(ColourOption colourOption)
    {
        RaisePropertyChangedDeferred(nameof(ColourOption));
    }
}
