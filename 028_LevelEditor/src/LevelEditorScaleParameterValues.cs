/*
 * Holds the scale state behind the scale parameter: per-axis limits, a multiplier passed to the
 * menu entries, and a stored current scale kept beside the transform's local scale. SetScale
 * always writes the transform and clears the object's snapped links when a placeable object is
 * set. It copies the result into the stored scale only when isSelected is true. SetCurrentScale
 * assigns the stored scale first, so the stored value changes either way. LastGlobalScale and
 * LastResetScale are markers written and read by the entries builder.
 */
using UnityEngine;

public class LevelEditorScaleParameterValues
{
	public readonly float ParameterScaleToUnitsMultiplier = 0.25f;
	public float LastGlobalScale;
	public float LastResetScale;

	private readonly Vector3 _minimumScale = new Vector3(0.25f, 0.25f, 0.25f);
	private readonly Vector3 _maximumScale = new Vector3(10f, 10f, 10);
	
	private Vector3 _currentScale;
	private Transform _transform;
	private LevelEditorPlaceableObject _levelEditorPlaceableObject;

	public LevelEditorScaleParameterValues(Transform transform, LevelEditorPlaceableObject levelEditorPlaceableObject)
	{
		_transform = transform;
		_currentScale = _transform.localScale;
		_levelEditorPlaceableObject = levelEditorPlaceableObject;
	}

	public Vector3 GetMinimunScale()
	{
		return _minimumScale;
	}

	public Vector3 GetMaximumScale()
	{
		return _maximumScale;
	}

	public float GetMinimunGlobalScale()
	{
		var x = _minimumScale.x;
		var y = _minimumScale.y;
		var z = _minimumScale.z;
		
		// The average of the three axes. With equal axes, 0.25 here, it equals any one of them.
		return (x + y + z) / 3;
	}

	public float GetMaximumGlobalScale()
	{
		var x = _maximumScale.x;
		var y = _maximumScale.y;
		var z = _maximumScale.z;
		
		return (x + y + z) / 3;
	}

	public float GetGlobalScaleForDisplay()
	{
		var scale = GetScaleForDisplay();
		
		// Only a uniform scale shows its value in the overall entry. A mixed one such as (2, 1, 1)
		// shows 1.
		if (Mathf.Approximately(scale.x, scale.y) && Mathf.Approximately(scale.z, scale.y))
		{
			return scale.x;
		}

		return 1f;
	}

	public Vector3 GetScaleForDisplay()
	{
		return _currentScale;
	}

	public void SetScale(Vector3 scale, bool isSelected)
	{
		_transform.localScale = scale;
		if (isSelected)
		{
			// Reads the value back from the transform rather than using the argument.
			_currentScale = _transform.localScale;
		}

		_levelEditorPlaceableObject?.ClearSnappedWith(true);
	}

	public Vector3 GetCurrentScale()
	{
		return _currentScale;
	}

	public void SetCurrentScale(Vector3 vector, bool isSelected)
	{
		_currentScale = vector;
		SetScale(_currentScale, isSelected);
	}

	private float ConvertFloatForDisplay(float value)
	{
		// can't be -99.5% - 100% or lower without 0 being broken otherwise x / 0 = Infinity, and also not scaling down from 1
		float convert = 1 + ((value - 0.995f) / ParameterScaleToUnitsMultiplier);
		// Rounds to the nearest quarter. For example, 1.3 gives round(5.2) = 5, times 0.25 = 1.25.
		convert = Mathf.Round(convert / ParameterScaleToUnitsMultiplier) * ParameterScaleToUnitsMultiplier;

		return convert;
	}
}
