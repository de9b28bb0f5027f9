using UnityEngine;
/// <summary>
/// All objects that are Tiltable and want to use the level editor Tilt Cursor animation
/// </summary>
public interface ITiltInterface
{ 
    /// <summary>
    /// Function called when an object should be Tilted, reset flags if object has been already tilted
    /// </summary>
    void TiltObject(bool reset = false);
}

/// <summary>
/// Interface for anything that changes the selection_outline material. 
/// </summary>
public interface IWorldSpaceUI
{
    /// <summary>
    /// Lowercase name so that a MonoBehaviour's own gameObject property satisfies it.
    /// </summary>
    GameObject gameObject{ get; }

    void OnObjectHover();
    void OnObjectHoverOff();
    void OnObjectSelected();
    void OnObjectDeselected();
    void OnUIInteracted(LevelEditorWorldSpaceUI uiSelected);
}
public interface IVolumeObject
{
    /// <summary>
    /// Lowercase name so that a MonoBehaviour's own transform property satisfies it.
    /// </summary>
    Transform transform { get; }

    LevelEditorWorldSpaceUI.WorldSpaceUIType GetWSUIType();
    LevelEditorActiveObjectBase GetActiveObjectBase();
    LevelEditorTransmitter GetTransmitter();
}
