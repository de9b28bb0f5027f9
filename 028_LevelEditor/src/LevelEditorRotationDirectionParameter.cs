/*
 * Stores a normal-or-reversed rotation flag for a placed level-editor object and pushes it to
 * every ICompoundMovePatternRotator under it. Every way the flag can change goes through
 * SetDirection: Awake in the editor, Read from saved object data, copying from another object, or
 * picking an option in the menu. SetDirection records the flag and then sets each rotator's
 * inversion. Write saves only the flag, so _invertNormalDirection is applied again on load rather
 * than stored.
 */
using MIVAREX.Utility;
using FG.Common.CMS;
using FG.Common.Fraggle;
using FG.Common.LevelEditor;
using FG.Common.LevelEditor.Serialization;
using UnityEngine;
using Albenia.Framework;

[RequireComponent(typeof(LevelEditorPlaceableObject)), DisallowMultipleComponent]
public class LevelEditorRotationDirectionParameter : LevelEditorPlaceableParameterHandler, ILevelEditorOnlyComponent
{
	private const string DIRECTION_PARAM_NAME = "RotationDirection";
	public bool IsReversed => _isReversed;

	public static string ParameterEditorName => "wle_param_28";
	public static string NormalDirectionEditorName => "wle_param_20";
	public static string ReverseDirectionEditorName => "wle_param_21";

	private bool _isReversed =  false;

	/// <summary>
	/// Changes what "normal" means for this prefab. Rotators receive isReversed XOR this value, so
	/// when it is set the normal option inverts them and the reverse option does not.
	/// </summary>
	[SerializeField] private bool _invertNormalDirection = false;
	private string[] _paramOptions = new[] { NormalDirectionEditorName, ReverseDirectionEditorName };
	public string[] ParamOptions => _paramOptions;

	/// <summary>
	/// Passed to GetComponentsInChildren, so inactive child rotators are reached only when this is
	/// true.
	/// </summary>
	public bool includeDisabledRotators = false;

	private void Awake()
	{
		// Outside the level editor nothing is pushed, and the rotators keep their authored
		// direction.
		if (!Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
		{
			return;
		}

		SetDirection(_isReversed);
	}

	public void SetDirection(bool isReversed)
	{
		_isReversed = isReversed;
		// Rotators are looked up on each call rather than cached.
		var movePatternRotators = GetComponentsInChildren<ICompoundMovePatternRotator>(includeDisabledRotators);
		// The flag is stored before this check, so Write still saves it when there are no rotators
		// to update.
		if (movePatternRotators == null || movePatternRotators.Length == 0)
		{
			GDbg.DebugLogError($"Cannot set Direction without Rotators in {this}");
			return;
		}

		for (int i = 0; i < movePatternRotators.Length; i++)
		{
			var rotator = movePatternRotators[i];
			// Example: isReversed true with _invertNormalDirection true gives false, so the
			// rotator is not inverted.
			rotator.SetInvertedRotation(isReversed ^ _invertNormalDirection);
		}
	}

	public override void Read(UGCObjectDataSchema schema)
	{
		// A missing value in the saved data reads as false, the normal direction.
		var directionFlag = schema.RotationDirection.GetValueOrDefault();
		SetDirection(directionFlag);
	}

	public override void Write(UGCObjectDataSchema schema)
	{
		schema.RotationDirection = _isReversed;
	}

	public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
	{
		var rotationDirectionParameter = originalObject.GetComponent<LevelEditorRotationDirectionParameter>();
		if (rotationDirectionParameter.IsNull())
		{
			GDbg.DebugLogError($"Failed to copy LevelEditorRotationDirectionParameter {this}");
			return;
		}

		SetDirection(rotationDirectionParameter.IsReversed);
	}

	public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
	{
		// Option index 0 is normal and 1 is reverse, matching the order of _paramOptions. The
		// callback treats any nonzero index as reversed.
		return ParameterUtils.CreateSingleStringEntryArray(ParameterEditorName, IsReversed ? 1 : 0, ParamOptions, ParameterWrapMode.Wrap,
			(index) =>
			{
				SetDirection(index != 0);
			}, PreviewParameters);
	}
}
