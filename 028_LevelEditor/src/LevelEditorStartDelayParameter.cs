/*
 * Keeps a start delay for a placed object and pushes it, through the CurrentDelay setter, to every
 * IParameterStartDelayResponder under it. CheckResponders looks the responders up lazily on each
 * set until some are found. Start reapplies the serialized delay, and Read and copy use the same
 * setter. The menu's float entry also raises a LevelEditorChangedStartDelayParam event after
 * setting the delay. Only the delay is saved.
 */
using MIVAREX.Utility;
using FG.Common.LevelEditor.Serialization;
using Rennelor.Tools.Utils;
using UnityEngine;
using Albenia.Framework;

[DisallowMultipleComponent]
public class LevelEditorStartDelayParameter : LevelEditorPlaceableParameterHandler, ILevelEditorOnlyComponent
{
	[SerializeField]
	private float _currentDelay = 0;
	[SerializeField]
	private float MinDelay = 0;
	[SerializeField]
	private float DelayStep = 0.5f;
	[SerializeField]
	private string DelayEditorName = "Start Delay (s)";
	[SerializeField]
	private string _numberFormat = "G";
	[SerializeField]
	private string _stringFormat = "{0}";
	
	/// <summary>
	/// Passed to the child lookup, so inactive responders are found only when this is true.
	/// </summary>
	[SerializeField]
	private bool _includeDisabledResponders = false;

	
	private const string DELAY_PARAM_NAME = "DelayParameter";

	public float CurrentDelay
	{
		get { return _currentDelay; }
		set
		{
			_currentDelay = value;

			CheckResponders();

			foreach (IParameterStartDelayResponder iParameterStartDelayResponder in _responders)
			{
				iParameterStartDelayResponder.SetStartDelay(_currentDelay);
			}
		}
	}
	private string EditorNameID => LevelEditorStringIDUtils.GetGeneric(DelayEditorName);

	private IParameterStartDelayResponder[] _responders;
	
	public float GetMinDelaySeconds => UIUtils.ConvertMinutesToSeconds(MinDelay);

	/// <summary>
	/// The upper bound is the level's time limit in seconds, read each time the menu is built.
	/// </summary>
	public float GetMaxDelaySeconds => Singleton<LevelEditorOptionsSingleton>.Instance.GetTimeLimitSeconds();

	public float GetDelayStepSeconds => UIUtils.ConvertMinutesToSeconds(DelayStep);

	void Start()
	{
		CurrentDelay = _currentDelay;
	}

	private void CheckResponders()
	{
		if (_responders == null || _responders.Length == 0)
		{
			// The lookup repeats while the cache is null or empty, so an object with no responders
			// searches and logs on every set.
			_responders = GetComponentsInChildren<IParameterStartDelayResponder>(_includeDisabledResponders);
		}
		
		if (_responders == null || _responders.Length == 0)
		{
			GDbg.DebugLogError($"LevelEditorStartDelayParameters object has no responders: {this}");
		}
	}
	
	public override void Read(UGCObjectDataSchema schema)
	{
		// Missing data keeps the current delay.
		if (schema.Delay == null)
		{
			return;
		}

		CurrentDelay = (float) schema.Delay;
	}

	public override void Write(UGCObjectDataSchema schema)
	{
		schema.Delay = CurrentDelay;
	}

	public void CopyFromComponent(LevelEditorPlaceableObject originalObject)
	{
		var comp = originalObject.GetComponent<LevelEditorStartDelayParameter>();
		
		if (comp.IsNull())
		{
			GDbg.DebugLogError($"Failed to copy LevelEditorStartDelayParameter");
			return;
		}
		CurrentDelay = comp.CurrentDelay;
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
		
		// The entry takes MinDelay, the level time limit and DelayStep as its bounds and step
		// values.
		return ParameterUtils.CreateSingleFloatEntryArray(EditorNameID, 
			CurrentDelay, MinDelay, GetMaxDelaySeconds, DelayStep, ParameterWrapMode.Wrap, (value) =>
			{
				CurrentDelay = value;
				// The event is raised only for menu edits, not for Read, copy or Start.
				Events.Broadcaster.Instance.RaiseEvent(default(LevelEditorChangedStartDelayParam));
			}, _stringFormat,  _numberFormat, previewFunc, false, true);
	}
}
