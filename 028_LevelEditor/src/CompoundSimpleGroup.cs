/*
 * Drives a compound level-editor object whose children carry CompoundObjectGrouping tags, showing
 * only the children that match the chosen group and element count for each range. RefreshGroups
 * scans the children and builds the lookup tables: children per range-and-count key and group
 * index, the counts each group offers, and the groups and counts each range offers.
 * ResetParameters then derives one Parameters entry per range from StartGroupIndexes and
 * StartNumbers. ReloadFromParams applies those entries. Write and Read move the parameters and
 * aggregate settings to and from a UGCObjectDataSchema, and Read then applies them again.
 */
using System.Linq;
using System;
using UnityEngine;
using System.Collections.Generic;
using MIVAREX.Utility;
using Albenia.Framework;
using FG.Common.Fraggle;
using FG.Common.LevelEditor.Serialization;

[DisallowMultipleComponent]
public class CompoundSimpleGroup : CompoundObjectBase
{

    public const string OBSTACLE_INDEX_PARAM_NAME = "ObstacleIndex";
    public const string OBSTACLE_NUM_PARAM_NAME = "NumberOfObstacles";

    public LevelEditorActiveObjectBase[] _activeBaseObjects;
    public CompoundObjectGroupRange[] Ranges;
    public Parameters[] RangeParams;
    /// <summary>
    /// StartGroupIndexes and StartNumbers run parallel to Ranges and are 1-based, with 0 meaning
    /// none; RefreshGroups resizes both whenever Ranges changes.
    /// </summary>
    public int[] StartGroupIndexes;
    public int[] StartNumbers;
    public Dictionary<string, object> AggregateSettings = new Dictionary<string, object>();
    private Dictionary<string, CompoundObjectGroupRange> groupRangesByName = new Dictionary<string, CompoundObjectGroupRange>();
    /// <summary>
    /// The key comes from GetGroupingsKey; the value holds one list of children per group index of
    /// that range.
    /// </summary>
    private Dictionary<string, List<CompoundObjectGrouping>[]> groupings = new Dictionary<string, List<CompoundObjectGrouping>[]>();
    /// <summary>
    /// For each range, this maps a group index to the element counts for which that group has at
    /// least one child.
    /// </summary>
    private Dictionary<CompoundObjectGroupRange, Dictionary<int, int[]>> _numOfElementGroups = new Dictionary<CompoundObjectGroupRange, Dictionary<int, int[]>>();
    private List<int> _elementsNumbers = new List<int>();
    /// <summary>
    /// Holds the counts each range offers, without duplicates; ResetParameters sorts each list in
    /// place.
    /// </summary>
    private Dictionary<CompoundObjectGroupRange, List<int>> _numElementsPerRange = new Dictionary<CompoundObjectGroupRange, List<int>>();
    /// <summary>
    /// Filled only in the level editor.
    /// </summary>
    private Dictionary<CompoundObjectGroupRange, List<string>> _availableGroupNames = new Dictionary<CompoundObjectGroupRange, List<string>>();
    private Dictionary<CompoundObjectGroupRange, List<int>> _availableGroupIndexes = new Dictionary<CompoundObjectGroupRange, List<int>>();
    /// <summary>
    /// Returns a new array on each access.
    /// </summary>
    public int[] ElementNumbers => _elementsNumbers.ToArray();
    private CompoundAggregateBehaviour[] _aggregateBehaviours;

    private bool _hasGenerated = false;

    /// <summary>
    /// ObstacleIndex is 1-based, with 0 meaning no group is shown. NumberOfObstaclesIndex is a
    /// position in the selected group's array of counts, not a count itself.
    /// </summary>
    public class Parameters
    {
        public int NumberOfObstaclesIndex;
        public int ObstacleIndex;

        public void CopyFrom(Parameters src)
        {
            NumberOfObstaclesIndex = src.NumberOfObstaclesIndex;
            ObstacleIndex = src.ObstacleIndex;
        }

        public void Write(UGCObjectDataSchema schema)
        {
            schema.NumberOfObstacles = NumberOfObstaclesIndex;
            schema.ObstacleIndex = ObstacleIndex;
        }

