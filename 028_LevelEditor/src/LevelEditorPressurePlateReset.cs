using FG.Common.LevelEditor.Serialization;
using Levels.Obstacles;
using MIVAREX.Utility;
using UnityEngine;

/// <summary>
/// Returns a pressure plate to its untriggered state whenever the editor resets objects.
/// </summary>
public class LevelEditorPressurePlateReset : LevelEditorActiveObjectBase
{
	[SerializeField]
	private PressurePlate _plate                                = null;

	protected override void Awake()
	{
		base.Awake();

		//Used to serialize the reference from the prefab so no manual references needed in the scene in the level editor
		if(_plate == null)
		{
			GDbg.DebugLogWarning("[LevelEditorPressurePlateReset] Pressure Plate reference is missing in " + transform.root.gameObject.name + ", please add it to the placeable prefab object");
			// This is a fallback for prefabs that were saved without the reference.
			_plate = gameObject.GetComponentInChildren<PressurePlate>();
		}
	}

	public override void ResetActiveObject()
	{
		base.EndActiveObject();

		if(_plate != null)
		{
			// Resets without triggering so that a reset does not fire the plate's linked actions.
			_plate.ResetWithoutTriggering();
		}
	}
}
