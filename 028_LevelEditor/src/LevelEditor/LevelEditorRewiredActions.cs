namespace LevelEditor
{
    /// <summary>
    /// The build-mode actions the multiselect handler reads, as the reticle's action ids.
    /// </summary>
    public static class LevelEditorRewiredActions
    {
        public const int ReticleTiltUp = RewiredConsts.Action.LevelEditorReticle_Tilt_Up;
        public const int ReticleTiltDown = RewiredConsts.Action.LevelEditorReticle_Tilt_Down;
        public const int ReticleTiltLeft = RewiredConsts.Action.LevelEditorReticle_Tilt_Left;
        public const int ReticleTiltRight = RewiredConsts.Action.LevelEditorReticle_Tilt_Right;
        public const int ReticleRotateLeft = RewiredConsts.Action.LevelEditorReticle_Rotate_Left;
        public const int ReticleRotateRight = RewiredConsts.Action.LevelEditorReticle_Rotate_Right;

        /// <summary>Adds the object under the reticle to the selection.</summary>
        public const int PositionAndClearMultiSelect = RewiredConsts.Action.LevelEditorReticle_Confirm_Action;
        /// <summary>Leaves multiselect, or drops the selection.</summary>
        public const int PositionAndClearCancel = RewiredConsts.Action.LevelEditorReticle_Cancel_Action;
        /// <summary>Held to delete the selection.</summary>
        public const int CreateAndCancel = RewiredConsts.Action.LevelEditorReticle_Delete_Object;
        /// <summary>Clones the selection.</summary>
        public const int MoveVerticalAction = RewiredConsts.Action.LevelEditorReticle_Clone_Object;
        public const int MultiSelectPaint = RewiredConsts.Action.LevelEditorReticle_MultiSelect_Paint_Selection;
        /// <summary>Held to open the advanced (tilt) rotation gizmo.</summary>
        public const int AdvancedMenu = RewiredConsts.Action.LevelEditorReticle_Tilt_Object;
        public const int AdvancedResetRotation = RewiredConsts.Action.LevelEditorReticle_ResetRotation;
    }
}