        /// <summary>
        /// Both schema values must be present; if either is missing, the current values are kept.
        /// </summary>
        public void Read(UGCObjectDataSchema schema)
        {
            if (!schema.NumberOfObstacles.HasValue || !schema.ObstacleIndex.HasValue) return;
            NumberOfObstaclesIndex = (int)schema.NumberOfObstacles;
            ObstacleIndex = (int)schema.ObstacleIndex;
        }

    }


    /// <summary>
    /// Only the first call runs RefreshGroups and ReloadFromParams; later calls, including the one
    /// from Read, return true at once. The hint is not consulted.
    /// </summary>
    public override bool Generate(GenerateHint hint)
    {
        if (_hasGenerated) return true;
        RefreshGroups();
        ReloadFromParams(true);
        _hasGenerated = true;
        return true;
    }

    protected override void Awake()
    {
        base.Awake();

        _placeableObject = GetComponent<LevelEditorPlaceableObject>();
        _aggregateBehaviours = GetComponents<CompoundAggregateBehaviour>();

        var activeObjs = GetComponentsInChildren<LevelEditorActiveObjectBase>(true);
        //make sure we dont disable ourselves 
        var activeBaseObjects = new List<LevelEditorActiveObjectBase>(activeObjs);
        // Iterates backwards so that RemoveAt does not shift entries that are still to be checked.
        for (int i = activeBaseObjects.Count - 1; i >= 0; i--)
        {
            if (activeBaseObjects[i].gameObject == this.gameObject)
            {
                activeBaseObjects.RemoveAt(i);
            }
        }
        _activeBaseObjects = activeBaseObjects.ToArray();

        CacheComponents();
        
        Generate(GenerateHint.Soft);
    }

    public void CacheComponents()
    {
        _rendererArr.Clear();
        _rendererArr.AddRange(GetComponentsInChildren<MeshRenderer>(true));
        _rendererArr.AddRange(GetComponentsInChildren<SkinnedMeshRenderer>(true));

        GetComponentsInChildren(true, _colliderArr);
    }

