using BrisaRa;
using Rennelor.Tools.MVVM;
using UnityEngine;

/// <summary>
/// ViewModel for a CostumeOption
/// Used to represent the CostumeOption ScriptableObject in UI
/// IMPORTANT: This ViewModel should not be used, it is a legacy class for backwards compatibility, please use the ItemDefinitionViewModel instead.
/// </summary>
[System.Obsolete("All the public properties that can be used on UI are already exposed on ItemDefinitionViewModel, please use that instead :)")]
public class CostumeOptionViewModel : BaseOptionViewModel<global::CostumeOption>
{
    /// <summary>
    /// Each property returns a fallback when no option is set, so UI bindings stay valid before
    /// SetOptionImplementation runs.
    /// </summary>
    public global::CostumeOption CostumeOption => OptionData;
    public CostumeType Type => CostumeOption != null ? CostumeOption.CostumeType : CostumeType.Invalid;
    public GameObject CostumePrefab => CostumeOption != null ? CostumeOption.CostumePrefab : null;

    /// <summary>
    /// The argument is not used. The properties read OptionData, which is expected to be set
    /// already when this runs.
    /// </summary>
    protected override void SetOptionImplementation(global::CostumeOption costumeData)
    {
        // Deferred raises queue the notifications instead of raising them at once.
        RaisePropertyChangedDeferred(nameof(CostumeOption));
        RaisePropertyChangedDeferred(nameof(Type));
        RaisePropertyChangedDeferred(nameof(CostumePrefab));
    }
}
