/*
 * Groups the build-point budget, the bar's colours and the shared IntVariable references into one
 * fixed bundle for the resource bar.
 */
using LevelEditor.Runtime.ScriptableObjects;
using UnityEngine;

/// <summary>
/// What the build-points bar reads: the budget, the shared used/preview/highlight point variables and its colours.
/// </summary>
public class LevelEditorResourceBarData
{
    /// <summary>
    /// DisplayAsInfinity is stored apart from TotalBuildPoints; nothing here ties one to the other.
    /// </summary>
    public readonly bool DisplayAsInfinity;
    public readonly int TotalBuildPoints;
    /// <summary>
    /// The references are readonly, but the IntVariable objects are shared, so their values may
    /// change while this bundle stays the same.
    /// </summary>
    public readonly IntVariable UsedBuildPoints;
    public readonly IntVariable PreviewBuildPoints;
    public readonly IntVariable HighlightBuildPoints;
    public readonly Color OverBudgetColor;
    public readonly Color DefaultColor;
    public readonly Color PreviewColor;

    /// <summary>
    /// Arguments are stored as given, without checks, so a null variable stays null.
    /// </summary>
    public LevelEditorResourceBarData(bool displayAsInfinity, int totalBuildPoints, IntVariable usedBuildPoints, IntVariable previewBuildPoints, IntVariable highlightBuildPoints, Color overBudgetColor, Color defaultColor, Color previewColor)
    {
        DisplayAsInfinity = displayAsInfinity;
        TotalBuildPoints = totalBuildPoints;
        UsedBuildPoints = usedBuildPoints;
        PreviewBuildPoints = previewBuildPoints;
        HighlightBuildPoints = highlightBuildPoints;
        OverBudgetColor = overBudgetColor;
        DefaultColor = defaultColor;
        PreviewColor = previewColor;
    }
}
