/*
 * Wraps a COMMON_Sequence obstacle so that resetting the object, in preview or in play, also
 * resets the sequence's own state.
 */
using UnityEngine;

using Levels.Obstacles;


public class LevelEditorCommonSequenceWrapper : LevelEditorObstacleWrapper<COMMON_Sequence>
{
    public override void ResetActiveObjectPreview()
    {
        base.ResetActiveObjectPreview();
        _obstacleBehaviour.ResetState();
    }
    public override void ResetActiveObject()
    {
        base.ResetActiveObject();
        _obstacleBehaviour.ResetState();
    }
}
