/*
 * Keeps a start-active flag for a placed object and pushes it, through the StartActive setter, to
 * every IParameterStartActiveResponder under it. Awake caches the responders and Start reapplies
 * the serialized value. Read, copy and the bool menu entry all go through the same setter, and
 * Write saves the field. Start has no level-editor check, so the push happens in play too.
 */
using MIVAREX.Utility;
using FG.Common.LevelEditor.Serialization;
using Rennelor.Logging;
using UnityEngine;
using Albenia.Framework;

[DisallowMultipleComponent]
public class LevelEditorStartActiveParameter : LevelEditorPlaceableParameterHandler
{
	[SerializeField]
	private bool _startActive = true;

	public bool StartActive
	{
		get { return _startActive; }
		// Each assignment pushes to all cached responders again, even when the value is unchanged.
		set
		{
			_startActive = value;
			
			foreach (IParameterStartActiveResponder iParameterStartActiveResponder in _responders)
			{
				iParameterStartActiveResponder.SetStartActive(_startActive);
			}
		}
	}

	private IParameterStartActiveResponder[] _responders;

	public string EditorNameID => "wle_param_start_active";

	private void Awake()
	{
		// Cached once, from active children only. An empty result is only logged, and the setter
		// loop then does nothing.
		_responders = GetComponentsInChildren<IParameterStartActiveResponder>();

		if (_responders == null || _responders.Length == 0)
		{
			GDbg.DebugLogError($"LevelEditorStartActiveParameter object has no responders: {this}");
		}
	}

	void Start()
	{
		StartActive = _startActive;
	}
	
	public override void Read(UGCObjectDataSchema schema)
	{
		// Missing data keeps the current value.
		if (schema.StartActive == null)
		{
			return;
		}

		StartActive = (bool) schema.StartActive;
	}

	public override void Write(UGCObjectDataSchema schema)
	{
		schema.StartActive = _startActive;
	}

	public void CopyFromComponent(LevelEditorPlaceableObject originalObject)
	{
		var comp = originalObject.GetComponent<LevelEditorStartActiveParameter>();
		
		if (comp.IsNull())
		{
			MTLog.Debug.LogError(Category.Universal,
				"Failed to copy LevelEditorBreakableParameter");
			return;
		}
		StartActive = comp.StartActive;
	}
	
	public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
	{
		CopyFromComponent(originalObject);
	}

	public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
	{
		return ParameterUtils.CreateSingleBoolEntryArray(EditorNameID, _startActive, ParameterWrapMode.Wrap,
			(value) =>
			{
				StartActive = value;
			});
	}
}
