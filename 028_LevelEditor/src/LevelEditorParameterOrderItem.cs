using UnityEngine;

/// <summary>
/// A menu entry asset that sets the order of an object's parameter entries.
/// </summary>
public abstract class LevelEditorParameterOrderItem : ScriptableObject
{
    // Method to be implemented by subclasses to iterate through available parameters
    public abstract LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj);

    // Method to be implemented by subclasses to fetch parameter name
    public abstract string ParameterName();

    // Method to be implemented by subclasses to check if its a legacy paramter
    public abstract bool IsLegacy();

    /// <summary>
    /// By default no legacy parameter type is handled.
    /// </summary>
    public virtual bool RespondsToParameterType(LevelEditorParametersManager.LegacyParameterTypes type)
    {
        return false;
    }
}
