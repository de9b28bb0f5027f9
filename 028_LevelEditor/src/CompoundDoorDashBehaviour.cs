/*
 * Drives a door-dash compound in the level editor. It keeps the door count and the open-door
 * count, mirrors them into the compound's AggregateSettings as "numDoors" and "openDoors", and
 * offers both as integer menu entries. Changing the door count reloads the compound and reparents
 * the active doors and the leftmost pillar under the even or odd anchor. On activation it clones
 * each active door, randomly picks which clones stay closed and breaks the rest, then hides the
 * originals behind the clones; ClearCopies destroys the clones and shows the originals again.
 * GenerateNewDoors needs a random generator, from Start in the editor or from SetRandomValue.
 */
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.LevelEditor;
using FG.Common.LevelEditor.Serialization;
using BrisaRa;
using Levels.DoorDash;
using MIVAREX.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;
using Albenia.Framework;

[RequireComponent(typeof(CompoundSimpleGroup))]
public class CompoundDoorDashBehaviour : CompoundAggregateBehaviour
{
    private const int DOOR_RANGE_INDEX = 0;
    private const int DOOR_GROUP_INDEX = 0;

    // Start with a number of doors as default
    [SerializeField]
    private int _numberOfDoors = 3;
    // How many doors need to stay open
    [SerializeField]
    private int _openDoors = 1;

    [SerializeField]
    private GameObject _evenAnchorPoint = null;
    [SerializeField]
    private GameObject _oddAnchorPoint = null;
    [SerializeField]
    private GameObject _leftmostPillar = null;
    [SerializeField]
    private float _leftmostPillarXOffset = -3.95f;

    private FakeDoorController[] _originalControllers = null;

    private List<FakeDoorController> _originalDoors = new List<FakeDoorController>();
    private List<FakeDoorController> _copyDoors = new List<FakeDoorController>();

    /// <summary>
    /// Change the number of doors
    /// </summary>
    public int NumberOfDoors
    {
        get { return _numberOfDoors; }
        set
        {
            _numberOfDoors = value;
            RefreshSettings();

            UpdateAnchorPoint();
        }
    }

    /// <summary>
    /// Set the number of doors that need to stay open
    /// </summary>
    public int OpenDoors
    {
        get { return Mathf.Clamp(_openDoors, 0, _numberOfDoors); }
        set
        {
            _openDoors = value;
            RefreshSettings();
        }
    }

    private FGRandom _fgRandom;

    public string LocalisedNumberDoorsEditorNameID => "wle_param_62";
    public string LocalisedNumberOpenDoorsEditorNameID => "wle_param_63";

    protected override void Awake()
    {
        // This is read before base.Awake assigns _compound. If an earlier EnsureInit call (from
        // RefreshSettings or RestoreFromParameters) already set the compound, the door count is
        // not overwritten from StartNumbers.
        bool initNumberOfDoors = _compound.IsNull();

        base.Awake();       
        EnsureInit(initNumberOfDoors);
    }

    private void EnsureInit(bool initNumberOfDoors = false)
    {
        if (_originalControllers.IsNull())
        {
            // Inactive children are included, and the array is filled only once. Anchor updates
            // and door generation both reuse it.
            _originalControllers = GetComponentsInChildren<FakeDoorController>(true);
        }

        if (_compound.IsNull())
        {
            _compound = GetComponent<CompoundSimpleGroup>();
            GDbg.assert(_compound.IsNotNull(), $"A valid compound is required for [{this}]");
        }

        if (initNumberOfDoors)
        {
            // Seeds the door count from the start number of the first range.
            _numberOfDoors = _compound.StartNumbers[DOOR_RANGE_INDEX];
        }
    }

