/*
 * Lets a level-editor object pick one of several inspector-set times and pushes the chosen time,
 * with a fixed sequence index, to every ISequenceTimeResponder under it. Awake caches the
 * responders and the smallest and largest configured times. Start, in the editor only, applies the
 * stored index, and Read, copy and the menu also end in SetToIndex. The index, not the time, is
 * saved under an inspector-set key, so separate components can keep separate keys and sequence
 * indices.
 */
using System;
using MIVAREX.Utility;
using FG.Common.Fraggle;
using FG.Common.LevelEditor.Serialization;
using UnityEngine;
using Albenia.Framework;

[RequireComponent(typeof(LevelEditorPlaceableObject))]
public class LevelEditorSequenceTimeParameter : LevelEditorPlaceableParameterHandler, ILevelEditorOnlyComponent
{
	private ISequenceTimeResponder[] responders;

	[SerializeField] private string _editorName = "UNDEFINED";
	[SerializeField] private ISequenceTimeParamStruct[] _settings;

	private float _minRange = float.MaxValue;
	private float _maxRange = float.MinValue;
	
	/// <summary>
	/// Case-insensitive lookup. Unmatched names pass through unchanged.
	/// </summary>
	public static string GetEditorNameID(string text)
	{
		switch (text.ToLower())
		{
			case "lowered time (s)":
				return "wle_lowered_time";
			case "raised time (s)":
				return "wle_raised_time";
			case "start wait time (s)":
				return "wle_param_78";
			case "end wait time (s)":
				return "wle_param_79";
			default:
				return text;
		}
	}


	[Serializable]
	public struct ISequenceTimeParamStruct : IParameterStringStruct
	{
		public float Time;
		/// <summary>
		/// The menu label is the time itself as text, so 2.5 appears as 2.5.
		/// </summary>
		public string GetEditorName() => Time.ToString();
	}

	private string[] _settingNames = null;
	
	public string[] SettingNames
	{
		get
		{
			if (_settingNames == null)
			{
				_settingNames = new string[_settings.Length];
				for (int i = 0; i < _settings.Length; ++i)
				{
					_settingNames[i] = _settings[i].GetEditorName();
				}
			}
			
			return _settingNames;
		}
	}

	[SerializeField] private int _settingIndex = 0;
	/// <summary>
	/// Passed to every responder along with the time. The menu never changes it.
	/// </summary>
	[SerializeField] private int _sequenceIndex = 0;
	[SerializeField] private string _jsonParamName = "UNDEFINED";
	
	private void Awake()
	{
		// Responders are cached once here. The default lookup skips inactive children.
		responders = GetComponentsInChildren<ISequenceTimeResponder>();
		_minRange = float.MaxValue;
		_maxRange = float.MinValue;

		// With no settings, the bounds stay at float.MaxValue and float.MinValue.
		for (int i = 0; i < _settings.Length; i++)
		{
			ISequenceTimeParamStruct setting = _settings[i];
			_minRange = Mathf.Min(setting.Time, _minRange);
			_maxRange = Mathf.Max(setting.Time, _maxRange);
		}
	}
	
	void Start()
	{
		if (!Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
		{
			return;
		}
		
		// Runs after Awake, so responders are already cached.
		SetToIndex(_settingIndex);
	}

	public void SetToIndex(int index)
	{
		// An index past the end is logged and clamped to the last setting. A negative index
		// becomes 0 without a log.
		if (index >= _settings.Length)
		{
			GDbg.DebugLogError($"LevelEditorRaisedTimeParameter has invalid index {this}");
		}
		_settingIndex = Mathf.Clamp(index, 0, _settings.Length - 1);

		for (int i = 0; i < responders.Length; i++)
		{
			var iSequenceTimeResponder = responders[i];
			iSequenceTimeResponder.SetTime(_settings[_settingIndex].Time, _sequenceIndex);
		}
	}
	
	public override void Read(UGCObjectDataSchema schema)
	{
		var indexFromJson = schema.GetParameterByKey<int?>(_jsonParamName);
		if (!indexFromJson.HasValue)
		{
			return;
		}

		// The raw value is stored first, then replaced by the clamped one inside SetToIndex.
		_settingIndex = (int)indexFromJson;
		SetToIndex(_settingIndex);
	}

	public override void Write(UGCObjectDataSchema schema)
	{
		// Only the index is written, so editing the inspector times changes what saved objects
		// load as.
		schema.SetParameterByKey(_jsonParamName, _settingIndex);
	}

	public void CopyFromComponent(LevelEditorPlaceableObject originalObject)
	{
		var comp = originalObject.GetComponent<LevelEditorSequenceTimeParameter>();
		if (comp.IsNull())
		{
			GDbg.DebugLogError($"Failed to copy LevelEditorRaisedTimeParameter");
			return;
		}
		SetToIndex(comp._settingIndex);
	}
	
	public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
	{
		CopyFromComponent(originalObject);
	}


	public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
	{
		ParameterSelected previewFunc = null;
		if (_shouldPreview)
		{
			previewFunc = PreviewParameters;
		}
		// SetToIndex itself is the menu callback, so a pick applies at once.
		return ParameterUtils.CreateSingleStringEntryArray(GetEditorNameID(_editorName), 
			_settingIndex, SettingNames, ParameterWrapMode.Wrap, SetToIndex, previewFunc);
	}
}
