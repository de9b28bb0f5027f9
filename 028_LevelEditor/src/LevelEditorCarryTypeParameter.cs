/*
 * Lets a placed object choose which carry item it spawns from the designer-set `_carryTypes` list,
 * and sends that entry's prefab and `CarryType` to each responder cached in `Awake`. Only the
 * index into the list is saved, copied and shown in the menu. Every change passes through
 * `SetCarryTypeIndex`, which clamps the index before reading the list. `Start` re-applies the
 * serialized index only inside the level editor.
 */
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.LevelEditor.Serialization;
using LiveOps.Challenges;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

public class LevelEditorCarryTypeParameter : LevelEditorPlaceableParameterHandler, ILevelEditorOnlyComponent
{
    [SerializeField]
    private string _carryTypeEditorNameLocKey = "wle_param_120";

    [SerializeField]
    private LevelEditorCarryType[] _carryTypes;
    /// <summary>
    /// Built on the first read of `CarryTypeNames` from each entry's localised name and reused
    /// after that.
    /// </summary>
    private string[] _carryTypeNames;

    /// <summary>
    /// Saved in the schema as a position in `_carryTypes`, so reordering that array changes which
    /// type a saved level gets.
    /// </summary>
    [SerializeField]
    private int _carryTypeIndex = 0;

    private IParameterCarryTypeResponder[] _responders;
    
    [System.Serializable]
    public struct LevelEditorCarryType
    {
        public CarryType CarryType;
        public GameObject CarryPrefab;

        /// <summary>
        /// The display name is derived from `CarryType` on each read; nothing is stored for it.
        /// </summary>
        public string LocalisedEditorName => LevelEditorStringIDUtils.GetCarryTypeName(CarryType);
    }

    public string CarryTypeEditorName => _carryTypeEditorNameLocKey;

    public string[] CarryTypeNames
    {
        get
        {
            if (_carryTypeNames == null)
            {
                _carryTypeNames = new string[_carryTypes.Length];
                for (int i = 0; i < _carryTypes.Length; i++)
                {
                    _carryTypeNames[i] = _carryTypes[i].LocalisedEditorName;
                }
            }
            return _carryTypeNames;
        }
    }

    public int CarryTypeIndex
    {
        get
        {
            return _carryTypeIndex;
        }
        set
        {
            SetCarryTypeIndex(value);
        }
    }

    private void Awake()
    {
        _responders = GetComponentsInChildren<IParameterCarryTypeResponder>();
    }

    private void Start()
    {
        if (!Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
        {
            return;
        }
        SetCarryTypeIndex(CarryTypeIndex);
    }

    private void SetCarryTypeIndex(int typeIndex)
    {
        // Only indexes that are too large are logged; they are still clamped, so with 3 types, 4
        // becomes 2. A negative index is clamped to 0 without a log.
        if (typeIndex >= _carryTypes.Length)
        {
            GDbg.DebugLogError("[LevelEditorCarryTypeParameter] Trying to set an index that is our of bounds.");
        }
        _carryTypeIndex = Mathf.Clamp(typeIndex, 0, _carryTypes.Length - 1);

        // If `Awake` has not cached the responders yet, only the index is updated.
        if (_responders != null)
        {
            // The prefab and the type both come from the same clamped entry, so responders always
            // get a matching pair.
            var carryTypePrefab = _carryTypes[CarryTypeIndex].CarryPrefab;
            var carryType = _carryTypes[CarryTypeIndex].CarryType;

            for (int i = 0; i < _responders.Length; i++)
            {
                _responders[i].SetCarryType(carryTypePrefab, carryType);
            }
        }
    }

    public override void Read(UGCObjectDataSchema schema)
    {
        if (!schema.CarryType.HasValue)
        {
            return;
        }

        SetCarryTypeIndex(schema.CarryType.Value);
    }

    public override void Write(UGCObjectDataSchema schema)
    {
        schema.CarryType = CarryTypeIndex;
    }

    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        var carryTypeParam = originalObject.GetComponent<LevelEditorCarryTypeParameter>();
        if (Helpers.IsNull(carryTypeParam))
        {
            GDbg.DebugLogError("Failed to copy LevelEditorCarryTypeParameter, carryType is null");
            // Returns early, so a failed copy keeps this object's current type.
            return;
        }
        SetCarryTypeIndex(carryTypeParam.CarryTypeIndex);
    }

    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        ParameterSelected previewFunc = null;
        if (_shouldPreview)
        {
            previewFunc = new ParameterSelected(PreviewParameters);
        }

        // `SetCarryTypeIndex` is given directly as the change callback, so menu choices are
        // clamped and broadcast in the same way.
        return ParameterUtils.CreateSingleStringEntryArray(CarryTypeEditorName, CarryTypeIndex, CarryTypeNames, 
            ParameterWrapMode.Wrap, SetCarryTypeIndex, previewFunc);
    }
}
