namespace LevelEditor
{
    /// <summary>
    /// The camera actions the editor camera reads, as the input actions' ids: the camera stick moves
    /// the orbit, the look axes carry the mouse, and the zoom axis and buttons move the camera in and out.
    /// </summary>
    public enum LevelEditorActions
    {
        CameraPitch = RewiredConsts.Action.LevelEditorReticle_Move_Camera_Vertical,
        CameraYaw = RewiredConsts.Action.LevelEditorReticle_Move_Camera_Horizontal,
        MouseX = RewiredConsts.Action.Default_Look_Horizontal,
        MouseY = RewiredConsts.Action.Default_Look_Vertical,
        CameraMoveHorizontal = RewiredConsts.Action.LevelEditorReticle_Zoom_Camera_Axis,
        CameraMoveIn = RewiredConsts.Action.LevelEditorReticle_Zoom_Camera_In_Button,
        CameraMoveOut = RewiredConsts.Action.LevelEditorReticle_Zoom_Camera_Out_Button,
    }
}
