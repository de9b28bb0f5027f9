/*
 * Gives a placed level-editor object an editable scale that is saved with it. Awake builds a
 * LevelEditorScaleParameterValues over this transform and placeable object, plus an entries
 * builder sharing that same instance. Menu edits, Read, Write and copying therefore all act on one
 * stored current scale. Read and Write carry it as a three-float array.
 */
using MIVAREX.Utility;
using FG.Common.LevelEditor;
using FG.Common.LevelEditor.Serialization;
using UnityEngine;
using UnityEngine.Assertions;
using Albenia.Framework;

[RequireComponent(typeof(LevelEditorPlaceableObject)), DisallowMultipleComponent]
public class LevelEditorScaleParameter : LevelEditorPlaceableParameterHandler
{

	private LevelEditorScaleParameterValues _values;
	private LevelEditorScaleParameterEntriesBuilder _entriesBuilder;

	/// <summary>
	/// Both helpers are created here, so every other member needs Awake to have run first.
	/// </summary>
	void Awake()
	{
		_values = new LevelEditorScaleParameterValues(transform, GetComponent<LevelEditorPlaceableObject>());
		_entriesBuilder = new LevelEditorScaleParameterEntriesBuilder(_values);
	}

	public Vector3 maxmimumScale => _values.GetMaximumScale();

	public void SetScale(Vector3 scale, bool isSelected)
	{
		_values.SetScale(scale, isSelected);
	}

	public Vector3 GetScaleForDisplay()
	{
		return _values.GetScaleForDisplay();
	}


	public override void Read(UGCObjectDataSchema schema)
	{
		// Missing, empty, or shorter-than-three data leaves the scale as it was. Elements past the
		// third are ignored.
		if (schema.CurrentScale.IsNullOrEmpty())
		{
			return;
		}

		float[] scaleValues = schema.CurrentScale;
		if (scaleValues.Length < 3)
		{
			return;
		}
		
		// With false, the stored scale still changes, because SetCurrentScale assigns it before
		// calling SetScale, and the transform follows.
		_values.SetCurrentScale(new Vector3(scaleValues[0], scaleValues[1], scaleValues[2]), false);
	}

	public override void Write(UGCObjectDataSchema schema)
	{
		var localScale = _values.GetCurrentScale();
		
		schema.CurrentScale = new[] {localScale.x, localScale.y, localScale.z};
	}

	public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
	{
		var originalScaleComp = originalObject.GetComponent<LevelEditorScaleParameter>();
		if (originalScaleComp.IsNull())
		{
			GDbg.DebugLogError("Failed to copy LevelEditorScaleParameter");
			return;
		}
		
		// A copy takes the original object's current scale.
		_values.SetCurrentScale(originalScaleComp._values.GetCurrentScale(), true);
	}

	public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
	{
		return _entriesBuilder.CreateParameterEntries(obj);
	}

	public bool AllowSnapping()
	{
		var scale = _values.GetCurrentScale();
		var distanceFromUnitVector = Vector3.Distance(scale, Vector3.one);
		// Snapping is allowed only near unit scale. For example, (1.2, 1, 1) is 0.2 away and
		// allows it, while (1.2, 1.2, 1) is about 0.28 away and does not.
		return distanceFromUnitVector < 0.25f;
	}
}
