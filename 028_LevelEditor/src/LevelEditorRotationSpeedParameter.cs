/*
 * Maps a chosen step index onto inspector-set speed settings, each holding a name and a
 * multiplier, and hands that multiplier to every IParameterRotateSpeedResponder under the object.
 * The step can arrive from OnEnable in the editor, from saved data, from another object's copy, or
 * from the menu through the RotationStep setter. Each of these goes through SetRotationStep, which
 * clamps the index and then calls SetRotationSpeed. Only the step index is saved, not the
 * multiplier, so reordering the settings array changes what saved objects load as.
 */
using System;
using MIVAREX.Utility;
using FG.Common.Fraggle;
using FG.Common.LevelEditor.Serialization;
using UnityEngine;
using Albenia.Framework;

[DisallowMultipleComponent]
public class LevelEditorRotationSpeedParameter : LevelEditorPlaceableParameterHandler, ILevelEditorOnlyComponent
{
	/// <summary>
	/// An index into _rotationSpeedSettings, not a speed. The multiplier it selects is mirrored in
	/// currentSpeedMultiplier.
	/// </summary>
	[SerializeField] private int rotationStep = 1;
	public string RotationSpeedEditorName = "Rotation Speed";
	[SerializeField] private RotationSpeedSetting[] _rotationSpeedSettings;
	/// <summary>
	/// Built on the first read of RotationSpeedSettingNames and reused after that. Later changes to
	/// the settings array do not show up in the names.
	/// </summary>
	private string[] _rotationSpeedSettingNames;
	public string[] RotationSpeedSettingNames
	{
		get
		{
			if (_rotationSpeedSettingNames == null)
			{
				_rotationSpeedSettingNames = new string[_rotationSpeedSettings.Length];
				for (int i = 0; i < _rotationSpeedSettings.Length; ++i)
				{
					_rotationSpeedSettingNames[i] = _rotationSpeedSettings[i].GetEditorNameID();
				}
			}
			return _rotationSpeedSettingNames;
		}
	}
	[HideInInspector]
	public float currentSpeedMultiplier = 1f;

	public int RotationStep
	{
		get { return rotationStep; }
		// Setting the property applies the step to the responders at once, not just stores it.
		set{ SetRotationStep(value); }
	}

	private const string ROT_SPEED_PARAM_NAME = "CurrentRotationSpeedParam";
	public string LocalisedRotationSpeedEditorName => GetEditorNameID(RotationSpeedEditorName);
	/// <summary>
	/// Matching ignores case. Any other text is returned unchanged, so a custom name shows as
	/// typed.
	/// </summary>
	public string GetEditorNameID(string text)
	{
		switch (text.ToLower())
		{
			case "speed":
				return "wle_speed";
			case "rotation speed":
				return "wle_param_44";
			case "swing speed":
				return "wle_param_80";
			default:
				return text;
		}
	}

	[Serializable]
	public struct RotationSpeedSetting
	{
		public string EditorName;
		public float Multiplier;
		public string GetEditorNameID() => LevelEditorStringIDUtils.GetGeneric(EditorName);
	}

	public void OnEnable()
	{
		if (!Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
		{
			return;
		}

		// rotationStep is clamped to the settings array before it is applied.
		SetRotationStep(rotationStep);
	}

	private void SetRotationStep(int rotationIndex)
	{
		// An index past the end is only logged; the clamp below still picks the last setting. For
		// example, with three settings, index 5 logs an error and becomes step 2. A negative index
		// becomes 0 without a log.
		if (rotationIndex >= _rotationSpeedSettings.Length)
		{
			GDbg.DebugLogError($"LevelEditorRotationSpeedParameter, has mismatched amount of names and values for {this}");
		}

		rotationStep = Mathf.Clamp(rotationIndex, 0, _rotationSpeedSettings.Length - 1);

		SetRotationSpeed(rotationStep);
	}

	private void SetRotationSpeed(int stepIndex)
	{
		if (_rotationSpeedSettings[stepIndex].IsNotNull())
		{
			currentSpeedMultiplier = GetRotationSpeed(stepIndex);
			// Passing true includes inactive children, so disabled parts also receive the
			// multiplier.
			IParameterRotateSpeedResponder[] parameterRotateSpeedResponders = GetComponentsInChildren<IParameterRotateSpeedResponder>(true);
			foreach (IParameterRotateSpeedResponder iParameterRotateSpeedResponder in parameterRotateSpeedResponders)
			{
				iParameterRotateSpeedResponder.SetRotationSpeed(currentSpeedMultiplier);
			}
		}
	}
	
	public float GetRotationSpeed(int stepIndex)
	{
		RotationSpeedSetting setting = _rotationSpeedSettings[stepIndex];
		if (setting.IsNotNull())
		{
			return _rotationSpeedSettings[stepIndex].Multiplier;
		}
		return 0f;
	}
	
	public override void Read(UGCObjectDataSchema schema)
	{
		// Missing data leaves the current step untouched. A present value is applied as a step
		// index and clamped.
		if (!schema.CurrentRotationSpeed.HasValue)
		{
			return;
		}

		SetRotationStep((int)schema.CurrentRotationSpeed);
	}

	public override void Write(UGCObjectDataSchema schema)
	{
		// Saves the index, not the multiplier it selects.
		schema.CurrentRotationSpeed = rotationStep;
	}

	public void CopyFromComponent(LevelEditorPlaceableObject originalObject)
	{
		var comp = originalObject.GetComponent<LevelEditorRotationSpeedParameter>();
		if (comp.IsNull())
		{
			GDbg.DebugLogError($"Failed to copy LevelEditorRotationSpeedParameter");
			return;
		}
		SetRotationStep(comp.RotationStep);
	}
	
	public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
	{
		CopyFromComponent(originalObject);
	}

	public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
	{
		ParameterSelected previewFunc = null;
		// The menu gets a preview callback only when the base handler's _shouldPreview is set.
		if (_shouldPreview)
		{
			previewFunc = PreviewParameters;
		}

		return ParameterUtils.CreateSingleStringEntryArray(LocalisedRotationSpeedEditorName,
			RotationStep, RotationSpeedSettingNames, ParameterWrapMode.Wrap,
			(index) =>
			{
				RotationStep = index;
			}, previewFunc);
	}
}
