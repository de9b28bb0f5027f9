/*
 * A multiplier parameter: the object holds a list of named range settings, and the selected index
 * picks a multiplier. The multiplier is sent, with the index, to every IParameterRangeResponder
 * among the object's children. Every path that changes the index goes through SetRangeIndex, which
 * logs and clamps bad values, so the index stays inside the list as long as the list is not empty.
 */
using UnityEngine;
using MIVAREX.Utility;
using Albenia.Framework;

[DisallowMultipleComponent]
public class LevelEditorRangeParameter : LevelEditorPlaceableParameterHandler
{
    private const string RANGE_PARAM_NAME = "RangeIndexParam";
    
    [System.Serializable]
    public struct RangeSetting
    {
        public string _editorName;
        /// <summary>
        /// Sent to the responders unchanged; _baseRange is not combined with it here.
        /// </summary>
        public float _rangeMultiplier;
    }

    [SerializeField] private RangeSetting[] _rangeSettings;

    private string[] _rangeSettingNames = null;
    [SerializeField] private float _baseRange = 1.0f;
    /// <summary>
    /// Defaults to 1, so a list with a single setting logs an error at Start and clamps to 0.
    /// </summary>
    [SerializeField] private int _rangeSettingIndex = 1;

    //Base Information
	public string EditorNameID => "wle_param_59";


    /// <summary>
    /// Localised names are built on first access and cached, so later changes to _rangeSettings are
    /// not reflected.
    /// </summary>
    public string[] RangeSettingNames 
    {
        get
        {
            if(_rangeSettingNames == null)
            {
                _rangeSettingNames = new string[_rangeSettings.Length];
                for(int i = 0; i < _rangeSettings.Length; ++i)
                {
                    _rangeSettingNames[i] = LevelEditorStringIDUtils.GetGeneric(_rangeSettings[i]._editorName);
                }
            }
            return _rangeSettingNames;
        }
    }

    public int RangeSettingIndex
    {
        get { return _rangeSettingIndex; }
        set { SetRangeIndex(value);  }
    }

    private void Start()
    {
        SetRangeIndex(_rangeSettingIndex);
    }

    private void SetRangeIndex(int rangeIndex)
    {
        // Out-of-range values are logged but still used after clamping: with three settings, 5
        // becomes 2 and -1 becomes 0.
        if(rangeIndex >= _rangeSettings.Length || rangeIndex < 0)
        {
            GDbg.DebugLogError("LevelEditorRangeParameter has invalid index" + this);
        }

        _rangeSettingIndex = Mathf.Clamp(rangeIndex, 0, _rangeSettings.Length - 1);
        
        float rangeMultiplier = _rangeSettings[_rangeSettingIndex]._rangeMultiplier;
        IParameterRangeResponder[] responders = GetComponentsInChildren<IParameterRangeResponder>();
        foreach (IParameterRangeResponder responder in responders)
        {
            responder.SetRangeMultiplier(rangeMultiplier, _rangeSettingIndex);
        }
    }

    // Load parameter values from UGC
    public override void Read(FG.Common.LevelEditor.Serialization.UGCObjectDataSchema schema)
    {
        if (!schema.RangeIndex.HasValue)
            return;
        
        // Saved indices are not used as they stand; SetRangeIndex clamps them.
        _rangeSettingIndex = schema.RangeIndex.Value;

        SetRangeIndex(_rangeSettingIndex);
    }

    // Set parameter values from UGC
    public override void Write(FG.Common.LevelEditor.Serialization.UGCObjectDataSchema schema)
    {
        schema.RangeIndex = _rangeSettingIndex;    
    }
    
    // Copy parameter values when rotating, cloning etc.
    public void CopyFromComponent(LevelEditorPlaceableObject originalObject)
    {
        // Set range pod type
        var originalPowerParam = originalObject.GetComponent<LevelEditorRangeParameter>();
        
        // A missing component is logged and the current index is kept.
        if (originalPowerParam.IsNull())
            GDbg.DebugLogError("Failed to copy LevelEditorPowerParameter");
        else
            SetRangeIndex(originalPowerParam._rangeSettingIndex);
    }

    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        // Copy parameter of the first instance
        CopyFromComponent(originalObject);
    }

    // Generate parameter menu entries
    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        ParameterSelected onSelected = null;

        if (_shouldPreview)
        {
            onSelected = PreviewParameters;
        }

        // Menu changes go through the RangeSettingIndex setter, and so through SetRangeIndex.
        return ParameterUtils.CreateSingleStringEntryArray(
            EditorNameID,
            RangeSettingIndex,
            RangeSettingNames,
            ParameterWrapMode.Wrap,
            index => RangeSettingIndex = index,
            onSelected,
            false);
    }
}
