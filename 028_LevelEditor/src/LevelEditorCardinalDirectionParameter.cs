/*
 * Stores a compass direction for a placed object and sends it to each
 * `IParameterCardinalDirectionResponder` under it. The direction is saved as an int cast of the
 * enum. The menu lists only the directions in `_menuCardinalDirections`, so a menu index goes
 * through that table before it becomes a direction. `Start` re-applies the serialized direction so
 * the responders match it at startup.
 */
using FG.Common;
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

/// <summary>
/// The editable cardinal direction parameter on the UGC object.
/// </summary>
[DisallowMultipleComponent]
public class LevelEditorCardinalDirectionParameter : LevelEditorPlaceableParameterHandler
{
    private const string DIR_PARAM_NAME = "CardinalDirectionParam";
    
    [SerializeField]
    private CardinalDirectionMenuEntry[] _menuCardinalDirections; //Available directions for this object from the level editor UI

    /// <summary>
    /// This enum value is what gets saved; the menu table only decides which directions the player
    /// can choose.
    /// </summary>
    [SerializeField]
    private CardinalDirection _cardinalDirection;

    [System.Serializable]
    public struct CardinalDirectionMenuEntry
    {
        public CardinalDirection Dir;
        public string Name;
    }

    private string EditorNameID { get => "wle_param_29"; }

    private void Start()
    {
        SetCardinalDirection(_cardinalDirection);
    }

    /// <summary>
    /// Set cardinal direction.
    /// </summary>
    public void SetCardinalDirection(CardinalDirection dir)
    {
        _cardinalDirection = dir;

        // Looked up on every call, so each child responder present at that moment receives the
        // direction.
        IParameterCardinalDirectionResponder[] responders = GetComponentsInChildren<IParameterCardinalDirectionResponder>();
        foreach (IParameterCardinalDirectionResponder responder in responders)
        {
            responder.SetCardinalDirection(dir);
        }
    }

    public override void Read(UGCObjectDataSchema schema)
    {
        if (!schema.CardinalDirection.HasValue)
        {
            return;
        }

        // The stored int is cast straight back to the enum, mirroring the `(int)` cast in `Write`.
        SetCardinalDirection((CardinalDirection)schema.CardinalDirection.Value);
    }

    public override void Write(UGCObjectDataSchema schema)
    {
        schema.CardinalDirection = (int) _cardinalDirection;
    }

    public void CopyFromComponent(LevelEditorPlaceableObject originalObject)
    {
        var direction = originalObject.GetComponent<LevelEditorCardinalDirectionParameter>();
        if (Helpers.IsNull(direction))
        {
            GDbg.DebugLogError("Failed to copy LevelEditorCardinalDirectionParameter");
        }
        SetCardinalDirection(direction._cardinalDirection);
    }

    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        CopyFromComponent(originalObject);
    }

    /// <summary>
    /// Returns list of directional labels as strings for the labels in the parameter entry.
    /// </summary>
    public string[] GetDirectionLabels()
    {
        string[] dirLabels = new string[this._menuCardinalDirections.Length];
        for(int i = 0; i < this._menuCardinalDirections.Length; i++)
        {
            dirLabels[i] = this._menuCardinalDirections[i].Name;
        }
        return dirLabels;
    }

    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        // Stays 0 when the current direction is not in the menu table, so the menu then highlights
        // the first label.
        int currentIndex = 0;
 
        // Determine the index of the current direction in the array
        for (int i = 0; i < this._menuCardinalDirections.Length; i++)
        {
            if (this._cardinalDirection == this._menuCardinalDirections[i].Dir)
            {
                currentIndex = i;
                break;
            }
        }

        // Create an array of strings from the values in the CardinalDirection[]
        var directionNames = GetDirectionLabels();

        // `UpdateDirection` receives the selected position in the label list, and
        // `PreviewParameters` is passed as the preview callback.
        return ParameterUtils.CreateSingleStringEntryArray(EditorNameID, currentIndex, directionNames, ParameterWrapMode.Wrap,
            UpdateDirection, PreviewParameters);
    }

    public void UpdateDirection( int index )
    {
        // Maps a menu position to a direction through the table, so index 1 means
        // `_menuCardinalDirections[1].Dir`, not enum value 1.
        SetCardinalDirection(_menuCardinalDirections[index].Dir);
    }


}
