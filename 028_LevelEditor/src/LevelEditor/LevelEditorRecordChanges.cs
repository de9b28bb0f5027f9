/*
 * Records level editor edits as undo history and replays them. Callers pass option bits to
 * RecordAction or RecordSelection; GetWritableRecord opens or extends the in-progress snapshot,
 * each call fills a change's Before or After schema, and FinishRecord appends a RecordType to
 * _currentChain, with the finishing bit sending the snapshot through ProcessHistoryListing into
 * _historyList. CallUndo and CallRedo queue coroutines that run one at a time, step _position and
 * pass each change's schemas to RestoreRecord. Array restores and disabling run as one inner
 * coroutine that the outer loops wait on, and UndoRedoEpilogue then settles physics, fillets and
 * snapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FG.Common;
using FG.Common.LevelEditor;
using FG.Common.LevelEditor.Serialization;
using FG.Common.LevelEditor.Undo.Serialization;
using BrisaRa;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using Newtonsoft.Json;
using UnityEngine;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;
using IEnumeratorExtensions = Albenia.Framework.ExtensionMethods.IEnumeratorExtensions;

namespace LevelEditor
{
    /// <summary>
    /// Holds the recording state (the in-progress snapshot, its record-type chain and its location
    /// caches) together with the committed history, the restore coroutine queue and a pool of
    /// disabled objects; several members are static and shared by every instance.
    /// </summary>
    public class LevelEditorRecordChanges
    {
		/// <summary>
		/// Option bits combined with | into the options argument. START_RECORD opens a new change
		/// in the in-progress snapshot; BEFORE stores the node as the change's Before side, and any
		/// call without BEFORE writes to After; FINISH_RECORD appends the record type to
		/// _currentChain.
		/// </summary>
		public const int BIT_START_RECORD = (1 << 0);
		public const int BIT_BEFORE = (1 << 1);
        public const int BIT_AFTER = (1 << 2);
        /// <summary>
        /// NO_NODE records the change without serializing the object, and NO_REFERENCE drops the
        /// object reference in GetWritableRecord and skips the location cache.
        /// </summary>
        public const int BIT_NO_NODE = (1 << 3);
        public const int BIT_NO_REFERENCE = (1 << 4);
        /// <summary>
        /// COMPONENT_ARRAY appends the node to the side's Components list instead of replacing the
        /// side, which later makes CheckArray restore it through InstantiateFromArray;
        /// CHILDREN_CHANGED marks the schema so restore deletes and reinstates the object.
        /// </summary>
        public const int BIT_COMPONENT_ARRAY = (1 << 5);
        public const int BIT_CHILDREN_CHANGED = (1 << 6);
        public const int BIT_FINISH_RECORD = (1 << 7);
        /// <summary>
        /// FINISH_SNAPSHOT closes the record like FINISH_RECORD and also commits the whole snapshot
        /// to history through ProcessHistoryListing.
        /// </summary>
        public const int BIT_FINISH_SNAPSHOT = (1 << 8);

        /// <summary>
        /// Static guid of the grouped node that InstantiateFromArray finds after a wall item; that
        /// node is skipped when the array is loaded and is used to reparent the floor, then the
        /// value is reset to Guid.Empty.
        /// </summary>
        public static Guid groupGuid = Guid.Empty;
        /// <summary>
        /// Passed to DeleteObjects for every snapshot when TrimHistory runs.
        /// </summary>
        public static readonly int disposalLimit = 4;

		/// <summary>
		/// Static map read by CheckForObjectInHistory: an object counts as still referenced when
		/// its guid is a key in any inner dictionary, and this decides whether RemoveHistory purges
		/// it from the pool.
		/// </summary>
		public static Dictionary<int, Dictionary<Guid, LevelEditorPlaceableObject>> largeRecords = new Dictionary<int, Dictionary<Guid, LevelEditorPlaceableObject>>();

        /// <summary>
        /// Exact chain of a multi-select duplicate, compared with SequenceEqual, so both order and
        /// length must match.
        /// </summary>
        private static readonly List<RecordType> _MULTISELECT_CLONE = new List<RecordType>() { RecordType.Unselected, RecordType.Selected, RecordType.Cloned };

        /// <summary>
        /// Objects taken out of the level but kept alive for undo, keyed by guid; ReviveObject
        /// hands them back, while PurgeObject and RemoveHistory remove and destroy them.
        /// </summary>
        private Dictionary<Guid, LevelEditorPlaceableObject> _disabledObjectPool;
        /// <summary>
        /// Committed snapshots in order; _position counts how many are currently applied, so
        /// entries at index _position and above form the redo branch.
        /// </summary>
        private List<LevelEditorSnapshotItem> _historyList;
        /// <summary>
        /// One RecordType per finished record of the in-progress snapshot, index-aligned with its
        /// changes list: ProcessHistoryListing removes from both at the same index and
        /// GetChangedSnapshot uses a chain index to pick a change.
        /// </summary>
        private List<RecordType> _currentChain;

        /// <summary>
        /// Counts objects freshly instantiated from JSON; CheckExpensiveObjectOperations resets it
        /// and lets the restore loops yield a frame once it passes the threshold.
        /// </summary>
        private int _expensiveObjectOperations = 0;
        private readonly int _expensiveOperationsThreshold = 4;

        /// <summary>
        /// Record type of the current change; it is set when a change opens and, if still Unset, by
        /// the first type passed to an existing change, then appended to the chain by FinishRecord.
        /// </summary>
        private RecordType _currentRecordType = RecordType.Unset;

        /// <summary>
        /// Per-guid positions for the in-progress snapshot; only the first position stored for a
        /// guid is kept, and ProcessHistoryListing averages each list into the snapshot's before
        /// and after locations.
        /// </summary>
        private Dictionary<Guid, Vector3> _beforeLocationList = new Dictionary<Guid, Vector3>();
        private Dictionary<Guid, Vector3> _afterLocationList = new Dictionary<Guid, Vector3>();
        private List<Guid> _blockedGuids = new List<Guid>();

        /// <summary>
        /// Shape shared by GetUndoRestoreLocation and GetRedoRestoreLocation, so CheckUpdater can
        /// take either.
        /// </summary>
        private delegate UnityEngine.Vector3 GetRestoreLocation(int index);
        public delegate void PostUndoCoroutineFunction();

        /// <summary>
        /// Queue of outer Undo and Redo coroutines; only the head runs, the rest are started one by
        /// one from CheckForCoroutines, and IsRestoring is true while any remain.
        /// </summary>
        private List<IEnumerator> _mainRestorationCoroutines = null;
        /// <summary>
        /// The single inner restore step in progress (array instantiation, object disabling, or a
        /// routine passed to RunThroughUndo); the outer loops and RemoveHistory wait until it is
        /// null again.
        /// </summary>
        private IEnumerator _internalRestorationCoroutine = null;

        private LevelEditorCameraController _cameraController = null;
        /// <summary>
        /// Parameter-only copy of the snapshot being cancelled, built by GetChangedSnapshot; while
        /// it is set, the cancel applies it instead of discarding history, and fresh instantiations
        /// play no poof VFX.
        /// </summary>
        private LevelEditorSnapshotItem _filterationChanges = null;

        /// <summary>
        /// Reusable overlap buffer for FindColliders, grown by eight slots whenever a query fills
        /// it; the initial size is a compile-time constant, so it can be declared after this field.
        /// </summary>
        private Collider[] _validColliders = new Collider[_ColliderResultsInitialSize];
        private const int _ColliderResultsInitialSize = 32;
        private const int _ColliderResultsGrowRate = 8;

        private LevelEditor_UndoScreenViewModel _undoScreen;

        private int _position = 0;
        /// <summary>
        /// Index into CurrentSnapshot.changes that CurrentChange reads; ReverseCurrentSnapshot and
        /// RestoreCurrentSnapshot step it so that RestoreRecord and InstantiateFromArray see the
        /// change being restored.
        /// </summary>
        private int _itemPosition = 0;

        /// <summary>
        /// Placeholders returned by CurrentSnapshot and CurrentChange on a bad index, so callers
        /// get an object with no changes rather than null.
        /// </summary>
        private readonly LevelEditorSnapshotItem _stockSnapItem = new LevelEditorSnapshotItem(null, null, -1);
        private readonly LevelEditorChange _stockChange = new LevelEditorChange(null, null);

        /// <summary>
        /// Snapshot being recorded; while it is non-null it takes precedence over the history
        /// entries in CurrentSnapshot.
        /// </summary>
        private LevelEditorSnapshotItem _currentAction = null;

        /// <summary>
        /// True while undoing the action that is still being edited; it shifts CurrentSnapshot to
        /// index _position and routes RestoreRecord, DisableObjects and GetUndoRestoreLocation to
        /// their cancel paths.
        /// </summary>
        private bool _cancelledCurrentAction = false;

        /// <summary>
        /// Set when one undo or redo spans more than one snapshot; it suppresses delete VFX and SFX
        /// in DisableObjects and feeds IsRestoringALot.
        /// </summary>
        private bool _lotsOfRecords = false;
        // used to suppress audio on undo/redo
        private bool _userPerformedUndoRedo = false;
        

        /// <summary>
        /// Needs LevelEditorManager.Instance and UIManager.Instance to exist already. It takes the
        /// camera controller from the reticle object, registers itself as the static
        /// LevelEditorSnapshotItem.recordChanges, and shows the undo screen once with a cached,
        /// non-destroying setting before hiding it.
        /// </summary>
        public LevelEditorRecordChanges()
        {
            _historyList = new List<LevelEditorSnapshotItem>();
            _currentChain = new List<RecordType>();
            _cameraController = LevelEditorManager.Instance.GetReticleGameObject().GetComponent<LevelEditorCameraController>();
            LevelEditorSnapshotItem.recordChanges = this;
            _disabledObjectPool = new Dictionary<Guid, LevelEditorPlaceableObject>();
            _mainRestorationCoroutines = new List<IEnumerator>();

            _undoScreen = UIManager.Instance.ShowScreen<LevelEditor_UndoScreenViewModel>(new ScreenMetaData() {CacheDontDestroyOnPop = true});
            _undoScreen.gameObject.SetActive(false);
        }

        /// <summary>
        /// Number of snapshots currently applied; 0 means nothing is left to undo.
        /// </summary>
        public int GetCurrentIndex()
        {
            return _position;
        }

        public bool IsRestoring
        {
            get { return _mainRestorationCoroutines.Count > 0; }
        }

        public bool IsRestoringALot
        {
            get { return IsRestoring && _lotsOfRecords; }
        }

        /// <summary>
        /// Scans every dictionary in largeRecords for the object's guid; a null object is reported
        /// as absent.
        /// </summary>
        public bool CheckForObjectInHistory(LevelEditorPlaceableObject lepo)
        {
            if (lepo.IsNull()) { return false; }

            Guid guid = lepo.GetGuid();

            foreach (Dictionary<Guid, LevelEditorPlaceableObject> levelEditorPlaceableObjects in largeRecords.Values)
            {
                if (levelEditorPlaceableObjects.ContainsKey(guid))
                {
                    return true;
                }
            }

            return false;
        }

		/// <summary>
		/// Empties the history, the queue, the filtered snapshot and the pool, and drops every undo
		/// screen record from index 0; pooled objects are forgotten here, not purged.
		/// </summary>
		public void Reset()
        {
			_historyList.Clear();
			_position = 0;
			_mainRestorationCoroutines.Clear();
			_filterationChanges = null;
			_disabledObjectPool.Clear();

			_undoScreen.RemoveRecords(0);
		}

        /// <summary>
        /// Snapshot that the restore and finishing code act on: the in-progress action if one
        /// exists, otherwise a history entry chosen by _position.
        /// </summary>
        private LevelEditorSnapshotItem CurrentSnapshot
        {
            get
            {
                if (_currentAction != null) //adding or removing items from the chain
                {
                    return _currentAction;
                }
                else
                {
                    // With _position 3, a normal undo or redo reads index 2, the last applied
                    // snapshot, while a cancel reads index 3; an index outside the list logs an
                    // error and yields the empty stock snapshot.
                    int snapPos = _cancelledCurrentAction ? _position : _position - 1;
                    if (snapPos < 0 || snapPos >= _historyList.Count)
                    {
                        GDbg.DebugLogError($"Snapshot location {snapPos} out of {_historyList.Count} does not exist.");
                        return _stockSnapItem;
                    }
                    return _historyList[snapPos];
                }
            }
        }

        private bool InMultiSelectMode
        {
            // Counts both the undo multi-select reticle mode and the plain multi-select mode.
            get { return LevelEditorManager.Instance.GetReticleBase().CurrentReticleMode == LevelEditorStateReticleBase.ReticleMode.Undo_MultiSelect || LevelEditorManager.Instance.GetReticleBase().CurrentReticleMode == LevelEditorStateReticleBase.ReticleMode.MultiSelect; }
        }

        /// <summary>
        /// Change at _itemPosition inside CurrentSnapshot; a null snapshot or an out-of-range index
        /// logs an error and returns the empty stock change.
        /// </summary>
        private LevelEditorChange CurrentChange
        {
            get
            {
                LevelEditorSnapshotItem action = CurrentSnapshot;
                if (action == null)
                {
                    GDbg.DebugLogError("At the risk of spamming, CurrentSnapshot is null.");
                    return _stockChange;
                }

                if (_itemPosition < 0 || _itemPosition >= action.changes.Count)
                {
                    GDbg.DebugLogError($"_itemPosition is trying to access {_itemPosition} of {action.changes.Count}");
                    return _stockChange;
                }

                LevelEditorChange change = action.changes[_itemPosition];
                return change;
            }
        }


        /// <summary>
        /// Records one object into the current change: it opens or extends the change, serializes
        /// the object with its fillet snapshot into the side picked by BIT_BEFORE, caches its
        /// location, attaches a delete-fillet schema for DeleteFillet records and closes the record
        /// if a finishing bit is set.
        /// </summary>
        public void RecordAction(LevelEditorPlaceableObject obj, int options, RecordType type)
        {
            GetWritableRecord(options, obj, type, out UGCChangeDataSchema schema);
            // The node is written only when an object is given and NO_NODE is clear; the
            // DeleteFillet handling and FinishRecord below still run either way.
            if (obj.IsNotNull() && ((options & BIT_NO_NODE) == 0)) //This does not save buildables that can be placed on walls.
            {
                UGCObjectDataSchema node = LevelSaver.GetObjectSchema(obj);

                node.FilletSnapshot = LevelEditorFillet.RecordFilletSnapshot(obj);

                // BIT_COMPONENT_ARRAY is 32, so the masked value is either 0 or positive.
                if (0 < (options & BIT_COMPONENT_ARRAY))
                {
                    // The first lookup does not create the side, so an existing array keeps its
                    // earlier entries; only a missing side is created and given a fresh Components
                    // list.
                    UGCObjectDataSchema arrayNode = GetDetailsNode(schema, options, false);
                    if (arrayNode == null)
                    {
                        arrayNode = GetDetailsNode(schema, options);
                        arrayNode.Components = new List<UGCObjectDataSchema>();
                    }

                    arrayNode.Components.Add(node);
                }
                else
                {
                    // Without the array bit the side is replaced outright, so a second call on the
                    // same side overwrites the first node.
                    SetDetailsNode(schema, node, options);
                }

                // Once set, ChildrenChanged stays true for the change even if later calls omit the
                // bit.
                if ((options & BIT_CHILDREN_CHANGED) != 0 && schema.ChildrenChanged == false)
                {
                    schema.ChildrenChanged = true;
                }
                // The location is cached so the snapshot's before and after averages include this
                // object; calls with NO_REFERENCE are ignored there.
                AddToLocationCache(obj, options);
            }
            
            // Handle RecordType.DeleteFillet which is a special case.
            if (type == RecordType.DeleteFillet)
            {
                // Will set the delete fillet schema if the passed in placeable is a fillet.
                if (LevelEditorFillet.AsFillet(obj, out LevelEditorFillet fillet))
                {
                    schema.DeleteFillet = fillet.WriteDeleteFilletSchema();
                }
                else
                {
                    GDbg.assert(false, "LevelEditor.LevelEditorRecordChanges.RecordAction() - type == RecordType.DeleteFillet but" + obj.transform.GetPath() + " is not a LevelEditorFillet");
                }
            }
            
            // A record without a finishing bit stays open, so later calls can add objects to the
            // same change.
            FinishRecord(options);
        }

        /// <summary>
        /// A change with only one side, such as a creation or a deletion, always counts. Otherwise
        /// both sides are serialized to JSON and compared as strings, so identical text marks the
        /// change as a no-op to be dropped.
        /// </summary>
        private bool CheckForChange(UGCChangeDataSchema schema)
        {
            if (schema.Before == null || schema.After == null)
            {
                return true;
            }
            string before = UGCJsonSerializer.SerializeObject(schema.Before, false);
            string after = UGCJsonSerializer.SerializeObject(schema.After, false);
            return (before != after);
        }

        /// <summary>
        /// Records a selection toggle as a multi-select change: a call with BIT_BEFORE marks the
        /// object as unselected beforehand, and any other call marks it as selected.
        /// </summary>
        public void RecordSelection(LevelEditorPlaceableObject obj, int options)
        {
            RecordType recordType = ((options & BIT_BEFORE) != 0) ? RecordType.Unselected : RecordType.Selected;
            GetWritableRecord(options, obj, recordType, out UGCChangeDataSchema schema);

            schema.MultiSelect = true;
            // Creates an empty node on the chosen side; for MultiSelect changes RestoreRecord only
            // checks which side is non-null, and that decides whether restore selects or
            // unselects.
            UGCObjectDataSchema arrayNode = GetDetailsNode(schema, options);

            AddToLocationCache(obj, options);
            FinishRecord(options);
        }

        /// <summary>
        /// Records several objects as one change. For three objects with BIT_AFTER |
        /// BIT_FINISH_SNAPSHOT, the first call gets COMPONENT_ARRAY | AFTER | START_RECORD, the
        /// second COMPONENT_ARRAY | AFTER, and the third adds FINISH_RECORD | FINISH_SNAPSHOT. A
        /// single object gets the start and finish bits together; an empty list records nothing.
        /// </summary>
        public void RecordSelection(List<LevelEditorPlaceableObject> objs, int options)
        {
            for (int i = 0; i < objs.Count; i++)
            {
                LevelEditorPlaceableObject obj = objs[i];
                bool add_node = (i == 0);
                bool finish_record = (objs.Count - 1 == i);

                RecordSelection(obj, BIT_COMPONENT_ARRAY | (options & (BIT_BEFORE | BIT_AFTER)) | (add_node ? BIT_START_RECORD : 0) | (finish_record ? ((options & BIT_FINISH_SNAPSHOT) | BIT_FINISH_RECORD) : 0));
            }
		}
        
        /// <summary>
        /// Cuts every snapshot from _position onward at once (and the undo list's entries for them), then waits for any running inner
        /// restore before disposing them one per frame, and finally purges pooled objects no longer
        /// referenced by largeRecords.
        /// </summary>
        IEnumerator RemoveHistory()
		{ 
			// The removed range is copied first, so its snapshots can still be disposed after the
			// list shrinks.
			List<LevelEditorSnapshotItem> culled = new List<LevelEditorSnapshotItem>(_historyList.GetRange(_position, _historyList.Count - _position));
            _historyList.RemoveRange(_position, _historyList.Count - _position);
            _undoScreen.RemoveRecords(_position);

            while (_internalRestorationCoroutine != null)
            {
                yield return Helpers.SafeWaitForEndOfFrame();
            }
            
            yield return null;
            for (int i = 0; i < culled.Count; i++)
            {
                culled[i].Dispose();
                yield return null;
            }

	        // Iterates over a copy of the pool because PurgeObject removes entries from it; only
	        // objects no longer found in largeRecords are purged.
	        foreach (LevelEditorPlaceableObject lepo in new List<LevelEditorPlaceableObject>(_disabledObjectPool.Values))
	        {
		        if (!CheckForObjectInHistory(lepo))
		        {
			        PurgeObject(lepo);
		        }
	        }
        }

        /// <summary>
        /// Walks every snapshot one per frame, asking each to delete its objects with the disposal
        /// limit; the live Count check picks up any change to the list while the routine runs.
        /// </summary>
        public IEnumerator TrimHistory()
        {
            yield return null;
            for (int i = 0; i < _historyList.Count; i++)
            {
                _historyList[i].DeleteObjects(disposalLimit);
                yield return null;
            }
        }

		/*
			CurrentAction is the snapshot inside which all changes are recorded.
		*/
        private void GetWritableRecord(int options, LevelEditorPlaceableObject lepo, RecordType type, out UGCChangeDataSchema schema)
        {
            // Returns through schema the change schema that this call writes into: a new change
            // when START_RECORD is set or nothing is being recorded, otherwise the last change of
            // the current snapshot, which also gains the object reference.
            bool add_node = (options & BIT_START_RECORD) != 0;
            if ((options & BIT_NO_REFERENCE) != 0)
            {
                lepo = null;
            }

            LevelEditorChange change = null;

            // With no action in progress a new snapshot is started even without START_RECORD; the
            // assert flags that case.
            if (add_node || _currentAction == null)
            {
                GDbg.assert(add_node, "Add node is false when adding a node to a recording and action." );
                schema = new UGCChangeDataSchema();
                _currentRecordType = type;
                // Only the after-location cache is reset per change; before locations persist
                // across the whole snapshot, so the earliest position of each object wins.
                _afterLocationList.Clear();

                if (_currentAction == null)
                {
                    // The snapshot stores _position at its start as HistoryPosition; AddToHistory
                    // compares it with the history count to cut the redo branch.
                    _currentAction = new LevelEditorSnapshotItem(lepo, schema, _position);
                }
                else
                {
                    // Later START_RECORD calls add a further change with its own schema to the
                    // same snapshot.
                    _currentAction.changes.Add(new LevelEditorChange(schema, lepo));
                }
            }
            else
            {
                change = _currentAction.changes[_currentAction.changes.Count - 1];
                schema = change.schema;
                // The object is added to the existing change, so one change can list several
                // objects.
                change.AddLEPO(lepo);
                if (_currentRecordType == RecordType.Unset)
                {
                    _currentRecordType = type;
                }
            }
        }
        
        /// <summary>
        /// Returns the Before side when BIT_BEFORE is set and the After side otherwise, creating it
        /// unless createIfNull is false; with createIfNull false a missing side comes back as null.
        /// </summary>
        private UGCObjectDataSchema GetDetailsNode(UGCChangeDataSchema schema, int options, bool createIfNull = true)
        {
            if ((options & BIT_BEFORE) != 0)
            {
                if (schema.Before == null & createIfNull)
                {
                    schema.Before = new UGCObjectDataSchema();
                }
                return schema.Before;
            }
            else
            {
                if (schema.After == null & createIfNull)
                {
                    schema.After = new UGCObjectDataSchema();
                }
                return schema.After;
            }
        }
        
        /// <summary>
        /// Replaces the chosen side outright, using the same BIT_BEFORE rule as GetDetailsNode.
        /// </summary>
        private void SetDetailsNode(UGCChangeDataSchema schema, UGCObjectDataSchema detailSchema, int options)
        {
            if ((options & BIT_BEFORE) != 0)
            {
                schema.Before = detailSchema;
            }
            else
            {
                schema.After = detailSchema;
            }
        }

        
        
        /// <summary>
        /// Either finishing bit appends the record type, and only FINISH_SNAPSHOT goes on to
        /// commit. The assert catches a finish that comes before any type was set.
        /// </summary>
        private void FinishRecord(int options)
        {
            if ((options & (BIT_FINISH_RECORD | BIT_FINISH_SNAPSHOT)) != 0)
            {
                GDbg.assert(_currentRecordType != RecordType.Unset, "Record Type Unset");
                _currentChain.Add(_currentRecordType);
                
                if ((options & (BIT_FINISH_SNAPSHOT)) != 0)
                {
                    ProcessHistoryListing(options);
                }
            }
        }

        /// <summary>
        /// Caches one world position per guid for the snapshot's before or after location; calls
        /// with NO_REFERENCE store nothing.
        /// </summary>
        private void AddToLocationCache(LevelEditorPlaceableObject lepo, int options)
        {
            if ((options & BIT_NO_REFERENCE) != 0)
            {
                
            }
            else
            {
                LevelEditorManager manager = LevelEditorManager.Instance;
                
                // For grouped objects whose children changed, the currently selected object is
                // cached in place of the passed one when there is a selection.
                if (LevelEditorPlaceableObject.GroupType.None != lepo.ObjectGroupType && (options & BIT_CHILDREN_CHANGED) != 0)
                {
                    if (manager.SelectedObject.IsNotNull())
                    {
                        lepo = manager.SelectedObject;
                    }
                }
                
                if ((options & BIT_BEFORE) != 0)  //Store Before
                {
                    Vector3 position = lepo.transform.position;
                    // The before position is the reticle's, except when centred selection is on
                    // and the record is not a resize; in that case the object's own position is
                    // kept.
                    if (!manager.GetAdvancedConfig().CentreSelectOn || _currentRecordType == RecordType.Resized) //Resized check, because we only really have to worry about centered selection on regular transforms.
                    {
                        position = manager.GetReticleGameObject().transform.position;
                    }

                    // Keeping only the first entry means undo returns to the object's earliest
                    // position in the snapshot.
                    if (!_beforeLocationList.ContainsKey(lepo.GetGuid()))
                    {
                        _beforeLocationList[lepo.GetGuid()] = position;
                    }
                }
                else //Store After
                {
                    if (!_afterLocationList.ContainsKey(lepo.GetGuid()))
                    {
                        _afterLocationList[lepo.GetGuid()] = lepo.transform.position;
                    }
                }
            }
        }

        /// <summary>
        /// Camera target for an undo. On a cancel it averages the cached before positions, or else
        /// uses the first live object of the final change, or else the reticle.
        /// </summary>
        public Vector3 GetUndoRestoreLocation(int index)
        {
            if (_cancelledCurrentAction)
            {
                LevelEditorPlaceableObject lepo = getFirstLEPO(CurrentSnapshot.FinalChange.placeableObjects);

                if (lepo.IsNotNull())
                {
                    return _beforeLocationList.Count > 0 ? DetermineLocation(_beforeLocationList) : lepo.transform.position;
                }

                return LevelEditorManager.Instance.GetReticleGameObject().transform.position;
            }
            else
            {
                if (index < 0 || index >= _historyList.Count)
                {
                    GDbg.DebugLogError($"index for _historyList enquiry was {index} out of {_historyList.Count} for Undo Location. Using reticle location.");
                    return LevelEditorManager.Instance.GetReticleGameObject().transform.position;
                }
                // Undo passes the lowest index it will reverse. For example, going from _position
                // 5 to toIndex 4 reverses _historyList[4], so that snapshot's before location is
                // used; a zero vector is treated as unset and falls back to its after location.
                LevelEditorSnapshotItem toAction = _historyList[index];

                return toAction.beforeLocation != Vector3.zero ? toAction.beforeLocation : toAction.afterLocation;
            }
        }

        /// <summary>
        /// Camera target for a redo; valid indices run from 1 to the history count because index -
        /// 1 is read. Redoing from _position 2 to 4 last restores _historyList[3], whose after
        /// location is preferred, with a fallback to the before location when it is the zero
        /// vector.
        /// </summary>
        public Vector3 GetRedoRestoreLocation(int index)
        {
            if (index < 1 || index > _historyList.Count)
            {
                GDbg.DebugLogError($"index for _historyList enquiry was {index} out of {_historyList.Count} for Redo Location. Using reticle location.");
                return LevelEditorManager.Instance.GetReticleGameObject().transform.position;
            }
            LevelEditorSnapshotItem toAction = _historyList[index - 1];

			return toAction.afterLocation != Vector3.zero ? toAction.afterLocation : toAction.beforeLocation;
		}

        /// <summary>
        /// Animates the camera over UndoLerpTime when AnimateUndoRedo is on; otherwise it places
        /// the camera directly and applies the transforms at once.
        /// </summary>
        private void MoveCamera(Vector3 location)
        {
            if (LevelEditorManager.Instance.GetAdvancedConfig().AnimateUndoRedo)
            {
                _cameraController.SetFocusPosition(location, LevelEditorManager.Instance.UndoLerpTime);
            }
            else
            {
                _cameraController.transform.position = location;
                _cameraController.ApplyTransforms();
            }
        }

		/// <summary>
		/// A normal undo or redo always moves the camera; a cancel moves it only when the current
		/// change has a Before side to go back to.
		/// </summary>
		private bool ShouldLerp()
		{
			if (!_cancelledCurrentAction)
			{
				return true;
			}
			else
			{
				return CurrentChange.schema.Before != null;
			}
		}

        /// <summary>
        /// The location is resolved even when no move follows.
        /// </summary>
        private void CheckUpdater(int toIndex, GetRestoreLocation locationFunction)
        {
            Vector3 location = locationFunction(toIndex);
            if (ShouldLerp())
            {
                MoveCamera(location);
            }
		}
        
        /// <summary>
        /// Adds the routine to the queue and starts it only when it is the sole entry; otherwise
        /// CheckForCoroutines starts it after the routines ahead of it finish.
        /// </summary>
        private void KickOffCoroutine(IEnumerator routine)
        {
            _mainRestorationCoroutines.Add(routine);
            if (_mainRestorationCoroutines.Count == 1)
            {
                AsyncFileHelper.Instance.StartCoroutine(routine);
            }
        }
        
        /// <summary>
        /// Called at the end of each Undo and Redo: it waits out any inner step, removes the
        /// finished head from the queue and starts the next routine. The head is the routine that
        /// just finished, because only the head is ever running.
        /// </summary>
        private IEnumerator CheckForCoroutines()
        {   
            while(_internalRestorationCoroutine!=null)
            {
                yield return Helpers.SafeWaitForEndOfFrame();
            }

            _mainRestorationCoroutines.RemoveAt(0);

            if (_mainRestorationCoroutines.Count > 0)
            {
                AsyncFileHelper.Instance.StartCoroutine(_mainRestorationCoroutines[0]);
            }
        }

        /// <summary>
        /// A normal undo with a negative toIndex becomes one step back to _position - 1, while a
        /// cancel keeps toIndex as given. The undo sound plays only for normal undos.
        /// </summary>
        public void CallUndo(bool current, int toIndex, bool userPerformedUndo)
        {
            _userPerformedUndoRedo = userPerformedUndo;
            _cameraController.StopLerp();
            if (!current && toIndex < 0)
            {
                toIndex = _position - 1;
            }

            _cancelledCurrentAction = current;
            KickOffCoroutine(Undo(current: current, toIndex: toIndex));
			if (!current)
            {
                AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorUndo, Vector3.zero);
            }
        }

	#region Undo/Redo Code
        /// <summary>
        /// Reverses snapshots from the top down until _position reaches toIndex, or reverses the
        /// in-progress snapshot once when cancelling, then runs the epilogue, resets the cancel
        /// state and pops the queue.
        /// </summary>
        private IEnumerator Undo(bool current, int toIndex)
        {
            // The camera starts moving before any object is restored.
            CheckUpdater(toIndex, GetUndoRestoreLocation);

            // For example, _position 5 and toIndex 2 give a span of 3, so the undo counts as
            // large; a span of 1 does not.
            _lotsOfRecords = ((Math.Abs(toIndex - _position) > 1));
            _cancelledCurrentAction = current;

            // Built before anything is reversed, because it reads the chain and the snapshot as
            // they were recorded.
            _filterationChanges = GetChangedSnapshot();

            // The do-while reverses at least one snapshot even if _position is already at or below
            // toIndex.
            do
            {
                while (_internalRestorationCoroutine != null)
                {
                    yield return Helpers.SafeWaitForEndOfFrame();
                }

                ReverseCurrentSnapshot();
                // After more than four fresh instantiations the loop gives up the frame once.
                if (CheckExpensiveObjectOperations())
                {
                    yield return null;
                }

                // A cancel runs the loop body once: it either re-applies the parameter-only copy
                // and keeps it, or discards the in-progress snapshot.
                if (_cancelledCurrentAction)
                {
                    if (_filterationChanges != null)
                    {
                        ApplyChangedSnapshot(_filterationChanges);
                        break;
                    }

                    if (_currentChain.Contains(RecordType.Created))
                    {
                        LevelEditorManager.Instance.PlayPoofVFXatReticle();
                    }
                    AsyncFileHelper.Instance.StartCoroutine(RemoveHistory());  // Has to happen after undo as there must be an object to remove.
                    // ClearLists disposes the in-progress action and empties the chain and the
                    // location caches.
                    ClearLists();
                    break;
                }
                else
                {
                    // Decrementing after the reverse makes the next pass read the snapshot below.
                    _position--;
                }
            } while (_position > toIndex);

            // Post-processing runs once per undo, after every snapshot has been reversed, rather
            // than once per snapshot.
            UndoRedoEpilogue();
            _cancelledCurrentAction = false;
            _filterationChanges = null;
            _itemPosition = 0;

            // Started as its own coroutine so the queue advances only after any inner step
            // finishes.
            AsyncFileHelper.Instance.StartCoroutine(CheckForCoroutines());
            
            LevelEditorManager.Instance.CostManager.RecalcBuildCosts();
        }
        
        /// <summary>
        /// Restores every change of the current snapshot from last to first, sending Before as the
        /// target and After as the other side; _itemPosition ends at -1, so callers reset it.
        /// </summary>
        private void ReverseCurrentSnapshot()
        {
            _itemPosition = CurrentSnapshot.changes.Count - 1;
            for (; _itemPosition >= 0; _itemPosition--) //Go through list in reverse to undo
            {
                RestoreRecord(CurrentChange.schema.Before, CurrentChange.schema.After); //Send undo version
            }
        }
        
        /// <summary>
        /// Only -1 and values above the history count become a single step to _position + 1. The
        /// redo sound and the cost recalculation happen here during the call, independent of the
        /// coroutine's progress.
        /// </summary>
        public void CallRedo(int toIndex, bool userPerformedRedo)
        {
            _userPerformedUndoRedo = userPerformedRedo;
            _cameraController.StopLerp();
            if (toIndex == -1 || toIndex > _historyList.Count)
            {
                toIndex = _position + 1;
            }
            
            KickOffCoroutine(Redo(toIndex));

            AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorRedo, Vector3.zero);
            
            LevelEditorManager.Instance.CostManager.RecalcBuildCosts();
        }
        
        /// <summary>
        /// Restores the changes from first to last, with After as the target and Before as the
        /// other side, mirroring ReverseCurrentSnapshot.
        /// </summary>
        private void RestoreCurrentSnapshot()
        {
            _itemPosition = 0;
            for (; _itemPosition < CurrentSnapshot.changes.Count; _itemPosition++) //Go through list to perform (creates, deletes, whatever)
            {
                RestoreRecord(CurrentChange.schema.After, CurrentChange.schema.Before); //Sends do version
            }
        }

        /// <summary>
        /// Advances _position one snapshot at a time and restores each snapshot until _position
        /// reaches toIndex.
        /// </summary>
        private IEnumerator Redo(int toIndex)
        {
            CheckUpdater(toIndex, GetRedoRestoreLocation);
            _lotsOfRecords = ((Math.Abs(toIndex - _position) > 1));

            do
            {
                while(_internalRestorationCoroutine!=null)
                {
                    yield return Helpers.SafeWaitForEndOfFrame();
                }
                // Incrementing first makes CurrentSnapshot, which reads _position - 1, point at
                // the next unapplied snapshot; from _position 2 to toIndex 4 it restores indices 2
                // and 3.
                _position++;

                RestoreCurrentSnapshot();

				if (CheckExpensiveObjectOperations())
				{
					yield return null;
				}
            } while (_position < toIndex);

            UndoRedoEpilogue();

            _itemPosition = 0; //Number of changes within a single record (eg existing to target, crop etc)

            AsyncFileHelper.Instance.StartCoroutine(CheckForCoroutines());
        }
		#endregion Undo/Redo Code

        /// <summary>
        /// A side with a Components list is restored by InstantiateFromArray as the inner
        /// coroutine; true tells the caller to skip its single-object path.
        /// </summary>
        private bool CheckArray(UGCObjectDataSchema schema)
        {
            if (schema.Components != null)
            {
                _internalRestorationCoroutine = InstantiateFromArray(schema);
                AsyncFileHelper.Instance.StartCoroutine(_internalRestorationCoroutine);

                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Applies detailSchema, the side being restored to, for the change at _itemPosition, with
        /// otherSchema as the side being left. Depending on which sides exist, it recreates the
        /// object, reloads it in place, toggles selection or disables objects.
        /// </summary>
        private void RestoreRecord(UGCObjectDataSchema detailSchema, UGCObjectDataSchema otherSchema)
        {
            LevelEditorSnapshotItem item = CurrentSnapshot;
            LevelEditorChange change = CurrentChange;

            // Special case with handling for the delete fillet record type.
            // This record only has a 'Delete Fillet' parameter, which digs that specific fillet out of the level.
            if (change.schema.DeleteFillet != null)
            {
                RestoreDeleteFilletRecord(otherSchema, change, change.schema.DeleteFillet);
            }
            else
            {
                // MultiSelect changes act only while the editor is in a multi-select reticle mode;
                // otherwise they are skipped.
                bool multiselectMode = InMultiSelectMode;
                bool multiselect = change.schema.MultiSelect;

                Guid firstLEPOGuid = change.getFirstGuid(); //snaps can be composed of multiple objects.
                // When cancelling, a change whose target side exists but whose other side does
                // not, outside multi-select, means an object removed during the current action
                // must come back.
                if (_cancelledCurrentAction && detailSchema != null && otherSchema == null && !multiselectMode) //reversing the current - add a recreation node to the current chain.
                {
                    // A lost reference is rebuilt from the node, through the array path when the
                    // node holds components.
                    if (change.placeableObjects[firstLEPOGuid].IsNull())
                    {
                        if (!CheckArray(detailSchema))
                        {
                            InstantiateFromNode(detailSchema);
                        }
                    }
                    else
                    {
                        if (change.schema.ChildrenChanged)
                        {
                            // Passing the target node as both sides makes DeleteAndReinstate
                            // remove and rebuild the object under the same GUID.
                            DeleteAndReinstate(detailSchema, detailSchema);    //hold off re-setting the parameters until coming back down the chain.
                        }
                        else
                        {
                            // Otherwise the live object is reloaded in place, and its connected
                            // wall items, post-load setup, placement and fillet snapshot are
                            // refreshed.
                            if (CheckArray(detailSchema))
                            {
                                return;
                            }
                            LevelLoader.LoadObjectFromNode(detailSchema, change.placeableObjects[firstLEPOGuid].gameObject, levelLoading: false, skipWalls: false, includeIDs: true);
                            LevelEditorPlaceableObject wall = change.placeableObjects[firstLEPOGuid];
                            LevelEditorWallController.UpdateConnectedWallItems(wall);
                            LevelLoader.ConfigureIndividualObjectPostLoad(change.placeableObjects[firstLEPOGuid].gameObject, null, detailSchema);
                            change.placeableObjects[firstLEPOGuid].PlaceObject();
                            AddToDeferredFilletSnapshots(detailSchema);
                        }
                    }
                }
                else if (detailSchema != null)
                {
                    // Outside the cancel case, a present target side either re-selects the objects
                    // (MultiSelect changes, only in a multi-select mode) or restores the object
                    // itself.
                    if (multiselect)
                    {
                        if (multiselectMode)
                        {
                            ChangeSomeSelections(change, LevelEditorManager.Instance.GetMultiselectHandler().AddToSelection, false);
                        }
                    }
                    else
                    {
                        if (CheckArray(detailSchema))
                        {
                            return;
                        }

                        // No other side means the object did not exist before this step, so it is
                        // created from the node.
                        if (otherSchema == null)
                        {
                            InstantiateFromNode(detailSchema);
                        }
                        else
                        {
				            // The target node's GUID becomes the lookup key, because the two sides
				            // can name different objects.
				            GDbg.assert(detailSchema.GUID != null, "LevelEditorRecordChanges.RestoreRecord() - detailSchema.GUID is null");
				            firstLEPOGuid = detailSchema.GUID ?? default;
                            // The object is rebuilt rather than reloaded when ungrouped sides have
                            // different GUIDs, when the trigger count changed, when a two-object
                            // change switches between group and single object, or when the change
                            // touched children.
                            bool hasPrefabChanged = HasPrefabChanged(detailSchema, otherSchema);
                            hasPrefabChanged = hasPrefabChanged || HasTriggerChanged(detailSchema, otherSchema);
                            hasPrefabChanged = hasPrefabChanged || IsGroupPrefabToSingleObject(change, detailSchema, otherSchema);
                            hasPrefabChanged = hasPrefabChanged || change.schema.ChildrenChanged;

                            if (hasPrefabChanged)
                            {
                                DeleteAndReinstate(detailSchema, otherSchema);
                            }
                            else
                            {
					            LevelEditorPlaceableObject placeable = change.placeableObjects[firstLEPOGuid];
					            if (placeable.IsNotNull())
					            {
						            LevelLoader.LoadObjectFromNode(detailSchema, placeable.gameObject, levelLoading: false, skipWalls: false, includeIDs: true);
					            }
                            }
                        }

			            // The object is looked up again because the branches above may have
			            // replaced it; the live object is configured, queued for fillet collision
			            // checks and placed, and its fillet snapshot is deferred.
			            LevelEditorPlaceableObject lepo = change.placeableObjects[firstLEPOGuid];
			            if (lepo.IsNotNull())
			            {
				            LevelLoader.ConfigureIndividualObjectPostLoad(lepo, null, detailSchema);
				            AddToCheckForCollidingFillets(lepo);
				            lepo.PlaceObject();
				            AddToDeferredFilletSnapshots(detailSchema);
			            }
                    }
                }
                else if ((otherSchema != null) && multiselect)
                {
                    // Only the other side exists for a selection change, so restore unselects the
                    // objects.
                    if (multiselectMode)
                    {
                        ChangeSomeSelections(change, LevelEditorManager.Instance.GetMultiselectHandler().RemoveFromSelection, true); // Unselect codepath
                    }
                }
                else if (change.placeableObjects != null)
                {
                    // With no target side and no selection flag, the objects must not exist after
                    // this step, so an inner coroutine disables them.
                    _internalRestorationCoroutine = DisableObjects(change);
                    // Clearing this flag before DisableObjects runs means it plays wall
                    // animations, and it also plays delete VFX and SFX unless many records are
                    // being restored.
                    _userPerformedUndoRedo = false;
                    AsyncFileHelper.Instance.StartCoroutine(_internalRestorationCoroutine); //Need the last else to stop it checking when NodeA is array and NodeB isn't.
                }
            }
        }

        /// <summary>
        /// Handles changes that carry a DeleteFillet schema: a missing other side recreates the
        /// fillet from the stored schema; otherwise the fillet object named by the other side's
        /// GUID is looked up in the change and deleted. A missing GUID, a missing object or a
        /// non-fillet only raises asserts.
        /// </summary>
        private static void RestoreDeleteFilletRecord(UGCObjectDataSchema otherSchema, LevelEditorChange change, UGCDeleteFilletSchema deleteFilletSchema)
        {
            // 'otherSchema' will be null if we're undoing an Undo. (i.e. redoing).
            if (otherSchema == null)
            {
                LevelEditorFillet.UndoDeleteFromSchema(deleteFilletSchema);
            }
            else if (otherSchema.GUID != null)
            {
                LevelEditorPlaceableObject filletPlaceableObject = change.placeableObjects[otherSchema.GUID.Value];
                if (filletPlaceableObject.IsNotNull())
                {
                    // Delete the fillet from the UndoDeleteFilletSchema we parsed in earlier.
                    // Calling Delete() on a fillet instance 'consumes' the fillet instance and remove it from the layer.
                    if (LevelEditorFillet.AsFillet(filletPlaceableObject, out LevelEditorFillet fillet))
                    {
                        fillet.Delete();
                    }
                    else
                    {
                        GDbg.assert(false, "LevelEditorRecordChanges.RestoreDeleteFilletRecord() - fillet is null during REDO deleteFillet");
                    }
                }
                else
                {
                    GDbg.assert(false, "LevelEditorRecordChanges.RestoreDeleteFilletRecord() - filletPlaceableObject is null during REDO deleteFillet");
                }
            }
            else
            {
                GDbg.assert(false, "LevelEditorRecordChanges.RestoreDeleteFilletRecord() - otherSchema.GUID is null during REDO deleteFillet");
            }
        }

        /// <summary>
        /// Removes every live object of a change. It has no yield return, so starting it runs it to
        /// completion at once, and every exit path clears _internalRestorationCoroutine so the
        /// waiting loops continue.
        /// </summary>
        private IEnumerator DisableObjects(LevelEditorChange change)
        {
            int wallCount = 0;
            foreach (LevelEditorPlaceableObject subject in change.placeableObjects.Values)
            {
                if (subject.IsNull())
                {
                    continue;
                }

                switch (subject.ObjectSemantic)
                {
                    case LevelEditorPlaceableObject.Semantic.Wall_Segment:
                        //Should not be destroyed
                        //Only removed from WallItems
                        LevelEditorWallController.RemoveWallItem(subject, shouldRecord: true, doRemove: true, doAnims: !_userPerformedUndoRedo);
                        // Once any wall item has been seen, later ordinary objects in the same
                        // change are left alone: for [segment, crate] the crate stays, while for
                        // [crate, segment] it is disabled. The order follows the dictionary's
                        // enumeration.
                        wallCount++;
                        break;
                    case LevelEditorPlaceableObject.Semantic.Wall_Pillar:
                        // When cancelling, a pillar is detached without removal and purged, and
                        // the coroutine ends, leaving the remaining objects of the change
                        // untouched.
                        if (_cancelledCurrentAction)
                        {
                            LevelEditorWallController.RemoveWallItem(subject, shouldRecord: true, doRemove: false, doAnims: !_userPerformedUndoRedo);
                            PurgeObject(subject);

                            _internalRestorationCoroutine = null;
                            yield break;
                        }
                        wallCount++;
                        break;
                    default:
                        if (wallCount == 0)
                        {
                            LevelEditorManager.Instance.DisableObject(subject, resized: false, displayDeleteVFX: (!_userPerformedUndoRedo && (!_lotsOfRecords)), playSFX: (!_userPerformedUndoRedo && (!_lotsOfRecords)));
                            // On a cancel the disabled object is also purged and destroyed,
                            // because the snapshot holding it is discarded.
                            if (_cancelledCurrentAction)
                            {
                                PurgeObject(subject);
                            }
                        }
                        break;
                }
            }
            _internalRestorationCoroutine = null;
            yield break;
        }
        
        /// <summary>
        /// Objects restored during the current undo or redo; RemoveCollidingFilletsPostUndoRedo
        /// checks them in the epilogue and empties the set.
        /// </summary>
        private readonly HashSet<LevelEditorPlaceableObject> _checkForCollidingFillets = new HashSet<LevelEditorPlaceableObject>();

        /// <summary>
        /// Lazily yields each other placeable whose colliders actually penetrate one of this
        /// object's own colliders, each at most once, skipping the object itself and its direct
        /// children. A broad overlap query around the collider bounds picks the candidates first.
        /// </summary>
        private IEnumerator<LevelEditorPlaceableObject> FindColliders(LevelEditorPlaceableObject lepo)
        {
            // Grouped objects are tested with their group collider set.
            IEnumerable<LevelEditorObjectCollider> lepoObjectColliders = lepo.ObjectGroupType == LevelEditorPlaceableObject.GroupType.None
                                                                                ? lepo.ObjectColliders
                                                                                : lepo.ObjectCollidersWhenGroup;
                                                                                
            if (lepoObjectColliders.IsNullOrEmpty())
            {
                yield break;
            }
            
            int numColliders = -1;
            Transform placeableTransform = lepo.transform;
            Bounds bounds = lepo.ColliderBounds;
            Matrix4x4 localToWorldMatrix = placeableTransform.localToWorldMatrix;

            // NOTE: Certain objects cannot use SphereOverlap, and thus require BoxOverlap.
            //       This determines whether the objected should be boxcast/spherecast.
            bool useBoxCast = LevelEditorSnappableBase.ShouldUseBoxCast(lepo.ColliderBounds.size);

            Vector3 overlapSpherePos = localToWorldMatrix.MultiplyPoint(bounds.center);
            // The sphere radius is the world-space length of the bounds extents, which is half the
            // box diagonal, so the sphere encloses the bounds; a box query is used instead when
            // ShouldUseBoxCast says so.
            float radius = useBoxCast ? 0 : localToWorldMatrix.MultiplyVector(bounds.extents).magnitude;
            Vector3 boxSize = useBoxCast ? LevelEditorSnappableBase.ExpandedWorldSpaceAxisAlignedBounds(lepo.transform, lepo.ColliderBounds, 0).size : Vector3.one;

            // numColliders starts at -1, so the first pass never grows the buffer. A query that
            // fills every slot may have missed hits, so the buffer grows by eight and the query
            // repeats: 32 hits in 32 slots retries with 40 slots, and 35 hits there ends the loop.
            do
            {
                if (numColliders == _validColliders.Length)
                {
                    _validColliders = new Collider[_validColliders.Length + _ColliderResultsGrowRate];
                }

                // Account for the case where the object height is less than 2
                numColliders = useBoxCast
                                    ? Physics.OverlapBoxNonAlloc(overlapSpherePos, boxSize, _validColliders)
                                    : Physics.OverlapSphereNonAlloc(overlapSpherePos, radius, _validColliders);
            }
            while (numColliders >= _validColliders.Length);

            if (numColliders <= 0)
            {
                yield break;
            }

            HashSet<LevelEditorPlaceableObject>  alreadyFound = new HashSet<LevelEditorPlaceableObject>();
            for (int i = 0; i < numColliders; i++)
            {
                Collider otherCollider = _validColliders[i];
                LevelEditorPlaceableObject other = LevelEditorPlaceableObject.LookupFromCollider(otherCollider);

                if (other.IsNotNull() && other != lepo)
                {
                    // Children of this object are not reported as collisions with it.
                    if (other.ParentObject.IsNotNull() && lepo == other.ParentObject)
                    {
                        continue;
                    }
                    // A composite can contribute several colliders, so each placeable is tested
                    // and yielded only once.
                    if (!alreadyFound.Contains(other)) //we can hit multiple colliders on this in the event of composites.
                    {
                        bool found = false;
                        foreach (LevelEditorObjectCollider lepoObjectCollider in lepoObjectColliders)
                        {
                            // After a hit, the remaining collider groups are skipped for this
                            // candidate.
                            if (found || lepoObjectCollider.IsNull() || (lepoObjectCollider.OwnColliders == null)) continue;

                            foreach (Collider ownCollider in lepoObjectCollider.OwnColliders)
                            {
                                if (ownCollider.IsNull()) continue;

                                // ComputePenetration uses each collider's current world pose; true
                                // means the two colliders overlap.
                                if (Physics.ComputePenetration(ownCollider, ownCollider.transform.position, ownCollider.transform.rotation, otherCollider, otherCollider.transform.position, otherCollider.transform.rotation, out Vector3 _, out float __))
                                {
                                    yield return other;

                                    alreadyFound.Add(other);
                                    found = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void AddToCheckForCollidingFillets(LevelEditorPlaceableObject lepo)
        {
            _checkForCollidingFillets.Add(lepo);
        }

        /// <summary>
        /// Skips objects that were destroyed or are no longer registered with LevelIO, then clears
        /// the set for the next restore.
        /// </summary>
        private void RemoveCollidingFilletsPostUndoRedo()
        {
		    foreach (LevelEditorPlaceableObject placeableObject in _checkForCollidingFillets)
		    {
                if (placeableObject.IsNull() || !LevelIO.IsObjectRegistered(placeableObject)) continue;		      
                RemoveCollidingFilletsPostRestore(placeableObject);
		    }
            
		    _checkForCollidingFillets.Clear();
        }

        /// <summary>
        /// Removes fillets that overlap a restored non-fillet object, except fillets that join that
        /// object to another piece.
        /// </summary>
        private void RemoveCollidingFilletsPostRestore(LevelEditorPlaceableObject lepo)
        {
            if (lepo.IsAFillet)
            {
                return;
            }

            using (IEnumerator<LevelEditorPlaceableObject> colliders = FindColliders(lepo))
            {
                while (colliders.MoveNext())
                {
                    LevelEditorPlaceableObject other = colliders.Current;
                    if (other.IsNotNull() &&
                        LevelEditorFillet.AsFillet(other, out LevelEditorFillet fillet))
                    {
                        // Ignore the snap if the case being tested happens to be
                        // between the two connecting pieces
                        if (fillet.PlaceableA != lepo && fillet.PlaceableB != lepo)
                        {
                            LevelEditorFillet.RemoveFillet(fillet);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Static set of placeables whose fillets need syncing after a restore; null objects are
        /// never added, and the set is emptied after each epilogue.
        /// </summary>
        private static readonly HashSet<LevelEditorPlaceableObject> _deferredFilletUpdates = new HashSet<LevelEditorPlaceableObject>();
        public static void AddToDeferredFilletUpdates(LevelEditorPlaceableObject placeableObject)
        {
            if (placeableObject.IsNotNull())
            {
                _deferredFilletUpdates.Add(placeableObject);
            }
        }
        /// <summary>
        /// Syncs fillet transforms before culling invalid fillets, so the cull sees the final
        /// positions.
        /// </summary>
        private static void ApplyDeferredFilletUpdates()
        {
            if (!_deferredFilletUpdates.IsNullOrEmpty())
            {
                foreach (LevelEditorPlaceableObject lepo in _deferredFilletUpdates)
                {
                    if (lepo.IsNotNull())
                    {
                        LevelEditorFillet.SyncTransforms(lepo);
                        LevelEditorFillet.CullInvalidFilletsForPlaceable(lepo);
                    }
                }
                _deferredFilletUpdates.Clear();
            }
        }

        /// <summary>
        /// Static list of fillet snapshots collected during a restore; null entries from nodes
        /// without a snapshot are kept here and skipped on restore.
        /// </summary>
        private static readonly List<UGCFilletSnapshotSchema[]> _deferredFilletSnapshots = new List<UGCFilletSnapshotSchema[]>(capacity: 4);
        private static void RestoreFilletSnapshots()
        {
            foreach (UGCFilletSnapshotSchema[] schema in _deferredFilletSnapshots)
            {
                if (schema != null)
                {
                    LevelEditorFillet.RestoreSnapshot(schema);
                }
            }
            _deferredFilletSnapshots.Clear();
        }

        private void AddToDeferredFilletSnapshots(UGCObjectDataSchema dataSchema)
        {
            if (dataSchema != null)
            {
                _deferredFilletSnapshots.Add(dataSchema.FilletSnapshot);
            }
        }

        private void AddToDeferredFilletSnapshots(IEnumerable<UGCObjectDataSchema> dataSchemas)
        {
            if (dataSchemas != null)
            {
                foreach(UGCObjectDataSchema dataSchema in dataSchemas)
                {
                    AddToDeferredFilletSnapshots(dataSchema);
                }
            }
        }

        private void ApplyPostUndoRedoFilletOperations()
        {
            // Ensure all the fillets are transformed correctly.
            ApplyDeferredFilletUpdates();

            // Added restoration of fillets post undo/redo.
            RestoreFilletSnapshots();

            // Remove any fillets that might have ended up colliding with snaps
            // after the undo/redo operations have occurred.
            RemoveCollidingFilletsPostUndoRedo();
        }

		/// <summary>
		/// Physics.SyncTransforms runs first so the overlap queries in the fillet pass see the
		/// positions set by the restore; deferred snapping runs last.
		/// </summary>
		private void UndoRedoEpilogue()
		{
			Physics.SyncTransforms();
			ApplyPostUndoRedoFilletOperations();
			LevelLoader.ApplyDeferredSnapping();
		}

		/// <summary>
		/// Determines if the selected item is being moved by a predetermined delta and then sets it back to 
		/// its original location.
		/// </summary>
		private LevelEditorSnapshotItem GetChangedSnapshot()
		{
			// Only a cancel of an affordable action whose chain has both a parameter edit and a
			// transform, and no creation, is filtered; anything else returns null and is discarded
			// normally.
			if (!LevelEditorManager.Instance.CanAffordObjectCost(0) ||
				!_cancelledCurrentAction ||
				!_currentChain.Contains(RecordType.EditedParameters) ||
				!_currentChain.Contains(RecordType.Transformed) ||
				_currentChain.Contains(RecordType.Created)) // Edited Parameters on rotation only will still trigger
			{
				return null;
			}
			// The copy needs at least the transform change and one parameter change.
			if (CurrentSnapshot.changes.Count < 2)
			{
				GDbg.DebugLogError("Change count is <2 when filtering the snapshot.");
				return null;
			}
			// Make a modified version of a change.
			LevelEditorSnapshotItem newItem = new LevelEditorSnapshotItem(null, null, CurrentSnapshot.HistoryPosition);

			// Just take parameter parts of the change.
			for (int i = 0; i < _currentChain.Count; i++)
			{
				// Chain and changes share indices, so each EditedParameters entry picks the change
				// at the same index. The changes are added by reference, so the rewrites below
				// also alter the schemas held by the current snapshot.
				if (_currentChain[i] == RecordType.EditedParameters)
				{
					newItem.changes.Add(CurrentSnapshot.changes[i]);
				}
			}

			// The pose to keep is the Before side of the first change, which is where the object
			// was before the transform.
			UGCObjectDataSchema transformationSchema = CurrentSnapshot.changes[0].schema.Before;
			if (transformationSchema == null)
			{
				GDbg.DebugLogError("Unable to get 'Before' object schema from the first record.");
				return null;
			}
			foreach (LevelEditorChange change in newItem.changes)
			{
				if (change.schema.Before == null)
				{
					GDbg.DebugLogError("Unable to get 'Before' object schema to manipulate record.");
					return null;
				}
				// Overwrite the initial portion of the change to place them back at the old location.
				change.schema.Before.Position = transformationSchema.Position;
				change.schema.Before.CurrentRotation = transformationSchema.CurrentRotation;

				var oldChildren = CurrentSnapshot.changes[0].schema.Before.Children;
				// Child poses are copied only when both sides have the same number of children,
				// matched by index.
				if (oldChildren != null && oldChildren.Length == change.schema.Before.Children.Length)
				{
					for (int i = 0; i < oldChildren.Length; ++i)
					{
						change.schema.Before.Children[i].Position = oldChildren[i].Position;
						change.schema.Before.Children[i].CurrentRotation = oldChildren[i].CurrentRotation;
					}
					
				}

				if (change.schema.After == null)
				{
					GDbg.DebugLogError("Unable to get 'After' object schema to manipulate record.");
					return null;
				}
				// Update the children to make the objects not move at all when deserialized later.
				if (oldChildren != null && oldChildren.Length == change.schema.Before.Children.Length)
				{
					for (int i = 0; i < CurrentSnapshot.changes[0].schema.After.Children.Count(); i++)
					{
						change.schema.After.Children[i].Position = oldChildren[i].Position;
						change.schema.After.Children[i].CurrentRotation = oldChildren[i].CurrentRotation;
					}
				}

				// Both sides get the old pose, so replaying the copy changes parameters without
				// moving the object.
				change.schema.After.Position = transformationSchema.Position;
				change.schema.After.CurrentRotation = transformationSchema.CurrentRotation;
			}

			// Write the old location back into the new record.
			var enumerator = _beforeLocationList.Values.GetEnumerator();
			// The restore location is the first cached before position in dictionary order, used
			// for both before and after.
			if (!enumerator.MoveNext())
			{
				GDbg.DebugLogError("No locations in the before list of the record.");
				return null;
			}
			newItem.beforeLocation = enumerator.Current;
			newItem.afterLocation = newItem.beforeLocation;

			return newItem;
		}

        /// <summary>
        /// Replays the filtered copy in place of the cancelled action. If the object then collides
        /// or the map-bounds helper returns true, the copy is reversed again; otherwise it is
        /// committed as an EditedParameters entry and the cancelled action is disposed.
        /// </summary>
        private void ApplyChangedSnapshot(LevelEditorSnapshotItem snapshot)
        {
            GDbg.assert(snapshot.changes.Count > 0, "Invalid snapshot to insert");

            LevelEditorSnapshotItem oldAction = _currentAction;
            // Swapping _currentAction makes CurrentSnapshot and CurrentChange read the copy during
            // the restore.
            _currentAction = snapshot;

            // Restore the altered snapshot.
            RestoreCurrentSnapshot();

            // Make the undo function revolve once.
            _itemPosition = snapshot.changes.Count - 1;

            // The object is found through the last change's After GUID.
            LevelEditorPlaceableObject lepo = LevelLoader.GetPlaceableFromGUID(CurrentChange.schema.After.GUID);
            if (lepo.IsNotNull())
            {
                if (IsColliding(lepo) ||
                    Helpers.KeepObjectBoundsInMapBounds(LevelEditorManager.Instance.MapPlacementBounds, lepo.GetWorldSpaceAxisAlignedBounds(), out Vector3 _))
                {
                    ReverseCurrentSnapshot();
                }
                else
                {
                    RecordFirstLEPO(RecordType.EditedParameters);
                    AddToHistory();

                    // AddToHistory has already cleared _currentAction, so the cancelled action is
                    // disposed separately here.
                    if (oldAction != null)
                    {
                        oldAction.Dispose();
                    }
                    else
                    {
                        GDbg.DebugLogError("Apply Snapshot was executed, but there was no previous Action.");
                    }
                }
            }
            else
            {
                GDbg.DebugLogError("Could not get an object to reverse the parameters on.");
            }
        }

        /// <summary>
        /// True when FindColliders produces any colliding placeable; a null object never collides.
        /// </summary>
        private bool IsColliding(LevelEditorPlaceableObject LEPO)
        {
            if (LEPO.IsNull())
            {
                return false;
            }

            return !IEnumeratorExtensions.IsNullOrEmpty(FindColliders(LEPO));
        }

        private delegate void ChangeSelection(LevelEditorPlaceableObject obj, int options, bool record, bool unselect);

        /// <summary>
        /// Calls the multi-select handler for each live object with record set to false, so
        /// restoring a selection adds nothing to history.
        /// </summary>
        private void ChangeSomeSelections(LevelEditorChange change, ChangeSelection changeSelection, bool unselect)
        {
            foreach (LevelEditorPlaceableObject subject in change.placeableObjects.Values)
            {
                if (subject.IsNull())
                {
                    continue;
                }
                changeSelection(subject, options: 0, record: false, unselect: unselect);
            }
        }

		private GameObject ReviveObject(UGCObjectDataSchema obj)
        {
			GDbg.assert(obj.GUID != null, "LevelEditorRecordChanges.ReviveObject() - obj.GUID is null");
			return ReviveObject(obj.GUID ?? default);
		}

        /// <summary>
        /// Hides the object and keeps the first instance pooled under its guid; later instances
        /// with the same guid are hidden but not pooled.
        /// </summary>
        public void AddToPool(LevelEditorPlaceableObject lepo)
        {
            lepo.SetActiveTo(false);
            if (!_disabledObjectPool.ContainsKey(lepo.GetGuid()))
            {
                _disabledObjectPool[lepo.GetGuid()] = lepo;
            }
        }

        /// <summary>
        /// Returns null when the guid is not pooled or the pooled object is gone; otherwise it
        /// removes the object from the pool and re-registers it with the manager without SFX or
        /// reticle placement.
        /// </summary>
        public GameObject ReviveObject(Guid guid)
        {
            if (!_disabledObjectPool.TryGetValue(guid, out LevelEditorPlaceableObject lepo) || lepo.IsNull())
            {
                return null;
            }   
            else
            {
                _disabledObjectPool.Remove(guid);
                LevelEditorManager.Instance.RegisterObject(lepo, clone: true, assignReticlePosition: false, playSFX: false);
                return lepo.gameObject;
            }
        }

        /// <summary>
        /// Searches only the latest history snapshot for an inactive object whose ObjectData guid
        /// matches, then unpools, activates and registers it; returns null when history is empty or
        /// nothing matches.
        /// </summary>
        public LevelEditorPlaceableObject ReviveObjectFromRecord(Guid guid)
        {
            if (_historyList == null || _historyList.Count == 0)
            {
                return null;
            }

            // Head to the last item in the history list.
            var latestSnapshot = _historyList[_historyList.Count - 1];

            foreach (var change in latestSnapshot.changes)
            {
                foreach (var lepo in change.placeableObjects.Values)
                {
                    
                    if (lepo.IsNotNull() &&
                        lepo.gameObject.activeSelf == false &&
                        lepo.ObjectData.IsNotNull() &&
                        lepo.ObjectData.Guid == guid)
                    {
                        _disabledObjectPool.Remove(lepo.GetGuid());
                        lepo.SetActiveTo(true);
                        LevelEditorManager.Instance.RegisterObject(lepo, clone: true, assignReticlePosition: false, playSFX: false);

                        return lepo;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Destroys an object for good: it drops the object from the pool, disables it if LevelIO
        /// still knows it, and purges floor-group sub-objects recursively. Non-fillets then have
        /// their end-zone colliders and layers unregistered and their fillets and stale colliders
        /// culled before the GameObject is destroyed; fillets stop after the pool removal.
        /// </summary>
        public void PurgeObject(LevelEditorPlaceableObject placeableObject)
        {
            if (placeableObject.IsNull())
            {
                return;
            }

            if (_disabledObjectPool.ContainsKey(placeableObject.GetGuid()))
            {
                _disabledObjectPool.Remove(placeableObject.GetGuid());
            }

            if (LevelIO.GetPlaceableObject(placeableObject.GetGuid()).IsNotNull())
            {
                LevelEditorManager.Instance.DisableObject(placeableObject, resized: false, displayDeleteVFX: true, playSFX: true);
            }

            if (placeableObject.ObjectGroupType == LevelEditorPlaceableObject.GroupType.FloorGroup)
            {
                // The group is copied because purging sub-objects can change it; sub-objects
                // without a parent are skipped.
                List<LevelEditorPlaceableObject> subObjects = new List<LevelEditorPlaceableObject>(placeableObject.GetAllObjectsInGroup());
                foreach (LevelEditorPlaceableObject subObject in subObjects)
                {
                    if (subObject.ParentObject == null)
                    {
                        continue;
                    }
                    PurgeObject(subObject);
                }
            }

            if (_disabledObjectPool.ContainsKey(placeableObject.GetGuid()))
            {
                _disabledObjectPool.Remove(placeableObject.GetGuid());
            }

            if (placeableObject.IsAFillet)
            {
                return;
            }

            // Handle the case where we are removing an object.

            LevelEditorEndZone.UnregisterEndZoneColliders(placeableObject);
            LevelEditorPlaceableObject.UnregisterObjectDefaultLayers(placeableObject);

            // No need to register or un register fillets.
            LevelEditorFillet.CullFilletsForPlaceable(placeableObject);

            // prevent leaking colliders entries as not all colliders are removed as part of CullInvalidFilletsForPlaceable
            LevelEditorObjectCollider.RemoveStaleCollidersAll();

            placeableObject.OnPreDestroy();
            // Destroy the main object.
            Helpers.SafeDestroy(placeableObject.gameObject);
        }
        
        /// <summary>
        /// Revives the pooled object for the node's GUID or, failing that, instantiates it from
        /// JSON; it then builds collider bounds, loads the node, relinks history references and
        /// registers the object.
        /// </summary>
        private void InstantiateFromNode(UGCObjectDataSchema schema)
        {
            GameObject obj = ReviveObject(schema);
            bool instantiated = false;
            if (obj.IsNull())
            {
                obj = LevelLoader.InstantiateFromJSON(schema, true);
                instantiated = true;
            }
            GDbg.assert(obj.IsNotNull(), "Reinstantiating an object from its node record failed.");

            LevelEditorPlaceableObject lepo = obj.GetComponent<LevelEditorPlaceableObject>();
            lepo.BuildColliderBounds();
            LevelLoader.LoadObjectFromNode(schema, obj, levelLoading: false, skipWalls: false, includeIDs: true);
            
            ApplyReinstantiatedObjects(lepo);
            
            Renderer[] renderers = lepo.OutlineRenderers;
            LevelEditorManager.Instance.RegisterObject(lepo, clone: true, assignReticlePosition: false, playSFX: true);

            // Only fresh instantiations count as expensive and play the poof VFX, and the VFX is
            // skipped while a filtered cancel is being applied.
            if (instantiated)
            {
                _expensiveObjectOperations++;

                if (_filterationChanges == null)
                {
                    LevelEditorManager.Instance.PlayPoofVFX(lepo);
                }
            }
        }

        /// <summary>
        /// Relinks every member of the object's group into the history, or just the object when it
        /// has no group.
        /// </summary>
        public void ApplyReinstantiatedObjects(LevelEditorPlaceableObject obj)
        {
            HashSet<LevelEditorPlaceableObject> lepoGroup = obj.GetAllObjectsInGroup();
            if (lepoGroup.IsNotNull())
            {
                foreach (LevelEditorPlaceableObject subObject in lepoGroup)
                {
                    ApplyReinstantiatedObject(subObject);
                }
            }
            else
            {
                ApplyReinstantiatedObject(obj);
            }
        }

        /// <summary>
        /// Replaces stale references in each committed change that already has the object's guid as
        /// a key; the in-progress snapshot is not scanned.
        /// </summary>
        private void ApplyReinstantiatedObject(LevelEditorPlaceableObject obj)
        {
            for (int i = 0; i < _historyList.Count; i++)
            {
                List<LevelEditorChange> changes = _historyList[i].changes;
                foreach (LevelEditorChange change in changes)
                {
                    if (change.placeableObjects.ContainsKey(obj.GetGuid()))
                    {
                        change.placeableObjects[obj.GetGuid()] = obj;
                    }
                }    
            }
        }
        
        /// <summary>
        /// Returns true once the count passes the threshold of four, that is on the fifth fresh
        /// instantiation, and resets the count; counts from 0 to 4 return false.
        /// </summary>
        public bool CheckExpensiveObjectOperations()
        {
            if (_expensiveObjectOperations > _expensiveOperationsThreshold)
            {
                _expensiveObjectOperations = 0;
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Returns the given floor when it is set or when there are no nodes; otherwise it returns
        /// the last floor item among the change's objects in dictionary order, or null if there is
        /// none.
        /// </summary>
        private LevelEditorPlaceableObject GetFloor(LevelEditorPlaceableObject floorLepo, IEnumerable<UGCObjectDataSchema> arrayNodes, LevelEditorChange change)
        {
            if (floorLepo.IsNotNull() || arrayNodes == null) //arrayNodes status prevents walls being loaded on their own
            {
                return floorLepo;
            }
            foreach (LevelEditorPlaceableObject candidate in change.placeableObjects.Values) //Loads in order of creation - no group objects included
            {
                if (LevelEditorWallController.IsFloorItem(candidate))
                {
                    floorLepo = candidate;
                }
            }
            return floorLepo;
        }
        
        /// <summary>
        /// Runs an external routine; while a restore is in progress it becomes the inner coroutine,
        /// so the restore loops wait for it until DeleteUndoFunction clears the slot.
        /// </summary>
        public void RunThroughUndo(IEnumerator _function)
        {
            if (IsRestoring)
            {
                _internalRestorationCoroutine = _function;
            }
            AsyncFileHelper.Instance.StartCoroutine(_function);
        }
        
        public void DeleteUndoFunction()
        {
            if (IsRestoring)
            {
                _internalRestorationCoroutine = null;
            }
        }
        
        /// <summary>
        /// Restores a change stored as a Components array. A first pass finds a wall item, a second
        /// revives, recreates and loads every node, yielding after each burst of expensive
        /// instantiations, and a third runs post-load setup; wall restores then repair connected
        /// items and reparent the floor.
        /// </summary>
        private IEnumerator InstantiateFromArray(UGCObjectDataSchema schema)
        {
            GDbg.assert(!schema.Components.IsNullOrEmpty(), "Don't call InstantiateFromArray without a valid array node.");

            LevelEditorChange change = CurrentChange;
            List<UGCObjectDataSchema> objs = schema.Components;
            GDbg.assert(objs != null, "Can't have an empty array.");
            
            LevelEditorPlaceableObject wallLepo = null;
            LevelEditorPlaceableObject floorLepo = null;
            // A change with both sides is a modification, so the nodes load with skipWalls set.
            bool skipWalls = change.schema.Before != null && change.schema.After != null;

            for (int i = 0; i < objs.Count; i++)
            {
                UGCObjectDataSchema obj = objs[i];
				GDbg.assert(obj.GUID != null, "LevelEditorRecordChanges.InstantiateFromArray() - obj.GUID is null [1]");
				var guid = obj.GUID ?? default;
				LevelEditorPlaceableObject.GroupType groupType = EnumHelpers.GetEnumFromString<LevelEditorPlaceableObject.GroupType>(obj.GroupType);
                // A grouped node met after the wall ends the search and is remembered as
                // groupGuid.
                if (groupType != LevelEditorPlaceableObject.GroupType.None && wallLepo.IsNotNull())
                {
                    groupGuid = guid;
                    break;
                }
                // Only objects in the change are considered, and a lost one is rebuilt first. A
                // non-wall, non-floor object met before any wall ends the search.
                if (wallLepo.IsNull() && change.placeableObjects.ContainsKey(guid))
                {
                    //is calling instantiate from node - the object that was got from the change's placeableObjects dict is used to rebuild the wall.  
                    //Only does it for the wall, ignores breaks after first wall.
                    if (change.placeableObjects[guid].IsNull())
                    {
                        InstantiateFromNode(obj);
                    }
                    LevelEditorPlaceableObject lepo = change.placeableObjects[guid];

                    if (LevelEditorWallController.IsWallItem(lepo))
                    {
                        wallLepo = lepo;
                    }
                    else if (!LevelEditorWallController.IsFloorItem(lepo))
                    {
                        break;
                    }
                }
            }
            if (wallLepo.IsNotNull())
            {
                GDbg.assert(groupGuid != Guid.Empty, "Group prefab guid missing on wall recreation.");
            }
            
            for (int i = 0; i < objs.Count; i++)
            {
                UGCObjectDataSchema obj = objs[i];
				GDbg.assert(obj.GUID != null, "LevelEditorRecordChanges.InstantiateFromArray() - obj.GUID is null [2]");
				var guid = obj.GUID ?? default;
				LevelEditorPlaceableObject lepo;
                
                if (change.placeableObjects.ContainsKey(guid))
                {
                    // Pooled objects are revived first; the remembered group node is then left as
                    // revived and is not loaded.
                    ReviveObject(guid);
                    if (guid == groupGuid)
                    {
                        continue;
                    }
                    if (change.placeableObjects[guid].IsNull())
                    {
                        InstantiateFromNode(objs[i]);
                    }
                    lepo = change.placeableObjects[guid];
                }
                else
                {
                    // Nodes not listed in the change are resolved from the live level.
                    lepo = LevelIO.GetPlaceableObject(guid);
                }
                
                LevelLoader.LoadObjectFromNode(objs[i], lepo.gameObject, levelLoading: false, skipWalls: skipWalls, includeIDs: true);
                // After a burst of fresh instantiations, the current object is configured with the
                // floor found so far and the frame is yielded.
                if (CheckExpensiveObjectOperations())
                {
                    floorLepo = GetFloor(floorLepo, objs, change);
                    LevelLoader.ConfigureIndividualObjectPostLoad(lepo.gameObject, floorLepo, obj);
                    yield return null;
                }
            }
            
            // Only the undo multi-select mode counts here, unlike InMultiSelectMode, which also
            // accepts plain multi-select.
            bool multiselectMode = LevelEditorStateReticleBase.ReticleMode.Undo_MultiSelect == LevelEditorManager.Instance.GetReticleBase().CurrentReticleMode;
            
            floorLepo = GetFloor(floorLepo, objs, change);
            bool addDeferredFilletSnapshots = false;
            for (int i = 0; i < objs.Count; i++) //Needs to be in here to catch other objects that may have loaded first - like composites.
            {
                // Objects are looked up by GUID again because earlier steps may have replaced
                // them.
                LevelEditorPlaceableObject lepo = LevelLoader.GetPlaceableFromGUID(objs[i].GUID);
                if (lepo.IsNull()) continue;

                if (multiselectMode)
                {
                    Renderer[] renderers = lepo.OutlineRenderers;
                }
                
                // Grouped objects get post-load setup only in undo multi-select mode; floor groups
                // also queue fillet syncing and snapshot restore.
                if (lepo.ObjectGroupType != LevelEditorPlaceableObject.GroupType.None)
                {
                    if (lepo.ObjectGroupType == LevelEditorPlaceableObject.GroupType.FloorGroup)
                    {
                        addDeferredFilletSnapshots = true;
                        AddToDeferredFilletUpdates(lepo);
                    }
                    
                    if (!multiselectMode)
                    {
                        continue;
                    }
                }

                LevelLoader.ConfigureIndividualObjectPostLoad(lepo, floorLepo, objs[i]);
                
                // When a wall was restored, objects are not placed here; connected wall items are
                // updated below instead.
                if (wallLepo.IsNull())
                {
                    lepo.PlaceObject();
                }
            }
            
            if (addDeferredFilletSnapshots)
            {
                AddToDeferredFilletSnapshots(objs);
            }

            if (wallLepo.IsNotNull()) //repair all the subs - wall pillars etc.
            {
                foreach (LevelEditorPlaceableObject lepo in change.placeableObjects.Values)
                {
                    if (lepo.IsNotNull())
                    {
                        LevelEditorWallController.UpdateConnectedWallItems(lepo);
                    }
                }

                LevelEditorPlaceableObject groupLEPO = LevelIO.GetPlaceableObject(groupGuid);
                if (groupLEPO.IsNotNull())
                {
                    // The floor is reparented under the group found in the first pass, and that
                    // group's history references are relinked.
                    floorLepo.transform.parent = groupLEPO.gameObject.transform;
                    floorLepo.ParentObject = groupLEPO;
                    ApplyReinstantiatedObject(floorLepo.ParentObject);
                }

                // groupGuid is static, so it is reset for the next array restore.
                groupGuid = Guid.Empty;
            }
            AddToDeferredFilletSnapshots(objs);
            // Clearing the inner slot lets the waiting undo or redo loop continue.
            _internalRestorationCoroutine = null;
        }
        
        /// <summary>
        /// True only for two ungrouped sides with different GUIDs; grouped sides are never treated
        /// as a prefab change here.
        /// </summary>
        private bool HasPrefabChanged(UGCObjectDataSchema to, UGCObjectDataSchema from)
        {
	        if (LevelEditorPlaceableObject.GroupType.None != EnumHelpers.GetEnumFromString<LevelEditorPlaceableObject.GroupType>(to.GroupType) || LevelEditorPlaceableObject.GroupType.None != EnumHelpers.GetEnumFromString<LevelEditorPlaceableObject.GroupType>(from.GroupType))
	        {
		        return false;
	        }
	        GDbg.assert(to.GUID != null, "LevelEditorRecordChanges.HasPrefabChanged() - to.GUID is null");
	        GDbg.assert(from.GUID != null, "LevelEditorRecordChanges.HasPrefabChanged() - from.GUID is null");
	        Guid guid1 = to.GUID ?? default;
	        Guid guid2 = from.GUID ?? default;
	        return guid1 != guid2;
        }

        /// <summary>
        /// Counts only: for example, 2 triggers against 3 is a change, while 2 against 2 is not,
        /// even if their contents differ; one empty side against a non-empty one is also a change.
        /// </summary>
        private bool HasTriggerChanged(UGCObjectDataSchema to, UGCObjectDataSchema from)
        {
            // Don't delete trigger objects
            if (to.Triggers.IsNullOrEmpty() && from.Triggers.IsNullOrEmpty())
            {
                return false;
            }
            
            if ((to.Triggers.IsNullOrEmpty() &&
                 !from.Triggers.IsNullOrEmpty()) ||
                (!to.Triggers.IsNullOrEmpty() &&
                 from.Triggers.IsNullOrEmpty()))
            {
                return true;
            }

            int toArrayLength = to.Triggers.Length;
            int fromArrayLength = from.Triggers.Length;

            return toArrayLength != fromArrayLength;
        }

        /// <summary>
        /// True when the change holds exactly two objects and either side is grouped; the other
        /// side is checked first, so a null target matters only when the other side is ungrouped.
        /// </summary>
        private bool IsGroupPrefabToSingleObject(LevelEditorChange change, UGCObjectDataSchema detailSchema, UGCObjectDataSchema otherSchema)
        {
            if (change.placeableObjects.Count != 2)
            {
                return false;
            }
            if (null == otherSchema)
            {
                GDbg.DebugLogError("Other node is null");
                return false;
            }
            if (LevelEditorPlaceableObject.GroupType.None != EnumHelpers.GetEnumFromString<LevelEditorPlaceableObject.GroupType>(otherSchema.GroupType))
            {
                return true;
            }
            if (null == detailSchema)
            {
                GDbg.DebugLogError("Detail node is null");
                return false;
            }
            if (LevelEditorPlaceableObject.GroupType.None != EnumHelpers.GetEnumFromString<LevelEditorPlaceableObject.GroupType>(detailSchema.GroupType))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the object named by the other side's GUID and instantiates the target node in
        /// its place.
        /// </summary>
        private void DeleteAndReinstate(UGCObjectDataSchema detailSchema, UGCObjectDataSchema otherSchema)
        {
            LevelEditorPlaceableObject lepo = LevelLoader.GetPlaceableFromGUID(otherSchema.GUID);
            GDbg.assert(lepo.IsNotNull(), "No LEPO to delete in swap restoration.");
            LevelEditorManager.Instance.DisableObject(lepo, resized: true, displayDeleteVFX: true, playSFX: true);

            // A floor group's children are detached from it before the rebuild, except in a resize
            // snapshot.
            if (lepo.ObjectGroupType == LevelEditorPlaceableObject.GroupType.FloorGroup &&
                CurrentSnapshot.type != RecordType.Resized)
            {
                lepo.transform.DetachChildren();
            }

            InstantiateFromNode(detailSchema);

            // The rebuilt object is found by the target GUID, queued for fillet collision checks
            // and placed, and its fillet snapshot is deferred.
            lepo = LevelLoader.GetPlaceableFromGUID(detailSchema.GUID);
            if (lepo.IsNotNull())
            {
                AddToCheckForCollidingFillets(lepo);
                lepo.PlaceObject();
                AddToDeferredFilletSnapshots(detailSchema);
            }
        }
        
	#region History Processor
        /// <summary>
        /// Commits the in-progress snapshot as the newest entry and makes _position equal to the
        /// history count.
        /// </summary>
        private void AddToHistory()
        {
            if (_currentAction == null)
            {
                return;
            }
            // Add current item to history at location specified by the action.
            if(_historyList.Count > _currentAction.HistoryPosition)
            {
                // When entries exist past the action's start, RemoveHistory is started;
                // StartCoroutine runs it up to its first yield at once, so the entries from
                // _position on are cut before the new snapshot is appended.
                AsyncFileHelper.Instance.StartCoroutine(RemoveHistory());
				_undoScreen.RemoveRecords(_position);
			}
            _historyList.Add(_currentAction);
            _undoScreen.AddRecord(_currentAction);
            // The reference is dropped before ClearLists so the snapshot now kept in the history
            // is not disposed.
            _currentAction = null;
            ClearLists();

            _position = _historyList.Count;
        }
        
        /// <summary>
        /// Commits the finished snapshot: it drops unchanged changes, types and names the snapshot
        /// from the chain, stores averaged locations and then adds it to history.
        /// </summary>
        private void ProcessHistoryListing(int options)
        {
            LevelEditorSnapshotItem action = CurrentSnapshot;
			// Read before filtering, from the first recorded type.
			bool remove = (_currentChain[0] == RecordType.Deleted);
			

            //remove unchanged changes before trying anything
            for (int i = action.changes.Count - 1; i >= 0; i--)
            {
                // The loop runs backwards so indices stay valid while changes and chain entries
                // are removed together.
                if (!CheckForChange(action.changes[i].schema))
                {
                    action.changes.RemoveAt(i);
                    _currentChain.RemoveAt(i);
                }
            }

            // If nothing changed, the snapshot is disposed and never enters history.
            if (action.changes.Count == 0) //no changes were made, do not enter into the history.
            {
                ClearLists();
                return;
            }

            // A single record takes its type from _currentRecordType; a transform that changed a
            // group's children also triggers history removal and is named after the first wall
            // item in the group.
            if (_currentChain.Count < 2) //Singular records in the queue.
            {
				string name = null;
				if (_currentChain[0] == RecordType.Transformed && action.changes[0].schema.ChildrenChanged)
				{
                    remove = true;
					LevelEditorPlaceableObject lepo = getFirstLEPO(action.changes[0].placeableObjects);
					if (lepo.IsNotNull())
					{
						HashSet<LevelEditorPlaceableObject> children = lepo.GetAllObjectsInGroup();
						if (children != null)
						{
							foreach (LevelEditorPlaceableObject s in children)
							{
								if (LevelEditorWallController.IsWallItem(s))
								{
									name = GetNameForDisplay(s);
									break;
								}
							}
						}
					}
				}

				action.Finalise(_currentRecordType, name);
            }
            else if (_currentChain.SequenceEqual(_MULTISELECT_CLONE)) //Handle multiselection duplicates.
            {
                // Selected, unselected and cloned, in exactly this order, collapse into one Cloned
                // entry.
                action.Finalise(RecordType.Cloned, null); //Removes the filler records (selected unselected).
            }
            else if (((_currentChain[0] == RecordType.Created || _currentChain[0] == RecordType.Cloned)
                     && _currentChain.Contains(RecordType.Transformed))
                     || _currentChain.Contains(RecordType.EditedParameters)
                     || _currentChain.Contains(RecordType.Resized)) //Finalise if it was originally created, then had multiple transform changes.
            {
                // A creation or clone followed by transforms, or any chain with parameter edits or
                // resizes, is named after the final change's first object and typed by the first
                // record.
                RecordFirstLEPO(_currentChain[0]);
            }
            else if (_currentChain.Contains(RecordType.Deleted) && _currentChain.Contains(RecordType.Unselected)) //deleted a thing (triggered by selection toggle too).
            {
                action.Finalise(RecordType.Deleted, null);
            }
            else if (_currentChain[_currentChain.Count - 1] == RecordType.Cloned && _currentChain.Contains(RecordType.Selected) && _currentChain.Contains(RecordType.Unselected)) //single clone.
            {
                action.Finalise(RecordType.Cloned, null);
            }
            else
            {
                // Unrecognised chains are logged with their types and stored as Unknown.
                string addThisBitForDebug = "";
                foreach (RecordType recordType in _currentChain)
                {
                    addThisBitForDebug += recordType + ", ";
                }
                GDbg.DebugLogError("Unknown chain: " + addThisBitForDebug);
                action.Finalise(RecordType.Unknown, null);
            }

            // Averages of the cached positions; an empty cache yields the zero vector, which the
            // restore-location getters treat as unset.
            action.beforeLocation = DetermineLocation(_beforeLocationList);
            action.afterLocation = DetermineLocation(_afterLocationList);

            // Started before AddToHistory; its synchronous part cuts the entries from _position
            // on.
            if (remove)
            {
                AsyncFileHelper.Instance.StartCoroutine(RemoveHistory());
            }
            AddToHistory();
            ClearLists();
        }

        /// <summary>
        /// Falls back to the main object of the group when the object has no data of its own, and
        /// shows a null object as Unknown.
        /// </summary>
        public static string GetNameForDisplay(LevelEditorPlaceableObject LEPO)
        {
            if (LEPO.IsNull())
            {
                return "Unknown";
            }

            if (LEPO.ObjectData.IsNotNull())
            {
                return LEPO.ObjectData.GetName();
            }
            else
            {
                return LEPO.ObjectGroup.GetMainPlaceableObject().ObjectData.GetName();
            }
        }

        /// <summary>
        /// Finalises the current snapshot with the given type and with the display name of the
        /// final change's first live object.
        /// </summary>
        private void RecordFirstLEPO(RecordType type)
        {
            LevelEditorSnapshotItem action = CurrentSnapshot;
            LevelEditorChange change = action.FinalChange;
            action.Finalise(type, GetNameForDisplay(getFirstLEPO(change.placeableObjects)));
        }

        /// <summary>
        /// First live object in dictionary enumeration order, or null when none is live.
        /// </summary>
        public static LevelEditorPlaceableObject getFirstLEPO(Dictionary<Guid, LevelEditorPlaceableObject> list)
        {
            foreach (LevelEditorPlaceableObject lepo in list.Values) //get name from the first created object
            {
                if (lepo.IsNotNull())
                {
                    return lepo;
                }
            }

            return null;
        }

        /// <summary>
        /// Mean of all positions; for example, (0,0,0) and (4,2,0) give (2,1,0). An empty map gives
        /// the zero vector.
        /// </summary>
        private Vector3 DetermineLocation(Dictionary<Guid, Vector3> locations)
        {
            Vector3 zVec = Vector3.zero;
            if (locations.Count == 0)
            {
                return zVec;
            }

            foreach (Vector3 loc in locations.Values)
            {
                zVec += loc;
            }

            return zVec / locations.Count;
        }

        /// <summary>
        /// Resets the chain and the location caches and disposes any snapshot still being recorded.
        /// </summary>
        private void ClearLists()
        {
            _currentChain.Clear();
            _beforeLocationList.Clear();
            _afterLocationList.Clear();
            
            if (_currentAction != null)
            {
                _currentAction.Dispose();
                _currentAction = null;
            }
        }
	#endregion History Processor
    }
}