    protected override void Start()
    {
        base.Start();

        // In the level editor the selection is applied again, but generated objects are neither
        // torn down nor finalised.
        if (Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
            ReloadFromParams(false);
    }


    public override void Write(UGCObjectDataSchema schema)
    {
        base.Write(schema);

        // Every range writes the same two schema fields, so the values left in the schema are
        // those of the last range.
        for (int i = 0; i < RangeParams.Length; i++)
        {
            RangeParams[i].Write(schema);
        } 
        
        // Each behaviour refreshes its settings before AggregateSettings is copied into the schema
        // key by key.
        for (int i = 0; i < _aggregateBehaviours.Length; i++) _aggregateBehaviours[i].RefreshSettings();
        foreach(var kvp in AggregateSettings)
        {
            schema.SetParameterByKey(kvp.Key, kvp.Value);
        }
    }

    public override void Read(UGCObjectDataSchema schema)
    {
        // Generate must run first so that Ranges and RangeParams exist before the schema is read
        // into them.
        Generate(GenerateHint.Full);
        base.Read(schema);

        for (int i = 0; i < RangeParams.Length; i++)
        {
            RangeParams[i].Read(schema);
        }

        // Emptying AggregateSettings leaves only what the behaviours read from this schema;
        // ReloadFromParams(true) then applies the new selection.
        AggregateSettings.Clear();
        for (int i = 0; i < _aggregateBehaviours.Length; i++) _aggregateBehaviours[i].Read(schema);
        ReloadFromParams(true);
    }

    public void RefreshGroups(bool reloadAggregates = false)
    {
        if(reloadAggregates) _aggregateBehaviours = GetComponents<CompoundAggregateBehaviour>();

        groupings.Clear();
        // Ranges are collected in the order they are first met among the children.
        List<CompoundObjectGroupRange> ranges = new List<CompoundObjectGroupRange>();
        // Records the counts per range and group index; it is turned into _numOfElementGroups
        // below.
        CompoundSimpleGroupIntHashCollection numberOfElementsHashDict = new CompoundSimpleGroupIntHashCollection();
        _numElementsPerRange.Clear();
        _availableGroupNames.Clear();
        _availableGroupIndexes.Clear (); 
        _numOfElementGroups.Clear();
        _elementsNumbers.Clear();

        // Inactive children are included, so groupings hidden by an earlier reload are still
        // found.
        var children = GetComponentsInChildren<CompoundObjectGrouping>(true);

        foreach (CompoundObjectGrouping child in children)
        {
            if (child.groupRange == null)
            {
                continue;
            }

            if (!ranges.Contains(child.groupRange))
            {
                ranges.Add(child.groupRange);
            }

            // A numbered range registers the child once for each count from 1 to MAX_ELEMENTS that
            // its mask allows; an unnumbered range uses count 1 only.
            if (child.groupRange.IsNumbered)
            {
                RefreshNumberedChild(child, numberOfElementsHashDict);
            }
            else
            {
                RefreshChild(child, 1, numberOfElementsHashDict);
            }
        }

        foreach (var range in ranges)
        {
            if (!numberOfElementsHashDict.ContainsRange(range)) continue;
            _numOfElementGroups[range] = numberOfElementsHashDict.SortedIntList(range);
        }

        Ranges = ranges.ToArray();

        // Resizing keeps existing values at matching positions and fills new ones with 0; for
        // example, old [2,3] with three ranges becomes [2,3,0].
        var startGroupIndex = new int[Ranges.Length];

        if (StartGroupIndexes != null)
        {
            Array.Copy(StartGroupIndexes, startGroupIndex, Mathf.Min(startGroupIndex.Length, StartGroupIndexes.Length));
        }

        StartGroupIndexes = startGroupIndex;
        var startNumbers = new int[Ranges.Length];
        if (StartNumbers != null)
        {
            Array.Copy(StartNumbers, startNumbers, Mathf.Min(startNumbers.Length, StartNumbers.Length));
        }

        StartNumbers = startNumbers;

        // Sorted ascending, so ChangeGroupEnabledStateIndex can address counts by position.
        _elementsNumbers.Sort();

        // ResetParameters needs Ranges, the start arrays and the per-range tables built above.
        ResetParameters();
        groupRangesByName.Clear();
        // GetRange looks ranges up by EditorParameterName. On a clash the first range keeps the
        // name and the later one is only logged.
        for(int i = 0; i < Ranges.Length; i++)
        {
            var range = Ranges[i];
            if(!groupRangesByName.ContainsKey(range.EditorParameterName))
            {
                groupRangesByName[range.EditorParameterName] = range;
            }
            else
            {
                GDbg.DebugLogError("CompoundSimpleGroup detected a collision of range names ("+range.EditorParameterName+")\n Ensure names are unique");
            }
        }

        if(Helpers.IsNotNull(_aggregateBehaviours))
        {
            RefreshAggregateBehaviours();
        }
    }

    void RefreshAggregateBehaviours()
    {
        for (int i = 0; i < _aggregateBehaviours.Length; i++) _aggregateBehaviours[i].RefreshSettings();
    }
    void RestoreAggregateBehaviours() 
    {
        for (int i = 0; i < _aggregateBehaviours.Length; i++) _aggregateBehaviours[i].RestoreFromParameters();
    }
    private void ResetParameters()
    {
        RangeParams = new Parameters[Ranges.Length];

        for (int i = 0; i < Ranges.Length; i++)
        {
            CompoundObjectGroupRange range = Ranges[i];
            RangeParams[i] = new Parameters();
            // Ranges with no enabled child keep default params, with no group shown.
            if (!_numElementsPerRange.ContainsKey(range)) continue;

            List<int> rangeNumOfElements = _numElementsPerRange[range];
            rangeNumOfElements.Sort();

            // The start group is copied straight into ObstacleIndex, so it follows the same
            // 1-based rule.
            RangeParams[i].ObstacleIndex = StartGroupIndexes[i];
            if (rangeNumOfElements.Count <= 0)
            {
                RangeParams[i].NumberOfObstaclesIndex = 0;
                continue;
            }
            
            var groupIndex = StartGroupIndexes[i];

            Dictionary<int, int[]> groupNumbers = _numOfElementGroups[range];

            // A 1-based start group maps to group index groupIndex - 1; a start of 0 still reads
            // group 0 to find the count position.
            int[] numbers = groupNumbers[groupIndex == 0 ? 0 : groupIndex - 1];
            // StartNumbers is a 1-based position in the range's sorted counts; 0 gives -1, which
            // matches no count and leaves the index at 0. Example: with counts [2,4,6],
            // StartNumbers 2 selects count 4, and if the group's array is [4,6] the index becomes
            // 0.
            var numberOfElementsIndex = StartNumbers[i] - 1;
            int currentValue = numberOfElementsIndex < 0 ? -1 : _numElementsPerRange[range][numberOfElementsIndex];
            for (int j = 0; j < numbers.Length; j++)
            { 
                if (numbers[j] == currentValue)
                {
                    RangeParams[i].NumberOfObstaclesIndex = j;
                }
            }

        }
    }

    private void RefreshNumberedChild(CompoundObjectGrouping child, CompoundSimpleGroupIntHashCollection numberOfElementsHashDict)
    {
        // Counts 1 to MAX_ELEMENTS correspond to bits 0 to 14 of numberOfElementsMask.
        for (int i = 1; i <= CompoundObjectGrouping.MAX_ELEMENTS; i++)
        {
            RefreshChild(child, i, numberOfElementsHashDict);
        }
    }

    private void RefreshChild(CompoundObjectGrouping child, int elementNumber, CompoundSimpleGroupIntHashCollection numberOfElementsHashDict)
    {
        // Skips children with grouping disabled and, for numbered ranges only, counts the child's
        // mask does not allow.
        if ((child.groupRange.IsNumbered 
                && ((CompoundObjectGrouping.MaskForNumberOfElements(elementNumber) & child.numberOfElementsMask) == 0))
            || !child.isGroupingEnabled)
        {
            return;
        }

        int numberOfGroups = child.groupRange.Length;

        string groupingsKey = GetGroupingsKey(elementNumber, child.groupRange);

        // Every slot gets a list, even for groups the child is not in, so later lookups by group
        // index find a list rather than null.
        if (!groupings.ContainsKey(groupingsKey))
        {
            groupings[groupingsKey] = new List<CompoundObjectGrouping>[numberOfGroups];
        }

        for (int i = 0; i < numberOfGroups; i++)
        {
            if (groupings[groupingsKey][i] == null)
            {
                groupings[groupingsKey][i] = new List<CompoundObjectGrouping>();
            }

            // Group i is bit i of groupMask, the same bit as
            // CompoundObjectGrouping.GroupIndexBitMask.
            int groupBitMask = 1 << i;

            if ((child.groupMask & groupBitMask) == 0)
            {
                continue;
            }

            groupings[groupingsKey][i].Add(child);

            numberOfElementsHashDict.AddItem(child.groupRange, i, elementNumber);


            if (!_elementsNumbers.Contains(elementNumber))
            {
                _elementsNumbers.Add(elementNumber);
            }

            AddElementToRangeDict<int>(child.groupRange, i, _availableGroupIndexes);
            AddElementToRangeDict<int>(child.groupRange, elementNumber, _numElementsPerRange);

            // These are the IDs that GetGroupName returns with localisation on, not translated
            // text.
            bool isLevelEditor = Helpers.IsNotNull(Singleton<FraggleCommonManager>.Instance) && Singleton<FraggleCommonManager>.Instance.IsInLevelEditor;
            if (isLevelEditor)
            {
                AddElementToRangeDict<string>(child.groupRange, child.groupRange.GetGroupName(i), _availableGroupNames);
            }
        }
    }

    /// <summary>
    /// Each Parameters entry is copied into a new instance, so the two objects share no entries;
    /// AggregateSettings values are copied as references.
    /// </summary>
    public void CopyParams(CompoundSimpleGroup otherBase)
    {
        Parameters[] otherRangeParams = otherBase.RangeParams;
        RangeParams = new Parameters[otherRangeParams.Length];
        for (int i = 0; i < otherRangeParams.Length; i++)
        {
            RangeParams[i] = new Parameters();
            RangeParams[i].CopyFrom(otherRangeParams[i]);
        }

        AggregateSettings.Clear();
        foreach(string key in otherBase.AggregateSettings.Keys)
        {
            AggregateSettings[key] = otherBase.AggregateSettings[key];
        }
        SetStartActive(otherBase.startsActive, false);
    }

    public int[] GetAvailableGroupIndexes(CompoundObjectGroupRange range)
    {
        return GetElementsFromRangeDict<int>(range, _availableGroupIndexes);
    }

    public string[] GetAvailableGroupNames(CompoundObjectGroupRange range)
    {
        return GetElementsFromRangeDict<string>(range, _availableGroupNames);
    }

    private T[] GetElementsFromRangeDict<T>(CompoundObjectGroupRange range, Dictionary<CompoundObjectGroupRange, List<T>> dict)
    {
        if (!dict.ContainsKey(range))
        {
            return new T[0];
        }

        return dict[range].ToArray();
    }

    /// <summary>
    /// With unique true, the default, each list keeps one copy of each element, in first-added
    /// order.
    /// </summary>
    private void AddElementToRangeDict<T>(CompoundObjectGroupRange range, T element, Dictionary<CompoundObjectGroupRange, List<T>> dict, bool unique = true)
    {
        if (!dict.ContainsKey(range))
        {
            dict[range] = new List<T>();
        }

        if (unique && dict[range].Contains(element))
        {
            return;
        }

        dict[range].Add(element);
    }

    /// <summary>
    /// Uses the range asset's name, not EditorParameterName; for example, a range asset named Rings
    /// with 3 elements gives "Rings_#3".
    /// </summary>
    public static string GetGroupingsKey(int numberOfElements, CompoundObjectGroupRange range)
    {
        return range.name + "_#" + numberOfElements;
    }

    public int GetParamsIndexForRange(string rangeParameterName)
    {
        CompoundObjectGroupRange range = GetRange(rangeParameterName);

        return GetParamsIndexForRange(range);
    }

    /// <summary>
    /// The result is also the range's index into RangeParams, StartGroupIndexes and StartNumbers. A
    /// null or unknown range logs an error and returns -1.
    /// </summary>
    public int GetParamsIndexForRange(CompoundObjectGroupRange range)
    {
        if (range == null)
        {
            GDbg.DebugLogError($"[GetParamsIndexForRange] Null range {range}");
            return -1;
        }

        for (var i = 0; i < Ranges.Length; i++)
        {
            if (Ranges[i] == range)
            {
                return i;
            }
        }

        GDbg.DebugLogError($"[GetParamsIndexForRange] Unexpected range {range}");
        return -1;
    }

    public int[] GetGroupNumbers(int rangeIndex, int groupIndex) 
    {
        var numberOfGroupsDict = _numOfElementGroups[Ranges[rangeIndex]];
        if (!numberOfGroupsDict.ContainsKey(groupIndex))
        {
            return new int[0];
        }
        return numberOfGroupsDict[groupIndex];
    }

    public CompoundObjectGroupRange GetRange(string rangeParameterName)
    {
        if(groupRangesByName.ContainsKey(rangeParameterName))
        {
            return groupRangesByName[rangeParameterName];
        }
        else
        {
            return null;
        }
    }


    /// <summary>
    /// The first loop hides every grouping except those the current parameters select, so selected
    /// objects are not switched off and on again. The second loop shows the selection for ranges
    /// whose ObstacleIndex is above 0. A range with 0 ends fully hidden, because
    /// GetGroupIndexForParams gives -1 and nothing is excluded.
    /// </summary>
    public void ReloadFromParams(bool regenerateOutline = true)
    {
       if(regenerateOutline) TearDownGeneratedObjects();

        for (int i = 0; i < Ranges.Length; i++)
        {
            ChangeAllEnabledState(i, false);
        }

        for (int i = 0; i < Ranges.Length; i++)
        {
            if (RangeParams[i].ObstacleIndex == 0) continue;

            int numberOfElements = 1;
            if (Ranges[i].IsNumbered)
            {
                // Unnumbered ranges always use count 1, which is how RefreshGroups registered
                // them.
                numberOfElements = GetNumberOfObstaclesForParams(i);
            }

            ChangeGroupEnabledState(numberOfElements, i, GetGroupIndexForParams(i), true);
        }

        RestoreAggregateBehaviours();
        if(regenerateOutline)FinaliseObject(gameObject);
    }

    public int GetNumberOfObstaclesForParams(int rangeIndex)
    {
        // Returning 0 shows nothing, because no grouping key is ever built for count 0.
        if(RangeParams == null || _numOfElementGroups == null || !_numOfElementGroups.ContainsKey(Ranges[rangeIndex]))
        {
            return 0;
        }

        Dictionary<int, int[]> numberOfGroupsDict = _numOfElementGroups[Ranges[rangeIndex]];
        int obstacleIndex = GetGroupIndexForParams(rangeIndex);
        if (!numberOfGroupsDict.ContainsKey(obstacleIndex))
        {
            return 0;
        }

        int[] sortedNumberOfElements = numberOfGroupsDict[obstacleIndex];
        // The index is clamped to the array bounds: with counts [2,4,6], an index of 5 yields 6
        // and -1 yields 2.
        int index = Mathf.Clamp(RangeParams[rangeIndex].NumberOfObstaclesIndex, 0, sortedNumberOfElements.Length - 1);

        return sortedNumberOfElements[index];
    }

    /// <summary>
    /// Converts the 1-based ObstacleIndex into a group index, so 0 (none) becomes -1, which
    /// GetObjectGroupings treats as no match.
    /// </summary>
    public int GetGroupIndexForParams(int rangeIndex)
    {
        if(RangeParams == null)
        {
            return StartGroupIndexes[rangeIndex];
        }
        return RangeParams[rangeIndex].ObstacleIndex - 1;
    }

    public CompoundObjectGrouping[] GetGroupObjectsForParams()
    {
        List<CompoundObjectGrouping> groupingForAllRanges = new List<CompoundObjectGrouping>();

        for (int i = 0; i < Ranges.Length; i++)
        {
            CompoundObjectGrouping[] groupingForRange = GetObjectGroupingsForParams(i);
            if (groupingForRange != null) groupingForAllRanges.AddRange(groupingForRange);
        }

        return groupingForAllRanges.ToArray();
    }

    public CompoundObjectGrouping[] GetObjectGroupingsForParams(int rangeIndex)
    {
        return GetObjectGroupings(rangeIndex, GetNumberOfObstaclesForParams(rangeIndex), GetGroupIndexForParams(rangeIndex));
    }

    /// <summary>
    /// Returns a new array of the group's children for that count, or null when the key or group
    /// index is unknown.
    /// </summary>
    public CompoundObjectGrouping[] GetObjectGroupings(int rangeIndex, int numberOfElements, int groupIndex)
    {
        CompoundObjectGroupRange range = Ranges[rangeIndex];
        string groupingsKey = GetGroupingsKey(numberOfElements, range);

        if (!groupings.ContainsKey(groupingsKey))
        {
            // Returns null rather than an empty array; callers check for null.
            return null;
        }

        List<CompoundObjectGrouping>[] elementsForGroupIndex = groupings[groupingsKey];
        if (groupIndex < 0 || groupIndex >= elementsForGroupIndex.Length || elementsForGroupIndex[groupIndex] == null)
        {
            return null;
        }

        return elementsForGroupIndex[groupIndex].ToArray();
    }

    public void ChangeGroupEnabledStateIndex(int numOfElementsIndex, int rangeIndex, int groupIndex, bool isEnable)
    {
        // numOfElementsIndex is a position in the sorted list of counts across all ranges, not a
        // count itself.
        if (Helpers.IsNotNull(_elementsNumbers) && _elementsNumbers.Count > numOfElementsIndex && numOfElementsIndex >= 0)
        {
            ChangeGroupEnabledState(_elementsNumbers[numOfElementsIndex], rangeIndex, groupIndex, isEnable);
        }
        else
        {
            GDbg.DebugLogError("Invalid number of elements index");
        }
    }

    public void ChangeGroupEnabledState(int numberOfElements,
        int rangeIndex,
        int groupIndex,
        bool isEnabledForEditor,
        CompoundObjectGrouping[] groupObjToIgnore = null)
    {
        if (rangeIndex < 0 || rangeIndex >= Ranges.Length)
        {
            GDbg.DebugLogError($"[ChangeGroupEnabledState] Unknown range Index {rangeIndex} for {this}");
        }

        CompoundObjectGrouping[] groupingsToChange = GetObjectGroupings(rangeIndex, numberOfElements, groupIndex);
        if(groupingsToChange == null) return;
        for (int i = 0; i < groupingsToChange.Length; i++)
        {
            CompoundObjectGrouping groupingObj = groupingsToChange[i];
            // Groupings listed in groupObjToIgnore keep their current active state.
            if (groupObjToIgnore != null && Array.IndexOf(groupObjToIgnore, groupingObj) >= 0)
            {
                continue;
            }

            groupingObj.gameObject.SetActive(isEnabledForEditor);

            // During play, each LevelEditorActiveObjectBase under the grouping gets
            // DisableActiveObject after SetActive. Inactive children are left out of this search.
            if (Application.isPlaying)
            {
                var activeObjs = groupingObj.GetComponentsInChildren<LevelEditorActiveObjectBase>(false);
                for (int j = 0; j < activeObjs.Length; j++)
                {
                    LevelEditorActiveObjectBase activeObj = activeObjs[j];

                    activeObj.DisableActiveObject();
                }
            }
        }
    }

    public override void OnPlaced(Vector3 position)
    {
        for (int i = 0; i < _activeBaseObjects.Length; i++)
        {
           _activeBaseObjects[i].OnPlaced(position);
        }
    }

    /// <summary>
    /// Applies to every count recorded for the range, and does nothing if the range has no enabled
    /// children.
    /// </summary>
    public void ChangeAllEnabledState(int rangeIndex, bool isEnabled)
    {
        List<int> rangeElements;
        if (!_numElementsPerRange.TryGetValue(Ranges[rangeIndex], out rangeElements)) return;
        for (int i = 0, count = rangeElements.Count; i < count; i++)
        {
            ChangeAllEnabledState(rangeElements[i], rangeIndex, isEnabled);
        }
    }

    public void ChangeAllEnabledState(int numberOfElements, int rangeIndex, bool isEnabled)
    {
        CompoundObjectGroupRange range = Ranges[rangeIndex];

        string groupingsKey = GetGroupingsKey(numberOfElements, range);

        if (!groupings.ContainsKey(groupingsKey))
        {
            return;
        }

        // When hiding, the groupings the current parameters select are passed as exclusions so
        // that they stay as they are.
        CompoundObjectGrouping[] objToIgnore = null;
        if (!isEnabled)
        {
            int paramNumberOfElements = 1;
            if (Ranges[rangeIndex].IsNumbered)
            {
                paramNumberOfElements = GetNumberOfObstaclesForParams(rangeIndex);
            }

            objToIgnore = GetObjectGroupings(rangeIndex, paramNumberOfElements, GetGroupIndexForParams(rangeIndex));
        }

        for (int i = 0; i < groupings[groupingsKey].Length; i++)
        {
            ChangeGroupEnabledState(numberOfElements, rangeIndex, i, isEnabled, objToIgnore);
        }
    }

    public int GetGroupingCount(int numberOfElements, int rangeIndex, int groupIndex)
    {
        CompoundObjectGroupRange range = Ranges[rangeIndex];
        string groupingsKey = GetGroupingsKey(numberOfElements, range);

        // Returns 0 for a negative or too-large group index, an unknown key or an empty slot.
        if (groupIndex < 0 || !groupings.ContainsKey(groupingsKey) || groupIndex >= groupings[groupingsKey].Length || groupings[groupingsKey][groupIndex] == null)
        {
            return 0;
        }

        return groupings[groupingsKey][groupIndex].Count;
    }

    protected override void SetOutlineRenderers(LevelEditorPlaceableObject po, List<Renderer> renderersToUse = null)
    {
        po.CacheOutlineRenderersEnabledOnly(renderersToUse);
    }
}
