/*
 * Offers a choice among serialized power settings, each a named multiplier on a base power.
 * Choosing an index clamps it, computes base power times the multiplier, and pushes the result to
 * every IParameterPowerResponder among the children, inactive ones included. The index is saved
 * and loaded under a configurable JSON key and can be copied from the same component on another
 * placeable. On Start it is reapplied only inside the level editor. The menu label is a string ID
 * chosen from the parameter type.
 */
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using Albenia.Framework;

public class LevelEditorPowerParameter : LevelEditorPlaceableParameterHandler, ILevelEditorOnlyComponent
{
    /// <summary>
    /// Picks the menu label ID and is passed to the responders along with the power.
    /// </summary>
    [SerializeField]
    private ParameterVariable _parameterType = ParameterVariable.Legacy;

    /// <summary>
    /// Read only for the Legacy type, where its lowercased text picks the label ID.
    /// </summary>
    [SerializeField, ReadOnly]
    [Tooltip("LEGACY - Name is now derived from Parameter Type")]
    private string _powerEditorName = "Power";
    /// <summary>
    /// Key under which the setting index is saved; FormerlySerializedAs keeps values that were
    /// saved under the old field name.
    /// </summary>
    [SerializeField, FormerlySerializedAs("POWER_PARAM_NAME")] string _jsonParamName = "PowerIndexParam";
    [Serializable]
    public struct PowerSetting
    {
        /// <summary>
        /// Key passed to LevelEditorStringIDUtils.GetGeneric to get the localised label.
        /// </summary>
        public string EditorName;
        public float PowerMultiplier;

        public string LocalisedEditorName => LevelEditorStringIDUtils.GetGeneric(EditorName);

    }

    [SerializeField]
    private PowerSetting[] _powerSettings;
    /// <summary>
    /// Built on first read of PowerSettingNames and not rebuilt afterwards, so later edits to
    /// _powerSettings are not reflected.
    /// </summary>
    private string[] _powerSettingNames = null;

    [SerializeField]
    private float _basePower = 1.0f;


    /// <summary>
    /// Defaults to the second setting; SetPowerIndex clamps it to the array's range when applied.
    /// </summary>
    [SerializeField]
    private int _powerSettingIndex = 1;

    public string[] PowerSettingNames
    {
        get
        {
            if( _powerSettingNames == null)
            {
                _powerSettingNames = new string[_powerSettings.Length];

                for( int i = 0; i < _powerSettings.Length; i++)
                {
                    _powerSettingNames[i] = _powerSettings[i].LocalisedEditorName;
                }
            }

            return _powerSettingNames;
        }
    }

    public int PowerSettingIndex
    {
        get { return _powerSettingIndex; }
        // Setting goes through SetPowerIndex, so menu changes are clamped and reach the
        // responders.
        set { SetPowerIndex(value); }
    }

    private string GetEditorNameID(ParameterVariable variable)
    {
        switch (variable)
        {
            case ParameterVariable.Legacy:
                // Legacy keeps the older name field as its key, and an unknown name is
                // used as-is.
                switch (_powerEditorName.ToLower())
                {
                    case "force": return "wle_param_60";
                    case "power": return "wle_param_39";
                    case "speed": return "wle_speed";
                    case "door speed": return "wle_doorspeed";
                    default: return _powerEditorName;
                }
            case ParameterVariable.Power:
                return "wle_param_39";
            case ParameterVariable.Force:
                return "wle_param_60";
            case ParameterVariable.Speed:
                return "wle_speed";
            case ParameterVariable.DoorSpeed:
                return "wle_doorspeed";
            case ParameterVariable.Duration:
                return "wle_duration";
            // An unhandled type logs a warning and gives an empty ID.
            default:
                GDbg.DebugLogWarning($"Unhandled level editor power parameter type: {variable}", this);
                return "";
        }

    }
    private void Start()
    {
        // Outside the level editor the responders are not touched here.
        if(!Singleton<FraggleCommonManager>.Instance.IsInLevelEditor) return;

        SetPowerIndex(_powerSettingIndex);
    }

    private void SetPowerIndex(int powerIndex)
    {
        // An index that is too large is logged, then clamped to the last setting; a negative index
        // clamps to 0. Example: 5 with three settings becomes 2. Responders get the power from the
        // clamped index but receive the index as it was passed.
        if( powerIndex >= _powerSettings.Length)
        {
            GDbg.DebugLogError("LevelEditorPowerParameter has invalid index " + this);
        }

        _powerSettingIndex = Mathf.Clamp(powerIndex, 0, _powerSettings.Length - 1);

        // Example: base 1.0 with multiplier 1.5 gives a power of 1.5.
        float power = _basePower * _powerSettings[_powerSettingIndex].PowerMultiplier;

        IParameterPowerResponder[] powerResponders = GetComponentsInChildren<IParameterPowerResponder>(true);
        for (int i = 0; i < powerResponders.Length; i++)
        {
            IParameterPowerResponder response = powerResponders[i];
            response.SetPower(power, _parameterType, powerIndex);
        }
    }
    
    public override void Read(UGCObjectDataSchema schema)
    {
        int? index = schema.GetParameterByKey<int?>(_jsonParamName);
        // A missing key leaves the current index and the responders untouched.
        if(index.HasValue == false)
        {
            return;
        }

        _powerSettingIndex = index.Value;
        SetPowerIndex(_powerSettingIndex);
    }

    public override void Write(UGCObjectDataSchema schema)
    {
        // Writes the index, not the power, so the saved value means whatever setting sits at that
        // position in the array.
        schema.SetParameterByKey(_jsonParamName, _powerSettingIndex);
    }

    /// <summary>
    /// Reads the original's private index directly. If the original has no such component, an error
    /// is logged and nothing changes.
    /// </summary>
    public void CopyFromComponent(LevelEditorPlaceableObject originalObject)
    {
        var originalPower = originalObject.GetComponent<LevelEditorPowerParameter>();

        if (Helpers.IsNull(originalPower))
        {
            GDbg.DebugLogError("Failed to copy LevelEditorPowerParameter");
            return;
        }

        SetPowerIndex(originalPower._powerSettingIndex);
    }

    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        CopyFromComponent(originalObject);
    }

    /// <summary>
    /// Builds one wrapping string entry. Choosing a value assigns PowerSettingIndex, and selecting
    /// the entry previews when _shouldPreview is set.
    /// </summary>
    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        ParameterSelected onSelected = null;
        if( _shouldPreview)
        { 
            onSelected = PreviewParameters;
        }

        return ParameterUtils.CreateSingleStringEntryArray(GetEditorNameID(_parameterType), PowerSettingIndex, PowerSettingNames, ParameterWrapMode.Wrap,
                                                           index =>
                                                           {
                                                               PowerSettingIndex = index;
                                                           },
                                                           onSelected);

        }
}
