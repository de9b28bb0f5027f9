using Rennelor.Tools.MVVM;

/// <summary>
/// Base for view models that show one item definition of type T. SetData keeps the item as
/// OptionData (null when the item is of another type) and hands it to SetOptionImplementation,
/// where the subclass raises its property changes.
/// </summary>
public abstract class BaseOptionViewModel<T> : ViewModel where T : ItemDefinitionSO
{
    public T OptionData { get; private set; }

    public override void SetData(object data)
    {
        OptionData = data as T;
        SetOptionImplementation(OptionData);
    }

    protected abstract void SetOptionImplementation(T optionData);
}
