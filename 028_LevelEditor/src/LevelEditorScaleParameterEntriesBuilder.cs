/*
 * Builds the scale section of the parameter menu for one placed object and routes its edits to the
 * shared LevelEditorScaleParameterValues. Objects whose budget settings mark scaling as uniform
 * get two entries, an overall scale and a reset button. Others get five, with length, height and
 * depth first. Overall-scale and reset edits are recorded in LastGlobalScale and LastResetScale.
 * When other nodes change, the update callbacks read those values back, and they return NaN
 * otherwise.
 */
using FG.Common.CMS;
using FG.Common.LevelEditor;
using UnityEngine;
using Albenia.Framework;

public class LevelEditorScaleParameterEntriesBuilder
{
	private LevelEditorScaleParameterValues _scaleValues;
	/// <summary>
	/// Three axis entries, plus the overall scale, plus reset.
	/// </summary>
	private static readonly int _defaultParameterCount = 5;
	/// <summary>
	/// The overall scale plus reset only.
	/// </summary>
	private static readonly int _scalingUniformParameterCount = 2;

	public LevelEditorScaleParameterEntriesBuilder(LevelEditorScaleParameterValues scaleValues)
	{
		_scaleValues = scaleValues;
	}

	public LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(
		LevelEditorPlaceableObject obj
	)
	{
		var parameterAmount = GetParameterAmount(obj);

		var entries = new LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[parameterAmount];
		// Axis entries start from the stored current scale, not the transform. The two differ
		// after a scale is set with isSelected false.
		var localScale = _scaleValues.GetScaleForDisplay();
		var minimumScale = _scaleValues.GetMinimunScale();
		var maximumScale = _scaleValues.GetMaximumScale();
		// Both markers are cleared on each rebuild, so a new menu starts with no pending overall
		// or reset value.
		_scaleValues.LastGlobalScale = float.NaN;
		_scaleValues.LastResetScale = float.NaN;

		int entryIndex = 0;
		// Axis entries fill slots 0 to 2 only in the five-entry layout. Otherwise the overall
		// scale takes slot 0 and reset takes slot 1.
		if (parameterAmount == _defaultParameterCount)
		{
			entries[0] = ParameterUtils.CreateFloatEntry("wle_length", localScale.x,
				minimumScale.x, maximumScale.x, _scaleValues.ParameterScaleToUnitsMultiplier, ParameterWrapMode.Wrap, (value) =>
				{
					// Each axis edit keeps the other two axes from the stored current scale.
					SetScaleForParameterEntries(new Vector3(value, _scaleValues.GetCurrentScale().y,
						_scaleValues.GetCurrentScale().z));
				}, "{0}", "G", null, false, false, 1f, UpdateScaleForParameterEntries);
			
			entries[1] = ParameterUtils.CreateFloatEntry("wle_height",
				localScale.y, minimumScale.y, maximumScale.y, _scaleValues.ParameterScaleToUnitsMultiplier, ParameterWrapMode.Wrap,
				(value) =>
				{
					SetScaleForParameterEntries(new Vector3(_scaleValues.GetCurrentScale().x, value,
						_scaleValues.GetCurrentScale().z));
				}, "{0}", "G", null, false, false, 1f, UpdateScaleForParameterEntries);
			
			entries[2] = ParameterUtils.CreateFloatEntry("wle_depth",
				localScale.z, minimumScale.z, maximumScale.z, _scaleValues.ParameterScaleToUnitsMultiplier, ParameterWrapMode.Wrap, (value) =>
				{
					SetScaleForParameterEntries(new Vector3(_scaleValues.GetCurrentScale().x, _scaleValues.GetCurrentScale().y,
						value));
				}, "{0}", "G", null, false, false, 1f, UpdateScaleForParameterEntries);

			entryIndex = 3;
		}

		// In uniform mode the range comes from the budget settings. Otherwise it is the average of
		// the per-axis limits, 0.25 to 10 here.
		entries[entryIndex] = ParameterUtils.CreateFloatEntry("wle_scale",
			_scaleValues.GetGlobalScaleForDisplay(), GetMiniumScale(obj), GetMaximumScale(obj),
			_scaleValues.ParameterScaleToUnitsMultiplier, ParameterWrapMode.Wrap, (value) =>
			{
				// The overall value is copied to all three axes and recorded as LastGlobalScale
				// through updateGlobalScale.
				SetScaleForParameterEntries(new Vector3(value, value, value), true);
			} , "{0}", "G", null, false, false, 1f, value => UpdateScaleForGlobalScaleEntry(value));
		entryIndex++;

		entries[entryIndex] = ParameterUtils.CreateButtonEntry("wle_reset", ParameterWrapMode.NoWrap, value =>
		{
			SetResetScale();
		});

		return entries;
	}

