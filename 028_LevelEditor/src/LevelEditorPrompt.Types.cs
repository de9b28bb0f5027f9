/*
 * Types for contextual button prompts: a list wrapper for prompt data, the IDs of common prompt
 * actions, and the prompt modes.
 */
using UnityEngine;

/// <summary>
/// Persistent data about the LE Prompt system. Contains the LEPromptList for all the prompts.
/// </summary>
public struct LevelEditorPromptData
{
    public System.Collections.Generic.List<LevelEditorPrompt> data;
}

/// <summary>
/// Common prompt parameters
/// </summary>
public enum ContextualPromptID
{
    /// <summary>
    /// Values are implicit, so inserting a member shifts every later ID; e.g. ObjectOverlapping is
    /// 30.
    /// </summary>
    Cancel,
    Clear,
    Clone,
    Copy,
    Delete,
    Drawing_Confirm,
    Drawing_Height_Dec,
    Drawing_Height_Inc,
    Drawing_Move,
    Drawing_Wall_Place,
    Exit,
    Grab,
    Link,
    Link_Confirm,
    MultiSelect_Hold,
    Paint_Selection,
    Place,
    Reset,
    Resize,
    Rotate_Confirm,
    Rotate,
    Select,
    Tilt_Pitch,
    Tilt_Release,
    Tilt_Roll,
    Tilt_Rotate,
    Tilt,
    Tools,
    MultiSelect_Unselect,
    Scale,
    ObjectOverlapping,
}

public enum LE_PromptMode
{
    Empty,
    Hovering,
    Selected,
    Tilt,
    Clone,
    Linking,
    FloorPaintPlacement,
    FloorPaintConsecutivePlacement,
    FloorPaintDragging,
    WallPlacement,
    WallDragging,
    WorldSpaceUI,
    WorldSpaceUI_Link,
    WorldSpaceUI_Resize,
    WorldSpaceUI_ObjectOverlapping,
    /// <summary>
    /// Values jump to 100 here. Later members, including LinkingInvalid (109) and
    /// WorldSpaceUI_LinkCapped (113), count on from it, apart from the first block's 0 to 14.
    /// </summary>
    MultiSelectHasSelection = 100,
    MultiSelectPlacement,
    MultiSelectEmptySelection,
    MultiSelectHoveringSelected,
    MultiSelectHoveringUnselected,
    MultiSelectHoveringUnselectedEmptySelection,
    MultiSelectWallDeletionHoveringSelected,
    MultiSelectWallDeletionHoveringUnselected,
    MultiSelectWallDeletionHasSelection,
    LinkingInvalid,
    Selected_NoRotation,
    MultiSelectPlacement_NoRotation,
    MultiSelectAtCapacity,
    WorldSpaceUI_LinkCapped,
}
