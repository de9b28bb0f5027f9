using System.Collections.Generic;
using Albenia.Framework;

/// <summary>
/// The parameters screen of the selected object: one row per parameter entry, in the order the
/// object's parameter order list gives. This piece holds the entries and the screen's static API;
/// LevelEditorParameterMenuViewModel.Screen.cs holds the screen itself.
/// </summary>
public partial class LevelEditorParameterMenuViewModel
{
    /// <summary>
    /// One row of the parameters menu: which kind of row to build and the data it shows.
    /// </summary>
    public class ParameterMenuNodeEntry
    {
        public ParameterNodeType NodeType { get; }
        public ParameterNodeData NodeData { get; }

        public ParameterMenuNodeEntry(ParameterNodeType nodeType, ParameterNodeData nodeData)
        {
            NodeType = nodeType;
            NodeData = nodeData;
        }

        public override string ToString()
        {
            return NodeType + " " + NodeData.ParamName;
        }
    }

    private static LevelEditorParameterMenuViewModel _instance;
    private static LevelEditorPlaceableObject _targetObject;

    public static LevelEditorPlaceableObject TargetObject => _targetObject;

    public static bool IsParametersScreenOpen()
    {
        return _instance.IsNotNull();
    }

    public static void OpenParametersScreen(LevelEditorPlaceableObject targetObj)
    {
        _targetObject = targetObj;
        ShowScreen(CreateParameterEntries(targetObj), 0);
    }

    /// <summary>
    /// Rebuilds the rows for the object, keeping the row at selectedIndex selected.
    /// </summary>
    public static void UpdateParametersScreen(LevelEditorPlaceableObject targetObj, int selectedIndex)
    {
        _targetObject = targetObj;
        ShowScreen(CreateParameterEntries(targetObj), selectedIndex);
    }

    public static void CloseParametersScreen()
    {
        if (IsParametersScreenOpen())
        {
            HideScreen();
        }

        _targetObject = null;
    }

    /// <summary>
    /// The entries of every item of the object's own order list, or of the default list when it has
    /// none, joined in list order. Items that give no entries are skipped.
    /// </summary>
    public static ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject targetObj)
    {
        var entries = new List<ParameterMenuNodeEntry>();
        if (targetObj.IsNull())
        {
            return entries.ToArray();
        }

        LevelEditorParameterOrderList orderList = targetObj.OverrideOrderList;
        if (orderList.IsNull() && LevelEditorParametersManager.Instance.IsNotNull())
        {
            orderList = LevelEditorParametersManager.Instance.DefaultOrderList;
        }

        if (orderList.IsNotNull())
        {
            foreach (LevelEditorParameterOrderItem item in orderList.ParameterOrderedItems)
            {
                if (item.IsNull())
                {
                    continue;
                }

                ParameterMenuNodeEntry[] itemEntries = item.CreateParameterEntries(targetObj);
                if (itemEntries != null)
                {
                    entries.AddRange(itemEntries);
                }
            }
        }

        return entries.ToArray();
    }

    /// <summary>Implemented by the screen piece: shows (or refreshes) the screen with these rows.</summary>
    static partial void ShowScreen(ParameterMenuNodeEntry[] entries, int selectedIndex);

    /// <summary>Implemented by the screen piece: takes the screen down.</summary>
    static partial void HideScreen();
}
