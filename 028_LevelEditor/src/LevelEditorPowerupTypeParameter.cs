/*
 * Chooses which powerup a placeable gives, from a serialized list whose entries are either fixed
 * powerups or a random option. Selecting an index builds a pool: the chosen powerup alone, or
 * every non-random powerup for a random entry. The pool and the random flag go to every responder
 * gathered in Awake. The index is saved through the generic parameter base under a JSON key,
 * reading 0 when absent. The menu shows the type entry, plus the duration parameter's first entry
 * when the chosen powerup allows a duration override.
 */
using System.Collections.Generic;
using FG.Common;
using FG.Common.LevelEditor.Serialization;
using FG.Common.Character;
using MIVAREX.Utility;
using static ScriptableObjects.PlaceableObjectData;
using System;
using UnityEngine;
using Albenia.Framework;

public class LevelEditorPowerupTypeParameter : LevelEditorGenericParameter<int>, ILevelEditorOnlyComponent
{
    // Serialized
    [DefaultToFirstInstance(typeof(LocalisedStrings))]
    [SerializeField] LocalisedStrings   _localisedStrings;
    /// <summary>
    /// For random entries, PowerupSO is used neither for the name nor for the pool.
    /// </summary>
    [Serializable]
    public struct LevelEditorPowerupType
    {
        public PowerupSO PowerupSO;
        public bool IsRandom;

        public string LocalisationKey => PowerupSO.LocalisationKey;
        public string FallbackName => PowerupSO.DisplayName;
    }

    [SerializeField] LevelEditorPowerupType[]   _powerupTypes;
    [SerializeField]    int                     _powerupTypeIndex;

    // private
    private IParameterPowerupTypeResponder[]    _responders;
    /// <summary>
    /// A single list reused on every selection: it is cleared each time, and responders receive
    /// this same list instance.
    /// </summary>
    private List<PowerupSO>                     _powerupPool = new List<PowerupSO>();
    private string[]                            _powerupNames;

    /// <summary>
    /// Built once, on first read. Random entries show a string ID, and recognised powerup keys are
    /// localised when strings are available; anything else uses the display name. Disabled powerups
    /// are skipped, leaving their slot null.
    /// </summary>
    private string[] PowerupTypeNames
    {
        get
        {
            if(_powerupNames == null)
            {
                _powerupNames = new string[_powerupTypes.Length];

                for(int i =0;i < _powerupTypes.Length; i++)
                {
                    if(_powerupTypes[i].IsRandom)
                    {
                        _powerupNames[i] = "wle_param_08";
                    }
                    else
                    {
                        if (_powerupTypes[i].PowerupSO.IsEnabled() == false)
                            continue;

                        var locKey = _powerupTypes[i].LocalisationKey;
                        _powerupNames[i] = (PowerupSO.IsPowerupLocKey(locKey) && _localisedStrings != null)
                            ? _localisedStrings.GetString(locKey)
                            : _powerupTypes[i].FallbackName;
                    }
                }
            }

            return _powerupNames;
        }
    }

    private int PowerupTypeIndex => _powerupTypeIndex;

    private void Awake()
    {
        _responders = GetComponentsInChildren<IParameterPowerupTypeResponder>();
        // Awake resets the index to 0, overriding the serialized value before Start applies it.
        _powerupTypeIndex = 0;
        _editorNameID = "wle_param_135";
    }

    private void Start()
    {
        SetPowerupTypeIndex(_powerupTypeIndex);
    }

    private void SetPowerupTypeIndex(int typeIndex)
    {
        // An index at or past the end of the list is logged and ignored, keeping the current
        // selection.
        if(typeIndex >= _powerupTypes.Length)
        {
            GDbg.DebugLogError("[LevelEditorPowerupTypeParameter] Trying to set an index that is our of bounds.");
            return;
        }

        _powerupTypeIndex = typeIndex;

        // Without responders, the index is stored but no pool is built.
        if(_responders != null)
        {
            _powerupPool.Clear();

            LevelEditorPowerupType type     = _powerupTypes[_powerupTypeIndex];
            bool                   isRandom = type.IsRandom;

            if(isRandom)
            {
                foreach(var powerupType in _powerupTypes)
                {
                    if(powerupType.IsRandom == false)
                    {
                        _powerupPool.Add(powerupType.PowerupSO);
                    }
                }
            }
            else
            {
                _powerupPool.Add(_powerupTypes[_powerupTypeIndex].PowerupSO);
            }

            foreach (var responder in _responders)
            {
                responder.SetPowerupType(_powerupPool, isRandom);
            }
        }
    }

    /// <summary>
    /// The menu is rebuilt after storing the value because the duration entry appears only for some
    /// powerups.
    /// </summary>
    private void SetPowerupTypeIndexAndRebuildParams(int typeIndex)
    {
        SetValue(typeIndex);

        ParameterUtils.RebuildParametersMenu();
    }

    protected override void OnValueChanged(int typeIndex)
    {
        SetPowerupTypeIndex(typeIndex);
    }

    protected override int GetValueFromNode(FG.Common.LevelEditor.Serialization.UGCObjectDataSchema schema)
    {
        // A missing key reads as 0, the first type.
        return schema.GetParameterByKey<int?>(_jsonName) ?? 0;
    }

    protected override void WriteValueToNode(FG.Common.LevelEditor.Serialization.UGCObjectDataSchema schema)
    {
        schema.SetParameterByKey(_jsonName, CurrentVal);
    }

    protected override LevelEditorGenericParameter<int> GetComponent(LevelEditorPlaceableObject placeable)
    {
        return placeable.GetComponent<LevelEditorPowerupTypeParameter>();
    }

    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        var originalPower = originalObject.GetComponent<LevelEditorPowerupTypeParameter>();

        if (Helpers.IsNull(originalPower))
        {
            GDbg.DebugLogError("Failed to copy LevelEditorPowerupTypeParameter, carryType is null");
            return;
        }

        // Only the index is copied, and the pool and responders are refreshed from it.
        SetPowerupTypeIndex(originalPower.PowerupTypeIndex);
    }

    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        ParameterSelected onSelected = null;
        if(_shouldPreview)
        {
            onSelected = PreviewParameters;
        }
        var typeEntry = ParameterUtils.CreateStringEntry(_editorNameID, PowerupTypeIndex, PowerupTypeNames, ParameterWrapMode.Wrap,
                                                         SetPowerupTypeIndexAndRebuildParams,
                                                         onSelected);
        
        // Looks up the powerup at the current index; when it does not allow a duration override,
        // only the type entry is shown.
        if (_powerupTypes[_powerupTypeIndex].PowerupSO.IsDurationOverrideAllowed == false)
        {
            return new[] { typeEntry };
        }
        
        // Only the first entry of the duration parameter is appended.
        var durationParameter = obj.GetComponentInChildren<LevelEditorPowerupDurationParameter>();
        var durationEntries = durationParameter.CreateParameterEntries(obj);
        return new[] { typeEntry, durationEntries[0] };

    }
}