    private void Start()
    {
        if (Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
        {
            // The generator is seeded from this instance's hash code.
            _fgRandom = LevelEditorRandomManager.Instance.CreateNewFGRandom((uint)GetHashCode());
        }
    }

    /// <summary>
    /// Using how many doors we have specified in the compound settings, get the max number of doors to place in a level
    /// </summary>
    /// <returns></returns>
    public int GetMaxNumberOfDoors()
    {
        // Precondition: the returned array must be non-empty, or indexing its last element throws.
        int[] groupNumbers = _compound.GetGroupNumbers(DOOR_RANGE_INDEX, DOOR_GROUP_INDEX);

        // The last number in the array is our maximum
        return groupNumbers[groupNumbers.Length - 1];
    }

    public override void RefreshSettings()
    {
        EnsureInit();

        if (_compound.IsNotNull())
        {
            // The raw _openDoors is stored, not the clamped OpenDoors value.
            _compound.AggregateSettings["numDoors"] = _numberOfDoors;
            _compound.AggregateSettings["openDoors"] = _openDoors;
        }
    }

    public override void RestoreFromParameters()
    {
        EnsureInit();

        // Both keys must be present. If either is missing, an error is logged and nothing changes.
        if (!_compound.AggregateSettings.ContainsKey("numDoors") || !_compound.AggregateSettings.ContainsKey("openDoors"))
        {
            GDbg.DebugLogError($"Unable to restore AggregateBehaviour on [{this}]");
            return;
        }

        // Assigning through the properties re-runs RefreshSettings, and for the door count also
        // UpdateAnchorPoint. The door count is set first, so the OpenDoors clamp sees the new
        // count.
        NumberOfDoors = (int)_compound.AggregateSettings["numDoors"];
        OpenDoors = (int)_compound.AggregateSettings["openDoors"];
    }

    public override void Read(UGCObjectDataSchema schema)
    {
        // If either value is missing from the schema, neither is applied.
        if (!schema.NumDoors.HasValue || !schema.OpenDoors.HasValue)
        {
            return;
        }

        NumberOfDoors = schema.NumDoors.Value;
        OpenDoors = schema.OpenDoors.Value;
    }

    protected override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] GetSpecializedParameterEntries()
    {

        // No entries are offered while the first range's obstacle index is zero.
        if (_compound.RangeParams[DOOR_RANGE_INDEX].ObstacleIndex == 0)
        {
            return null;
        }

        var parameters = new LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[2];

        // The door count runs from 1 to the compound's maximum. The open-door entry below runs
        // from 0 to the current count. Both step by 1 and wrap.
        parameters[0] =
            ParameterUtils.CreateIntEntry(
                LocalisedNumberDoorsEditorNameID,
                _numberOfDoors,
                1,
                GetMaxNumberOfDoors(),
                1,
                ParameterWrapMode.Wrap,
                ChangeNumDoors);

        parameters[1] =
            ParameterUtils.CreateIntEntry(
                LocalisedNumberOpenDoorsEditorNameID,
                _openDoors,
                0,
                _numberOfDoors,
                1,
                ParameterWrapMode.Wrap,
                ChangeDoorsOpen);

        return parameters;
    }

    public void ChangeDoorsOpen(int value)
    {
        OpenDoors = value;
    }

    public void ChangeNumDoors(int value)
    {
        // Clones are destroyed and the originals shown before the compound reloads, so no clones
        // from the old layout are left behind.
        ClearCopies();

        // Menu values are 1-based and NumberOfObstaclesIndex is 0-based: choosing 3 doors sets
        // index 2.
        _compound.RangeParams[DOOR_RANGE_INDEX].NumberOfObstaclesIndex = value - 1;
        _compound.ReloadFromParams(true);

        NumberOfDoors = value;
        // Keeps the open count within the new total. For example, 3 open doors become 2 when the
        // count drops to 2.
        OpenDoors = Mathf.Clamp(_openDoors, 0, _numberOfDoors);

        var reticleBase = LevelEditorManager.Instance.GetReticleBase();
        if (reticleBase.IsNotNull())
        {
            if (_compound._placeableObject == reticleBase.SelectedObject)
            {
                reticleBase.SelectedObjectSetUnsnapped();
            }
        }

        // The menu is rebuilt so the open-door entry's maximum follows the new count.
        LevelEditorManager.Instance.OnSelectedObjectUpdated();
        ParameterUtils.RebuildParametersMenu();
    }

