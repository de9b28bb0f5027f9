/*
 * Lets the editor resize a drawable floor in whole-number width (x) and depth (z), holding
 * checkpoint floors within their checkpoint zone's size limits. Awake applies the serialized start
 * width and then the start depth through SetScale. SetScale records the adjusted scale for saving.
 * Outside level loading it also applies the scale through the reticle when this floor is selected,
 * regenerates snappables, re-snaps and rebuilds an open parameters menu if a limit was hit. Menu
 * values come from the floor's shader scale, while Write saves _currentFloorScale.
 */
using FG.Common.LevelEditor.Serialization;
using BrisaRa;
using MIVAREX.Utility;
using UnityEngine;

[RequireComponent(typeof(LevelEditorPlaceableObject))]
[DisallowMultipleComponent]
public class LevelEditorFloorScaleParameter : LevelEditorPlaceableParameterHandler, ILevelEditorOnlyComponent
{

    [SerializeField]
    private int _widthMin = 1;
    [SerializeField]
    private int _widthMax = 20;
    [SerializeField]
    private int _widthIncrement = 1;

    [SerializeField]
    private int _depthMin = 1;
    [SerializeField]
    private int _depthMax = 20;
    [SerializeField]
    private int _depthIncrement = 1;

    public int GetWidthMin => _widthMin;
    public int GetWidthMax => _widthMax;
    public int GetWidthIncrement => _widthIncrement;

    public int GetDepthMin => _depthMin;
    public int GeDepthMax => _depthMax;
    public int GeDepthIncrement => _depthIncrement;

    private Vector3 _startFloorScale;
    /// <summary>
    /// The scale SetScale records and Write saves; menu values are read from the floor data's
    /// shader scale rather than from this field.
    /// </summary>
    private Vector3 _currentFloorScale;
    [Space]
    [SerializeField]
    private float _startWidth;
    [Space]
    [SerializeField]
    private float _startDepth;

    private LevelEditorPlaceableObject _placeableObject;
    private LevelEditorDrawableData _floorData;

    private const string PARAM_NAME = "CurrentFloorScaleParam";

    private void Awake()
    {
        _placeableObject = GetComponent<LevelEditorPlaceableObject>();
        _floorData = GetComponent<LevelEditorDrawableData>();
        _startFloorScale = _floorData.GetShaderScale();
        _currentFloorScale = _startFloorScale;
        // Each call reads the other axes from the current shader scale, so the depth call sees
        // whatever the width call applied; width is passed as true first and false second.
        SetScale(new Vector3(_startWidth, GetScaleForDisplay().y, GetScaleForDisplay().z), true, false);
        SetScale(new Vector3(GetScaleForDisplay().x, GetScaleForDisplay().y, _startDepth), false, false);
    }

