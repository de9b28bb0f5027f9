/// <summary>
/// Parameter node whose value is a bool taken from its selection items.
/// </summary>
public class ParameterNodeViewModelBool : ParameterNodeViewModel<bool> { }
