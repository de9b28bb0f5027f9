/*
 * Describes one action in the parameter menu, carrying its kind, an index and the node GameObject
 * it concerns. Three constructors cover the general case, an index update and a node selection.
 */
using MIVAREX.Utility;
using UnityEngine;

public class ParameterMenuUIEvent : Events.IEvent
{
    public enum UIEventType
    {
        Close = 0,
        Increment,
        Decrement,
        UpdateIndex,
        ChangeValue,
        NodeSelected,
        IncrementClick,
        DecrementClick,
        ReleaseClick,
        ButtonSelect,
    }

    private UIEventType _eventType;
    public UIEventType EventType => _eventType;

    private int _selectedIndex = 0;
    public int Index => _selectedIndex;

    public readonly GameObject ParameterNode = null;

    public ParameterMenuUIEvent(UIEventType type, GameObject nodeObject, int selectedIndex = 0)
    {
        _eventType = type;
        _selectedIndex = selectedIndex;
        ParameterNode = nodeObject;
    }

    /// <summary>
    /// Builds an UpdateIndex event without naming the type.
    /// </summary>
    public ParameterMenuUIEvent(int selectedIndex, GameObject nodeObject)
    {
        _eventType = UIEventType.UpdateIndex;
        _selectedIndex = selectedIndex;
        ParameterNode = nodeObject;
    }

    /// <summary>
    /// The node-selection form leaves the index at its default of 0.
    /// </summary>
    public ParameterMenuUIEvent(GameObject parameterNode)
    {
        _eventType = UIEventType.NodeSelected;
        ParameterNode = parameterNode;
    }
}