    /// <summary>
    /// The width flag tells which axis the user changed; on checkpoint floors the other axis is
    /// adjusted. Only checkpoint floors outside level loading have the other axis adjusted.
    /// </summary>
    public void SetScale(Vector3 scale, bool width, bool loadLevel)
    {
        Vector3 adjustedVector = scale;

        bool tooLarger = false;
        bool tooSmaller = false;
        if (_floorData.FloorType == LevelEditorDrawableData.DrawableSemantic.CheckpointFloor && !loadLevel)
        {
            LevelEditorCheckpointZone checkpoint = _placeableObject.Objects[0].GetComponentInChildren<LevelEditorCheckpointZone>();
            // Whether to shrink or grow is fixed from this first check; the loop then moves the
            // other axis by 1 per pass until neither limit fails. E.g. a width change with
            // tooLarger true and z at 8 tries z = 7, 6 and so on until the zone accepts it.
            tooLarger = checkpoint.IsScaleTooLarge(adjustedVector);
            tooSmaller = checkpoint.IsScaleTooSmall(adjustedVector);
            while (checkpoint.IsScaleTooLarge(adjustedVector) || checkpoint.IsScaleTooSmall(adjustedVector))
            {
                if (width)
                {
                    adjustedVector.z +=  tooLarger ? -1 : 1;       
                }
                else
                {
                    adjustedVector.x +=  tooLarger ? -1 : 1;       
                }
            }
        }

        // Recorded even while loading, which is how Read's saved scale reaches Write.
        _currentFloorScale = adjustedVector;
        // A loaded floor keeps the size its own saved shader scale gives it.
        if (loadLevel)
        {
            return;
        }

        // The reticle resizes its selected object, so only the floor being edited is resized through it.
        FG.Common.LevelEditorManager manager = FG.Common.LevelEditorManager.Instance;
        if (Albenia.Framework.Helpers.IsNotNull(manager) && manager.IsInLevelEditorState<LevelEditorStateReticle>()
            && manager.GetCurrentState<LevelEditorStateReticle>().SelectedObject == _placeableObject)
        {
            manager.GetCurrentState<LevelEditorStateReticle>().ApplyScaleToFloorObject(adjustedVector);
        }

        _floorData.GenerateSnappables(false);

        if (Albenia.Framework.Helpers.IsNotNull(FG.Common.LevelEditorManager.Instance))
        {
            var levelEditorStateReticle = FG.Common.LevelEditorManager.Instance.CurrentState as LevelEditorStateReticle;
            if (Albenia.Framework.Helpers.IsNotNull(levelEditorStateReticle))
            {
                levelEditorStateReticle.SnapAfterParameterResize();
            }
        }

        // The | binds tighter than &&, so the menu is rebuilt when either limit was hit and the
        // parameters menu is open, letting it show the adjusted other axis.
        if(tooLarger | tooSmaller && ParameterUtils.IsInParametersMenu())
        {
            ParameterUtils.RebuildParametersMenu();
        }
    }

    public Vector3 GetScaleForDisplay()
    {
        return _floorData.GetShaderScale();
    }

    public Vector3 GetCurrentScale()
    {
        return _currentFloorScale;
    }

    public override void Read(UGCObjectDataSchema schema)
    {
        // A null or empty saved scale keeps the current one.
        if(IsNullOrEmptyExtensions.IsNullOrEmpty(schema.CurrentFloorScale))
        {
            return;
        }

        float[] floorScale = schema.CurrentFloorScale;
        // The saved array holds x, y and z in that order, matching Write.
        _currentFloorScale = new Vector3(floorScale[0], floorScale[1], floorScale[2]);
        // loadLevel true skips both the checkpoint limits and applying the scale.
        SetScale(_currentFloorScale, false, true);
    }

    public override void Write(UGCObjectDataSchema schema)
    {
        schema.CurrentFloorScale = new float[]{_currentFloorScale.x, _currentFloorScale.y, _currentFloorScale.z};
    }

    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        LevelEditorFloorScaleParameter originalParam = originalObject.GetComponent<LevelEditorFloorScaleParameter>();

        GDbg.DebugLog("CLONE SCALE: " + originalParam.GetScaleForDisplay().ToString());
        if (Albenia.Framework.Helpers.IsNull(originalParam))
        {
            GDbg.DebugLogError("Failed to copy LevelEditorTiltParameter");
        }
        // The original's shader scale is copied, not its _currentFloorScale, and applied with
        // width false so a checkpoint limit adjusts x.
        _currentFloorScale = originalParam.GetScaleForDisplay();
        SetScale(_currentFloorScale, false, false);
    }

    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] nodeEntries = new LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[2];
        
        // Menu values are rounded from the shader scale and do not wrap; each callback rebuilds
        // the vector from the current shader scale and changes only its own axis, with width true
        // for the width entry so checkpoint limits adjust depth.
        nodeEntries[0] = ParameterUtils.CreateIntEntry("wle_width", Mathf.RoundToInt(GetScaleForDisplay().x), _widthMin, _widthMax, _widthIncrement, ParameterWrapMode.NoWrap, value => {
            SetScale(new Vector3(value, GetScaleForDisplay().y, GetScaleForDisplay().z), true, false);
        }, "{0}");

        nodeEntries[1] = ParameterUtils.CreateIntEntry("wle_depth", Mathf.RoundToInt(GetScaleForDisplay().z), _depthMin, _depthMax, _depthIncrement, ParameterWrapMode.NoWrap, value => {
            SetScale(new Vector3(GetScaleForDisplay().x, GetScaleForDisplay().y, value), false, false);
        }, "{0}");

        return nodeEntries;
    }
}
