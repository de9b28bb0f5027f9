/*
 * Keeps a child self-respawner's stored start pose in step with the placed object, recording it
 * again whenever editor play starts, ends or is reset.
 */
using Levels.Obstacles;

public class LevelEditorRespawnPositionUpdater : LevelEditorActiveObjectBase, ILevelEditorOnlyComponent
{
	[UnityEngine.SerializeField]
	private COMMON_SelfRespawner _respawner;

	private void Awake()
	{
		if (_respawner == null)
		{
			_respawner = GetComponentInChildren<COMMON_SelfRespawner>();
		}
	}

	public override void StartActiveObject(bool newState)
	{
		base.StartActiveObject(newState);
		UpdateRespawnerPosition();
	}

	public override void EndActiveObject()
	{
		base.EndActiveObject();
		UpdateRespawnerPosition();
	}

	public override void ResetActiveObject()
	{
		base.ResetActiveObject();
		UpdateRespawnerPosition();
		// A reset also drops any pending respawn, after the pose has been recorded.
		_respawner.CancelRespawn();
	}

	private void UpdateRespawnerPosition()
	{
		if (_respawner != null)
		{
			_respawner.UpdateOriginalPositionAndRotation();
		}
	}
}
