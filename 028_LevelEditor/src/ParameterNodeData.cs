/*
 * A plain value bundle describing one parameter node: its label, option list, starting index, wrap
 * mode, callbacks and display settings.
 */
using System.Collections;
using UnityEngine;

public struct ParameterNodeData
{
    public ArrayList SelectionItems;
    public int SelectedIndex;
    public string ParamName;
    public ParameterWrapMode WrapMode;
    public ParameterChangedIndex OnChangedIndex;
    public ParameterSelected OnSelected;
    public bool HasDifferingCost;
    public bool CanAccelerate;
    public float AccelerateMultiplier;
    public System.Func<GameObject, object> UpdateFunc;

    public string numberFormat;

    /// <summary>
    /// Readonly and set from the constructor's name, so it still holds the original label after the
    /// writable ParamName is changed.
    /// </summary>
    public readonly string UnmodifiedParamName;

    /// <summary>
    /// Optional arguments default to no select callback, no differing cost, no acceleration with a
    /// multiplier of 1, no update function and the general "G" number format.
    /// </summary>
    public ParameterNodeData(
        string paramName,
        int selectedIndex,
        ArrayList selectionItems,
        ParameterWrapMode wrapMode,
        ParameterChangedIndex onChangedIndex,
        ParameterSelected onSelected = null,
        bool hasDifferingCost = false,
        bool canAccelerate = false,
        float accelerateMultiplier = 1,
        System.Func<GameObject, object> updateFunc = null,
        string numberFormat = "G"
    )
    {
        ParamName = paramName;
        SelectedIndex = selectedIndex;
        SelectionItems = selectionItems;
        WrapMode = wrapMode;
        OnChangedIndex = onChangedIndex;
        OnSelected = onSelected;
        HasDifferingCost = hasDifferingCost;
        CanAccelerate = canAccelerate;
        AccelerateMultiplier = accelerateMultiplier;
        UpdateFunc = updateFunc;
        this.numberFormat = numberFormat;
        
        UnmodifiedParamName = paramName;
    }
}
