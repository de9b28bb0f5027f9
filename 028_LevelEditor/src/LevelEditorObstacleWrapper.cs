/*
 * Generic bridge that passes start-active state to a wrapped FGBehaviour's enabled flag and
 * preview begin and end to its IsInPreview flag. Each override runs the base handling first.
 */
using FG.Common;
using FG.Common.LevelEditor.Serialization;
using UnityEngine;

public class LevelEditorObstacleWrapper<T> : LevelEditorActiveObjectBase, IParameterPreviewResponder where T : FGBehaviour
{
	[SerializeField]
	protected T _obstacleBehaviour       = null;

	public override void SetStartActive(bool active, bool loadLevel = false)
	{
		base.SetStartActive(active, loadLevel);
		_obstacleBehaviour.enabled = active;
	}

	public override void Preview()
	{
		base.Preview();
		_obstacleBehaviour.IsInPreview = true;
	}

	public override void EndPreview()
	{
		base.EndPreview();
		_obstacleBehaviour.IsInPreview = false;
	}
}
