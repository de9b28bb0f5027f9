namespace Rewired.RewiredConsts
{
    /// <summary>
    /// The build-mode actions under the names the reticle input handler reads them by, as the
    /// reticle's action ids.
    /// </summary>
    public static class Action
    {
        public const int Back = global::RewiredConsts.Action.LevelEditorReticle_Cancel_Action;
        public const int Delete = global::RewiredConsts.Action.LevelEditorReticle_Delete_Object;
        public const int Undo = global::RewiredConsts.Action.LevelEditorReticle_Undo;
        public const int Redo = global::RewiredConsts.Action.LevelEditorReticle_Redo;
        /// <summary>Held to select the group of the selected object.</summary>
        public const int Enter_Multiselect = global::RewiredConsts.Action.LevelEditorReticle_MultiSelect_Toggle;
        /// <summary>Enters explore (walk-around test) mode.</summary>
        public const int ExploreModeToggle = global::RewiredConsts.Action.LevelEditorReticle_Enter_Test_Mode;
        public const int OpenObjectMenu = global::RewiredConsts.Action.LevelEditorReticle_Open_Object_Menu;
        public const int OpenOptionsMenu = global::RewiredConsts.Action.LevelEditorReticle_Open_Settings;
        /// <summary>Opens the radial menu.</summary>
        public const int OpenUICategories = global::RewiredConsts.Action.LevelEditorReticle_Open_Radial;
        /// <summary>Clones the object (or starts a link from a transmitter marker).</summary>
        public const int Orange = global::RewiredConsts.Action.LevelEditorReticle_Clone_Object;

        // Object rotation and tilt.
        public const int Advanced_Camera_Rotate_Left = global::RewiredConsts.Action.LevelEditorReticle_Rotate_Left;
        public const int Advanced_Camera_Rotate_Right = global::RewiredConsts.Action.LevelEditorReticle_Rotate_Right;
        public const int Advanced_Camera_Reset_Rotation = global::RewiredConsts.Action.LevelEditorReticle_ResetRotation;
        public const int Free_Camera_Rotate_Up = global::RewiredConsts.Action.LevelEditorReticle_Tilt_Up;
        public const int Free_Camera_Rotate_Down = global::RewiredConsts.Action.LevelEditorReticle_Tilt_Down;
        public const int Free_Camera_Strafe = global::RewiredConsts.Action.LevelEditorReticle_Tilt_Left;
        public const int Free_Camera_Pedestal = global::RewiredConsts.Action.LevelEditorReticle_Tilt_Right;
    }

    /// <summary>
    /// The input maps the editor switches between, as the map categories' ids: the build map, the UI
    /// navigation map (cancelling out of a menu, the undo list).
    /// </summary>
    public static class ActionCategoryMap
    {
        public const int LevelEditor_Main = global::RewiredConsts.Category.LevelEditorReticle;
        public const int CANCEL_FROM_UI = global::RewiredConsts.Category.LevelEditorUINavigation;
        public const int UndoRedo = global::RewiredConsts.Category.LevelEditorUINavigation;
    }
}
