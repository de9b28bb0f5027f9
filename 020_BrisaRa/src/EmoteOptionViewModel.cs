/// <summary>
/// View model for one emote item.
/// </summary>
public class EmoteOptionViewModel : BaseOptionViewModel<EmotesOption>
{
    public EmotesOption EmoteOption => OptionData;

    protected override void SetOptionImplementation(EmotesOption emotesOption)
    {
        RaisePropertyChangedDeferred(nameof(EmoteOption));
    }
}
