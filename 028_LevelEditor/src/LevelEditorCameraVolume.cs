/*
 * Ties a box-shaped camera volume to the level editor's active-object lifecycle: its collider
 * follows the start, enable, disable and end calls, and on start it asks the world-space UI
 * manager, when one exists, for a camera-volume marker placed at the object's transmitter offset.
 * The maximum camera distance defaults to 13 and is replaced only through SetStartDelay.
 */
using UnityEngine;
using Albenia.Framework;

public class LevelEditorCameraVolume : LevelEditorActiveObjectBase, IVolumeObject, IParameterStartDelayResponder
{
    public BoxCollider boxCollider;

    public float MaxCameraDistance { get { return _maxCameraDistance; } }

    protected override void Start()
    {
        base.Start();
        if(Helpers.IsNotNull(LevelEditorWorldSpaceUIManager.Instance))
        {
            LevelEditorWorldSpaceUIManager.Instance.CreateObjectWorldSpaceUI(LevelEditorWorldSpaceUI.WorldSpaceUIType.CameraVolumeMarker, null, this, _placeableObject.GetTransmitterOffset(), true);
        }
    }
    public override void StartActiveObject(bool newState)
    {
        base.StartActiveObject(newState);
        // The collider follows the inherited startsActive flag rather than newState, so a volume
        // set to start inactive has no collider until enabled.
        boxCollider.enabled = startsActive;
    }
    public override void EndActiveObject()
    {
        base.EndActiveObject();
        // Ending the run always re-enables the collider, whatever state it was left in.
        boxCollider.enabled = true;
    }
    public override void EnableActiveObject()
    {
        base.EnableActiveObject();
        boxCollider.enabled = true;
    }
    public override void DisableActiveObject()
    {
        base.DisableActiveObject();
        boxCollider.enabled = false;
    }    

    public void SetStartDelay(float maxDist)
    {
        // Overwrites the value that MaxCameraDistance reports.
        _maxCameraDistance = maxDist;
    }

    public LevelEditorWorldSpaceUI.WorldSpaceUIType GetWSUIType()
    {
        return LevelEditorWorldSpaceUI.WorldSpaceUIType.CameraVolumeMarker;
    }
    
    public LevelEditorActiveObjectBase GetActiveObjectBase()
    {
        return this;
    }

    public LevelEditorTransmitter GetTransmitter()
    {
        // Camera volumes expose no transmitter, so callers get null.
        return null;
    }

    private float _maxCameraDistance = 13.0f;   
}