	private void SetResetScale()
	{
		_scaleValues.SetScale(Vector3.one, true);
		// Recorded so the callbacks can send 1 to the other entries after a reset.
		_scaleValues.LastResetScale = 1;
	}

	private void SetScaleForParameterEntries(Vector3 newScale, bool updateGlobalScale = false)
	{
		_scaleValues.SetScale(newScale, true);
		if (updateGlobalScale)
		{
			_scaleValues.LastGlobalScale = newScale.x;
		}
	}

	/// <summary>
	/// Used by the axis entries. After the overall scale changes they receive its value, after a
	/// reset they receive 1, and otherwise NaN.
	/// </summary>
	private object UpdateScaleForParameterEntries(GameObject parameterNode)
	{
		if (CheckIfScaleEntryWasChanged(parameterNode))
		{
			return _scaleValues.LastGlobalScale;
		}

		if (CheckIfResetEntryWasPressed(parameterNode))
		{
			return _scaleValues.LastResetScale;
		}

		return float.NaN;
	}
	
	/// <summary>
	/// The overall entry takes only the reset value.
	/// </summary>
	private object UpdateScaleForGlobalScaleEntry(GameObject parameterNode)
	{
		if (CheckIfResetEntryWasPressed(parameterNode))
		{
			return _scaleValues.LastResetScale;
		}

		return float.NaN;
	}
	
	private bool CheckIfScaleEntryWasChanged(GameObject parameterNode)
	{
		var scaleParameterNode = parameterNode.GetComponent<ParameterNodeViewModelString>();
		// Nodes are matched by their unmodified parameter name, the same IDs used when the entries
		// were created.
		return scaleParameterNode && scaleParameterNode.ParamData.UnmodifiedParamName == "wle_scale";
	}

	private bool CheckIfResetEntryWasPressed(GameObject parameterNode)
	{
		var resetButton = parameterNode.GetComponent<ParameterNodeViewModelButton>();
		return resetButton && resetButton.ParamData.UnmodifiedParamName == "wle_reset";
	}

	private int GetParameterAmount(LevelEditorPlaceableObject placeableObject)
	{
		if (IsScalingUniform(placeableObject))
		{
			return _scalingUniformParameterCount;
		}

		return _defaultParameterCount;
	}

	private bool IsScalingUniform(LevelEditorPlaceableObject placeableObject)
	{
		// Objects without a budget schema or budget settings count as non-uniform.
		var costHandler = placeableObject.GetCostHandler(true);
		CMSFraggleBudgetSchema budget = costHandler.CMSData;
		if (budget.IsNotNull() && budget.Settings.IsNotNull())
		{
			return budget.Settings.IsScalingUniform;
		}
		return false;
	}

	private float GetMiniumScale(LevelEditorPlaceableObject placeableObject)
	{
		var costHandler = placeableObject.GetCostHandler(true);
		CMSFraggleBudgetSchema budget = costHandler.CMSData;

		// The budget is read only after IsScalingUniform returned true, which already checked it
		// and its settings for null.
		if (IsScalingUniform(placeableObject))
		{
			return budget.Settings.MinimumScale;
		}
		return _scaleValues.GetMinimunGlobalScale();
	}
	
	private float GetMaximumScale(LevelEditorPlaceableObject placeableObject)
	{
		var costHandler = placeableObject.GetCostHandler(true);
		CMSFraggleBudgetSchema budget = costHandler.CMSData;
		
		if (IsScalingUniform(placeableObject))
		{
			return budget.Settings.MaximumScale;
		}
		return _scaleValues.GetMaximumGlobalScale();
	}
}
