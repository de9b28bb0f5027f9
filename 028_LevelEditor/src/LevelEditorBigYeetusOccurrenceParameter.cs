/*
 * Lets a level-editor object pick one of several designer-defined occurrence chances and passes
 * that chance to the object's children. Only the index into `_occurrenceChanceSettings` is saved
 * and copied, and every path that changes it goes through `SetOccurenceIndex`. `SetOccurenceIndex`
 * clamps the index, looks up the chance limited to 0..1, and sends it to each
 * `IParameterBigYeetusOccurrenceResponder` below this object, inactive ones included. `Start`
 * re-applies the serialized index so the responders get a value before any load or edit happens.
 * The menu entry lists each setting's editor name, and a choice made there goes back through the
 * same setter.
 */
using FG.Common;
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

[RequireComponent(typeof(LevelEditorPlaceableObject))]
[DisallowMultipleComponent]
public class LevelEditorBigYeetusOccurrenceParameter : LevelEditorPlaceableParameterHandler
{
    private const string _OccurrenceChanceParameterName = "OccurrenceChanceParam";
    [SerializeField]
    private string _occurrenceEditorName = "Occurance";

    [SerializeField]
    public OccurrenceChanceSetting[] _occurrenceChanceSettings;

    /// <summary>
    /// Filled on the first read of `OccurrenceChanceSettingNames` from the `EditorName` of each
    /// setting, then reused; no code here clears it.
    /// </summary>
    private string[] _occurrenceChanceSettingNames = null;


    [System.Serializable]
    public struct OccurrenceChanceSetting
    {
        public string EditorName;
        /// <summary>
        /// Read through `GetOccurrenceChance`, which limits it to 0..1: 0.5 stays 0.5, while 50
        /// becomes 1.
        /// </summary>
        public float ChancePercentage;
    }


    /// <summary>
    /// Stored as an index into `_occurrenceChanceSettings`; `Write` and `Read` save and load this
    /// index, not the chance value.
    /// </summary>
    private int _occurrenceSettingIndex = 0;


    [SerializeField]
    public string OccurrenceEditorName { get => _occurrenceEditorName;}

    
    public string[] OccurrenceChanceSettingNames
    {
        get
        {
            if (Helpers.IsNull(_occurrenceChanceSettingNames))
            {
                _occurrenceChanceSettingNames = new string[_occurrenceChanceSettings.Length];
                for (int i = 0; i < _occurrenceChanceSettings.Length; i++)
                {
                    _occurrenceChanceSettingNames[i] = _occurrenceChanceSettings[i].EditorName;
                }
            }
            return _occurrenceChanceSettingNames;
        }
    }

    public int OccuranceChanceSettingIndex
    {
        get
        {
            return _occurrenceSettingIndex;
        }
        set
        {
            SetOccurenceIndex(value);
        }
    }

    private void Start()
    {
        SetOccurenceIndex(_occurrenceSettingIndex);
    }


    private void SetOccurenceIndex(int index)
    {
        GDbg.assert(_occurrenceSettingIndex < _occurrenceChanceSettings.Length, $"LevelEditorBigYeetusChanceParameter has invalid index ", this);
        // Clamping keeps later array reads in bounds: with 3 settings, 5 becomes 2 and -1 becomes
        // 0.
        _occurrenceSettingIndex = Mathf.Clamp(index, 0, _occurrenceChanceSettings.Length-1);
        float occuranceValue = GetOccurrenceChance(_occurrenceSettingIndex);

        // `includeInactive` lets children that are currently disabled still receive the chance.
        var occuranceResponders = GetComponentsInChildren<IParameterBigYeetusOccurrenceResponder>
            (includeInactive: true);
        foreach (var responder in occuranceResponders)
        {
            responder.SetOccuranceValue(occuranceValue);
        }
    }

    public float GetOccurrenceChance(int index)
    {
        int validIndex = Mathf.Clamp(index, 0, _occurrenceChanceSettings.Length-1);
        // The index is clamped a second time so callers can pass any int; the result always falls
        // between 0 and 1.
        return Mathf.Clamp(_occurrenceChanceSettings[validIndex].ChancePercentage,0f,1f);
    }


    public bool ShouldAppear()
    {
        // True only for a chance of exactly 1 after clamping, so 0.99 gives false and 1.5 (clamped
        // to 1) gives true.
        if (GetOccurrenceChance(OccuranceChanceSettingIndex) == 1)
        {
            return true;
        }
        return false;
    }



    public override void Read(UGCObjectDataSchema schema)
    {
        if (!schema.OccurrenceChance.HasValue)
        {
            return;
        }

        _occurrenceSettingIndex = schema.OccurrenceChance.Value;

        // The raw loaded index is clamped here and broadcast, so a saved index larger than the
        // current settings array falls back to the last setting.
        SetOccurenceIndex(_occurrenceSettingIndex);
    }

    public override void Write(UGCObjectDataSchema schema)
    {
        schema.OccurrenceChance = _occurrenceSettingIndex;
    }

    public void CopyFromComponent(LevelEditorPlaceableObject originalObject)
    {
        var bigYeetusParam = originalObject.GetComponent<LevelEditorBigYeetusOccurrenceParameter>();
        GDbg.assert(Helpers.IsNotNull(bigYeetusParam), "Failed to copy LevelEditorBigYeetusOccurrenceParameter");
        // Reads the other instance's private index directly; it is then clamped against this
        // object's own settings.
        SetOccurenceIndex(bigYeetusParam._occurrenceSettingIndex);
    }

    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        CopyFromComponent(originalObject);
    }

    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        // The callback goes through the property setter, so each menu choice is clamped and sent
        // to the responders.
        return ParameterUtils.CreateSingleStringEntryArray(OccurrenceEditorName, this.OccuranceChanceSettingIndex,
            this.OccurrenceChanceSettingNames, ParameterWrapMode.Wrap, (index) =>
                {
                    this.OccuranceChanceSettingIndex = index;
                });
    }
}
