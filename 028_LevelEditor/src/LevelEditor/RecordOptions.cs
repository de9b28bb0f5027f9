namespace LevelEditor
{
    /// <summary>
    /// Names the callers give to the option bits of LevelEditorRecordChanges.RecordAction and
    /// RecordSelection (START_RECORD opens a change, BEFORE/AFTER pick the side, COMPONENT_ARRAY
    /// collects several objects into one side, FINISH_RECORD/FINISH_SNAPSHOT close the change/action).
    /// </summary>
    public static class RecordFlags
    {
        public const int Initial = LevelEditorRecordChanges.BIT_START_RECORD;
        public const int Deleted = LevelEditorRecordChanges.BIT_BEFORE;
        public const int Transformed = LevelEditorRecordChanges.BIT_NO_NODE;
        public const int OutlineManaged = LevelEditorRecordChanges.BIT_COMPONENT_ARRAY;
        public const int Infectious = LevelEditorRecordChanges.BIT_CHILDREN_CHANGED;
        public const int FadeOut = LevelEditorRecordChanges.BIT_FINISH_SNAPSHOT;
    }

    /// <summary>Single-object changes: Unset closes the current change after the edit, Selected opens one before it.</summary>
    public static class ChangeType
    {
        public const int Unset = LevelEditorRecordChanges.BIT_AFTER | LevelEditorRecordChanges.BIT_FINISH_RECORD;
        public const int Selected = LevelEditorRecordChanges.BIT_START_RECORD | LevelEditorRecordChanges.BIT_BEFORE;
        public const int Resized = LevelEditorRecordChanges.BIT_START_RECORD | LevelEditorRecordChanges.BIT_BEFORE;
    }

    public enum RecordProperty
    {
        DestructStateChange = LevelEditorRecordChanges.BIT_COMPONENT_ARRAY
    }

    /// <summary>Multiselect records: every object of the group goes into one change's component array.</summary>
    public enum RecordObjectOptions
    {
        MovementAsUndo = 0,
        DeleteStart = LevelEditorRecordChanges.BIT_START_RECORD,
        PreMovementApplied = LevelEditorRecordChanges.BIT_START_RECORD,
        CloneAsUndo = LevelEditorRecordChanges.BIT_NO_NODE,
        DeselectEmphasisPresetMaterial = LevelEditorRecordChanges.BIT_COMPONENT_ARRAY,
        PlaceStart = LevelEditorRecordChanges.BIT_BEFORE | LevelEditorRecordChanges.BIT_COMPONENT_ARRAY,
        PlaceSelection = LevelEditorRecordChanges.BIT_AFTER | LevelEditorRecordChanges.BIT_COMPONENT_ARRAY,
        DeleteFinish = LevelEditorRecordChanges.BIT_FINISH_SNAPSHOT,
        Multiselect = LevelEditorRecordChanges.BIT_FINISH_SNAPSHOT,
        MultiselectUnselect = LevelEditorRecordChanges.BIT_FINISH_SNAPSHOT,
        PostMovementApplied = LevelEditorRecordChanges.BIT_FINISH_RECORD | LevelEditorRecordChanges.BIT_FINISH_SNAPSHOT
    }

    public enum RecordSelectionOptions
    {
        ClearObjects = LevelEditorRecordChanges.BIT_BEFORE,
        AddClonedObjects = LevelEditorRecordChanges.BIT_AFTER,
        Select = LevelEditorRecordChanges.BIT_START_RECORD | LevelEditorRecordChanges.BIT_AFTER | LevelEditorRecordChanges.BIT_FINISH_RECORD,
        Deselect = LevelEditorRecordChanges.BIT_START_RECORD | LevelEditorRecordChanges.BIT_BEFORE | LevelEditorRecordChanges.BIT_FINISH_RECORD
    }
}
