/*
 * Sets the spin direction of a circular bumper's rotators from four modes and saves the chosen
 * mode as an int. `SetDirection` records the mode and then tells each rotator in
 * `_circularRotators` whether to invert. The alternating modes decide this from each rotator's
 * position in the array. The menu labels are built in `Awake` in enum order, so a menu index can
 * be cast straight to the enum.
 */
using FG.Common;
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

[RequireComponent(typeof(LevelEditorPlaceableObject))]
[DisallowMultipleComponent]
public class LevelEditorCircularBumperRotationParameter : LevelEditorPlaceableParameterHandler
{
    public enum CircularBumperRotationEnum
    {
        Clockwise,
        CounterClockwise,
        Alternating,
        Alternating2,
    };

    /// <summary>
    /// Not serialized, so each instance starts as `Clockwise` until `Read`, a copy or a menu choice
    /// changes it.
    /// </summary>
    private CircularBumperRotationEnum _dirEnum = CircularBumperRotationEnum.Clockwise;

    private const string DIRECTION_PARAM_NAME = "RotationDirection";

    public string ParameterEditorNameID { get => "wle_param_28"; }
    public string NormalDirectionEditorNameID { get => "wle_param_20"; }
    public string ReverseDirectionEditorNameID { get => "wle_param_21"; }
    public string AlternatingEditorNameID { get => "wle_param_58 1"; }

    public string Alternating2EditorNameID { get => "wle_param_58 2"; }


    private string[] _paramOptions;
    public string[] ParamOptions { get => _paramOptions; }

    [SerializeField]
    private LevelEditorCommonRotator[] _circularRotators;

    private void Awake()
    {
        // This order must match the enum's declaration order, because `CreateParameterEntries`
        // casts the menu index straight to the enum.
        _paramOptions = new[] { NormalDirectionEditorNameID , ReverseDirectionEditorNameID, AlternatingEditorNameID, Alternating2EditorNameID };
    }

    public void SetDirection(CircularBumperRotationEnum enumVal)
    {
        // The mode is stored before the rotator check, so `Write` still saves the choice even when
        // there are no rotators to update.
        _dirEnum = enumVal;
        if (this._circularRotators == null || this._circularRotators.Length == 0)
        {
            GDbg.DebugLogError($"Cannot set Direction without Rotators in {this}");
            return;
        }

        for (int i = 0; i < this._circularRotators.Length; i++)
        {
            // `Alternating` inverts the odd indexes (0 normal, 1 inverted, 2 normal), while
            // `Alternating2` inverts the even ones.
            bool shouldInvert = false;
            switch (enumVal)
            {
                case CircularBumperRotationEnum.Clockwise:
                    break;
                case CircularBumperRotationEnum.CounterClockwise:
                    shouldInvert = true;
                    break;
                case CircularBumperRotationEnum.Alternating:
                    shouldInvert = (i % 2 != 0);
                    break;
                case CircularBumperRotationEnum.Alternating2:
                    shouldInvert = (i % 2 == 0);
                    break;
            }
            _circularRotators[i].SetInvertedRotation(shouldInvert);
        }
    }

    public override void Read(UGCObjectDataSchema schema)
    {
        int? paramVal = schema.BumperRotationDirection;
        if (!paramVal.HasValue)
        {
            return;
        }
        // The saved int is cast back to the enum, mirroring the `(int)` cast in `Write`.
        SetDirection((CircularBumperRotationEnum)paramVal.Value);
    }

    public override void Write(UGCObjectDataSchema schema)
    {
        schema.BumperRotationDirection = (int)_dirEnum;
    }
    
    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        LevelEditorCircularBumperRotationParameter moveParam = originalObject.GetComponent<LevelEditorCircularBumperRotationParameter>();
        if (Helpers.IsNull(moveParam))
        {
            // When the source has no such component, this logs an error and keeps the current
            // mode.
            GDbg.DebugLogError($"Failed to copy LevelEditorRotationDirectionParameter {this}");
        }
        else
        {
            CopyActiveDirection(moveParam);
        }
    }

    private void CopyActiveDirection(LevelEditorCircularBumperRotationParameter originalParam)
    {
        SetDirection(originalParam._dirEnum);
    }

    /// <summary>
    /// Create the parameter ui for the level editor for this object. 
    /// </summary>
    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        ParameterSelected previewFunc = null;
        if (_shouldPreview)
        {
            previewFunc = new ParameterSelected(PreviewParameters);
        }

        // The current mode's int value serves as the selected index; `ParamOptions` stays null
        // until `Awake` has run.
        return ParameterUtils.CreateSingleStringEntryArray(ParameterEditorNameID, (int)_dirEnum,
            ParamOptions, ParameterWrapMode.Wrap, (int index) => { SetDirection((CircularBumperRotationEnum)index); }, previewFunc);
    }
}
