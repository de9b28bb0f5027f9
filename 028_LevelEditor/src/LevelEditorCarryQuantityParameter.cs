/*
 * Keeps how many carry objects an object should spawn, limited to a designer-set range, and passes
 * that number to each `IParameterCarryQuantityResponder` cached in `Awake`. Loading, copying and
 * the menu all go through `SetCurrentCarryQuantity`, which clamps the number before sending it.
 * `Start` pushes the serialized quantity only while the level editor is active.
 */
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using UnityEngine.Serialization;
using UnityEngine;
using Albenia.Framework;

public class LevelEditorCarryQuantityParameter : LevelEditorPlaceableParameterHandler, ILevelEditorOnlyComponent
{
    [SerializeField]
    private string _carryQuantityEditorNameLocKey = "wle_param_121";

    [SerializeField]
    private int _minNumberOfCarryObjects = 0;

    [SerializeField]
    private int _maxNumberOfCarryObjects = 3;

    /// <summary>
    /// `FormerlySerializedAs` lets existing serialized data saved under `_currentNumber` load into
    /// this field.
    /// </summary>
    [FormerlySerializedAs("_currentNumber")]
    [SerializeField]
    private int _currentQuantity = 0;

    /// <summary>
    /// Cached once in `Awake`; if it is still null, the setter updates the value without notifying
    /// any responders.
    /// </summary>
    private IParameterCarryQuantityResponder[] _responders;

    public string CarryQuantityEditorName => _carryQuantityEditorNameLocKey;

    public int CurrentCarryQuantity
    {
        get
        {
            return _currentQuantity;
        }
        set
        {
            SetCurrentCarryQuantity(value);
        }
    }

    private void Awake()
    {
        _responders = GetComponentsInChildren<IParameterCarryQuantityResponder>();
    }

    private void Start()
    {
        // Outside the level editor, `Start` sends nothing to the responders.
        if (!Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
        {
            return;
        }
        SetCurrentCarryQuantity(_currentQuantity);
    }

    private void SetCurrentCarryQuantity(int num)
    {
        // With the default range 0..3, 5 becomes 3 and -1 becomes 0.
        _currentQuantity = Mathf.Clamp(num, _minNumberOfCarryObjects, _maxNumberOfCarryObjects);

        if (_responders != null)
        {
            for (int i = 0; i < _responders.Length; i++)
            {
                _responders[i].SetCarrySpawnQuantity(_currentQuantity);
            }
        }
    }

    public override void Read(UGCObjectDataSchema schema)
    {
        if (!schema.CarryQuantity.HasValue)
        {
            return;
        }

        SetCurrentCarryQuantity(schema.CarryQuantity.Value);
    }

    public override void Write(UGCObjectDataSchema schema)
    {
        schema.CarryQuantity = CurrentCarryQuantity;
    }

    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        var quantityParameter = originalObject.GetComponent<LevelEditorCarryQuantityParameter>();
        if (Helpers.IsNull(quantityParameter))
        {
            GDbg.DebugLogError("Failed to copy LevelEditorCarryQuantityParameter, carryQuantity is null");
            // Returns early, so a failed copy leaves this object's quantity unchanged.
            return;
        }
        SetCurrentCarryQuantity(quantityParameter.CurrentCarryQuantity);
    }

    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        ParameterSelected previewFunc = null;
        // A preview callback is passed only when `_shouldPreview` is set; otherwise the entry gets
        // null.
        if (_shouldPreview)
        {
            previewFunc = new ParameterSelected(PreviewParameters);
        }

        // The integer entry runs from min to max in steps of 1 and wraps at either end; `"{0}"`
        // shows the bare number.
        return ParameterUtils.CreateSingleIntEntryArray(CarryQuantityEditorName, CurrentCarryQuantity,
                                                        _minNumberOfCarryObjects, _maxNumberOfCarryObjects, 1, ParameterWrapMode.Wrap, 
                                                        ChangeQuantity, "{0}", previewFunc);
    }

    private void ChangeQuantity(int value)
    {
        CurrentCarryQuantity = value;
    }

}
