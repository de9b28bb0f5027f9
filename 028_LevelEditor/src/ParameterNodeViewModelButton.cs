/// <summary>
/// String parameter node that steps to its next option when button-selected.
/// </summary>
public class ParameterNodeViewModelButton : ParameterNodeViewModelString
{
    protected override void Select()
    {
        Increment();
    }
}
