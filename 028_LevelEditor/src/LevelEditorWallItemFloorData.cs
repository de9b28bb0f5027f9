using FG.Common;
using LevelEditor;
using MIVAREX.Utility;
using Newtonsoft.Json;
using ScriptableObjects;
using UnityEngine;
using UnityEngine.Serialization;
using Albenia;
using Albenia.Framework;

/// <summary>
/// Links a wall item to the floor object (foundation) it stands on and groups them together.
/// </summary>
public class LevelEditorWallItemFloorData : LevelEditorDrawableBase
{
    private LevelEditorPlaceableObject _foundation; // the obj we're attached to (not the plane, the parent of the plane)

    /// <summary>
    /// Moves this item's registration from the old foundation's drawable data to the new one; a
    /// null value only removes it.
    /// </summary>
    private void SetFoundation(LevelEditorPlaceableObject value)
    {
        if (_foundation != value)
        {
            LevelEditorPlaceableObject placeableObject = PlaceableObject;

            if (Helpers.IsNotNull(_foundation) && Helpers.IsNotNull(placeableObject))
            {
                LevelEditorDrawableData foundDrawable = _foundation.DrawableData;

                if (Helpers.IsNotNull(foundDrawable))
                {
                    foundDrawable.RemovePlaceableObject(placeableObject);
                }
            }

            _foundation = value;

            if (Helpers.IsNotNull(_foundation) && Helpers.IsNotNull(placeableObject))
            {
                LevelEditorDrawableData foundDrawable = _foundation.DrawableData;
                if (Helpers.IsNotNull(foundDrawable))
                {
                    foundDrawable.AddPlaceableObject(placeableObject);
                }
            }
        }
    }

    /// <summary>
    /// Links a wall item to a tile in the grid and sets up the necessary parent-child relationships for gameplay functionality.
    /// </summary>
    /// <param name="foundation">The tile (gridmap ground object) this wall item will be attached to</param>
    internal void LinkToFoundation(LevelEditorPlaceableObject foundation)
    {
        if (Helpers.IsNull(foundation))
        {
            GDbg.DebugLogError($"LevelEditorWallItemFloorData.LinkToFoundation - '{this.name}' foundation is null", this);
            return;
        }

        LevelEditorPlaceableObject placeableObject = PlaceableObject;

        if (Helpers.IsNull(placeableObject))
        {
            GDbg.DebugLogError($"LevelEditorWallItemFloorData.LinkToFoundation - '{this.name}' _placeableObject is null", this);
            return;
        }

        // These asserts log but do not stop linking when the foundation or tag is wrong.
        GDbg.assert(LevelEditorWallController.IsFloorItem(foundation), $"LevelEditorWallItemFloorData.LinkToFoundation - foundation object '{foundation.name}' does not have it's semantic set to a floor type (Floor_Tile or Floor_NonTile)");
        GDbg.assert(placeableObject.CompareTag(DrawableObjectTag), $"LevelEditorWallItemFloorData.LinkToFoundation - _placeableObject object '{placeableObject.name}' does not have it's tag set to OnFloorObject");

        // The foundation is recorded before linking, so its drawable data already lists this item
        // when LinkObjects runs.
        SetFoundation(foundation);

        LevelEditorObjectCollider otherObject = foundation.GetComponentInChildren<LevelEditorObjectCollider>();
        if (Helpers.IsNotNull(otherObject))
        {
            LinkObjects(otherObject);

            // Only apply visual effects if we're in the level editor
            if (ShouldOutline())
            {
                // This overrides the outline LinkObjects set, so a placed item shows none once
                // attached.
                placeableObject.SetOutlined(false, LevelEditorOutlineManager.Instance.ColorInHandAndValid, true);
            }
        }
    }

    /// <summary>
    /// Calls UnlinkObject and also clears the foundation reference. Severs the link between a wall item and its foundation tile, removing visual feedback and parent-child relationships.
    /// </summary>
    public void UnlinkFromFoundation()
    {
        // Unlink before clearing the foundation, since UnlinkObject works through the current
        // parent group.
        UnlinkObject();
        SetFoundation(null);

        LevelEditorPlaceableObject placeableObject = PlaceableObject;
        if (Helpers.IsNotNull(placeableObject))
        {
            // Only apply visual effects if we're in the level editor
            if (ShouldOutline())
            {
                // Clear outlines since we're no longer attached
                placeableObject.SetOutlined(false, LevelEditorOutlineManager.Instance.ColorInHandAndInvalid, false);
            }
        }
    }
}
