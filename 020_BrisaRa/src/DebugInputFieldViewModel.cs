/// <summary>
/// Holds one string Value that raises a change notification on every set; SetData copies its data
/// in only when it is a non-empty string.
/// </summary>
public class DebugInputFieldViewModel : Rennelor.Tools.MVVM.ViewModel
{
    private string _value;

    public string Value
    {
        get { return _value; }
        set
        {
            _value = value;
            RaisePropertyChanged(nameof(Value));
        }
    }

    public override void SetData(object data)
    {
        base.SetData(data);

        var stringValue = data as string;
        if (!string.IsNullOrEmpty(stringValue))
        {
            Value = stringValue;
        }
    }
}