    private void UpdateAnchorPoint()
    {
        // Even number of doors - Use even unit
        // Odd number of doors - Use odd unit
        GameObject anchorObj = (NumberOfDoors % 2) == 0 ? _evenAnchorPoint : _oddAnchorPoint;

        if (anchorObj.IsNull())
        {
            GDbg.DebugLogWarning("UpdateAnchorPoint did not find a valid anchor point");
            return;
        }

        if ((_originalControllers == null) || (_originalControllers.Length < 1))
        {
            GDbg.DebugLogError("Cannot update the anchor point without any door");
            return;
        }

        // Only active doors are moved and counted toward the leftmost local x.
        float leftMostX = float.MaxValue;

        // Reset our original doors to belong to the currently selected anchor point
        for (int i = 0; i < _originalControllers.Length; ++i)
        {
            var door = _originalControllers[i];

            // If door is valid and active, set it to the active parent
            if (door.IsNotNull() && door.gameObject.activeInHierarchy)
            {
                // With worldPositionStays false, each door keeps its local offsets, so leftMostX
                // is measured in the anchor's space.
                door.transform.SetParent(anchorObj.transform, false);
                leftMostX = Mathf.Min(door.transform.localPosition.x, leftMostX);
            }
        }

        if (_leftmostPillar.IsNotNull())
        {
            // The pillar sits _leftmostPillarXOffset from the leftmost door. A door at x -6 with
            // the default offset gives -9.95. Because it is reparented with worldPositionStays
            // false, this value stays as its local position under the anchor.
            _leftmostPillar.transform.localPosition = new Vector3(leftMostX + _leftmostPillarXOffset, _leftmostPillar.transform.localPosition.y, _leftmostPillar.transform.localPosition.z);
            _leftmostPillar.transform.SetParent(anchorObj.transform, false);
        }
    }

    public override void StartActiveObject(bool newState)
    {
        // true regenerates the clones. false hides the originals and shows whatever clones already
        // exist, without regenerating.
        if (newState)
        {
            GenerateNewDoors();
        }
        else
        {
            SwapDoors(false);
        }
    }

    private void GenerateNewDoors()
    {
        // The list of originals is rebuilt each time from the controllers active right now.
        _originalDoors.Clear();
        ClearCopies();

        // Make a list of our original doors
        for (int i = 0; i < _originalControllers.Length; ++i)
        {
            var controller = _originalControllers[i];
            if (controller.IsNotNull() && controller.gameObject.activeInHierarchy)
            {
                _originalDoors.Add(controller);

                // Make a copy
                FakeDoorController clone = Instantiate(controller, controller.transform.position, controller.transform.rotation);
                _copyDoors.Add(clone);
            }
        }

        // A working copy, so _copyDoors keeps every clone for later swapping and destruction.
        var tempCopies = new List<FakeDoorController>(_copyDoors);

        // Remove the number of random doors we want to keep closed
        for (int i = 0; i < _numberOfDoors - OpenDoors; ++i)
        {
            // Each pass removes one random clone from the list to break. With five active doors
            // and 2 open, 3 are removed and the remaining 2 become breakable.
            int randomRemove = _fgRandom.Range(0, tempCopies.Count);
            tempCopies.RemoveAt(randomRemove);
        }

        // The remaining doors should be shattered
        for (int i = 0, sizei = tempCopies.Count; i < sizei; ++i)
        {
            FakeDoorController controller = tempCopies[i];
            controller.CreateBreakableDoor();
            controller.DestroyFakeDoor();
        }

        // Hides the originals and shows the prepared clones.
        SwapDoors(false);
    }

    private void SetDoorListState(ref List<FakeDoorController> controllerList, bool state)
    {
        // Null entries are skipped.
        for (int i = 0, sizei = controllerList.Count; i < sizei; ++i)
        {
            FakeDoorController controller = controllerList[i];
            if (controller.IsNotNull())
            {
                controller.gameObject.SetActive(state);
            }
        }
    }

    private void ClearCopies()
    {
        // With no clones, the originals are left in their current active state.
        if (_copyDoors.IsNullOrEmpty())
        {
            return;
        }

        // The originals are reactivated before their clones are destroyed.
        SwapDoors(true);

        for (int i = 0, sizei = _copyDoors.Count; i < sizei; ++i)
        {
            FakeDoorController controller = _copyDoors[i];
            if (controller.IsNotNull())
            {
                Destroy(controller.gameObject);
            }
        }

        _copyDoors.Clear();
    }

    private void SwapDoors(bool useOriginal)
    {
        // true shows the originals and hides the copies; false does the reverse.
        SetDoorListState(ref _originalDoors, useOriginal);
        SetDoorListState(ref _copyDoors, !useOriginal);
    }

    public override void ResetActiveObject()
    {
        ClearCopies();
    }

    public void SetRandomValue(FGRandom fgRandom)
    {
        _fgRandom = fgRandom;
    }
}
