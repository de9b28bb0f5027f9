using Events;
using UnityEngine;

/// <summary>
/// The publish popup was confirmed; carries whether the thumbnail is uploaded with the level.
/// </summary>
public class LevelEditorConfirmPublishEvent : IEvent
{
    public readonly bool ShouldUploadThumbnail;

    public LevelEditorConfirmPublishEvent(bool shouldUploadThumbnail)
    {
        ShouldUploadThumbnail = shouldUploadThumbnail;
    }
}

/// <summary>
/// The publish popup was cancelled.
/// </summary>
public class LevelEditorCancelPublishEvent : IEvent
{
}

/// <summary>
/// The exit popup was confirmed; ExitToMainMenu is the popup data's choice.
/// </summary>
public class LevelEditorExitPopupConfirmed : IEvent
{
    public readonly bool ExitToMainMenu;

    public LevelEditorExitPopupConfirmed(bool exitToMainMenu)
    {
        ExitToMainMenu = exitToMainMenu;
    }
}

/// <summary>
/// The exit popup was cancelled.
/// </summary>
public class LevelEditorExitPopupCancelled : IEvent
{
}

/// <summary>
/// The radial menu was closed without a choice.
/// </summary>
public class LevelEditor_RadialMenuCancelEvent : IEvent
{
}

/// <summary>
/// A rulebook entry was selected; SelectedNode is the entry's game object.
/// </summary>
public class LevelEditorRulebookSelectNodeEvent : IEvent
{
    public readonly GameObject SelectedNode;

    public LevelEditorRulebookSelectNodeEvent(GameObject selectedNode)
    {
        SelectedNode = selectedNode;
    }
}

/// <summary>
/// The level browser is asked to close.
/// </summary>
public class LevelBrowserViewModelClose : IEvent
{
}

/// <summary>
/// A level browser tile was clicked.
/// </summary>
public class LevelBrowserTileClickedEvent : IEvent
{
}

/// <summary>
/// A party invite was accepted while the level browser was open.
/// </summary>
public class LevelBrowserPartyInviteAcceptedEvent : IEvent
{
}

/// <summary>
/// The skybox was swapped; OriginalSkyboxID is the skybox before the swap.
/// </summary>
public class SkyboxSwapEvent : IEvent
{
    public readonly string OriginalSkyboxID;

    public SkyboxSwapEvent(string originalSkyboxID)
    {
        OriginalSkyboxID = originalSkyboxID;
    }
}
