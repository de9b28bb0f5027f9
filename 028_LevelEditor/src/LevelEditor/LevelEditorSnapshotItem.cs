/*
 * Groups the changes recorded for one undo-history position and works out how that step is
 * labelled and how its objects are cleaned up. The constructor starts the change list, and
 * Finalise later sets the record type, display name and object count. For single-piece actions
 * whose largest change meets `LevelEditorRecordChanges.disposalLimit`, Finalise also stores every
 * touched object in the shared `largeRecords` dictionary, keyed by history position. While that
 * entry exists, DeleteObjects does nothing. Dispose removes the entry first and then deletes,
 * purging objects through the static `recordChanges`, which must be assigned before any deletion
 * runs.
 */
using System;
using System.Collections.Generic;
using FG.Common.LevelEditor.Undo.Serialization;
using UnityEngine;
using Albenia.Framework;

namespace LevelEditor
{
	public class LevelEditorSnapshotItem : IDisposable
    {

		/// <summary>
		/// A null schema leaves the change list empty, so FinalChange returns null and
		/// AllInstantiatedObjectsInFinalChange returns an empty map.
		/// </summary>
		public LevelEditorSnapshotItem(LevelEditorPlaceableObject placeableObject, UGCChangeDataSchema schema, int position)
		{
			this.changes = new List<LevelEditorChange>();
		
			this._historyPosition = position;
			if (schema != null)
			{
				this.changes.Add(new LevelEditorChange(schema, placeableObject));
			}
		}

		public int HistoryPosition
		{
			get
			{
				return this._historyPosition;
			}
		}

        public LevelEditorChange FinalChange
        {
            get
            {
                if (this.changes.Count > 0)
                {
                    return this.changes[this.changes.Count - 1];
                }
                return null;
            }
        }

        /// <summary>
        /// Reads only the last change, skipping null objects; if two objects share a Guid, the
        /// first one met is kept.
        /// </summary>
        public Dictionary<Guid, LevelEditorPlaceableObject> AllInstantiatedObjectsInFinalChange() {
            Dictionary<Guid, LevelEditorPlaceableObject> instantiatedObjectsInFinalChange = new Dictionary<Guid, LevelEditorPlaceableObject>();
            if (changes.Count > 0) {
                foreach (LevelEditorPlaceableObject po in changes[changes.Count - 1].placeableObjects.Values) {
                    if (po.IsNotNull() && !instantiatedObjectsInFinalChange.ContainsKey(po.GetGuid())) {
                        instantiatedObjectsInFinalChange.Add(po.GetGuid(), po);
                    }
                }
            }
            return instantiatedObjectsInFinalChange;
        }

		/// <summary>
		/// An empty name makes the label come from the final change's objects. For example, three
		/// non-wall objects give amount 3 and the first object's display name, while one object or
		/// a wall item counts as a single piece. Zero objects leave objectName null and amount 0.
		/// </summary>
		public void Finalise(RecordType _type, string name)
		{
			this.type = _type;
			// Handle edge cases for simple actions
			bool singlePiece = (this.type == RecordType.Deleted || this.type == RecordType.Created || this.type == RecordType.Cloned);
			if (name.IsNullOrEmpty()) {
                Dictionary<Guid, LevelEditorPlaceableObject> instantiatedObjects = AllInstantiatedObjectsInFinalChange();
                if (instantiatedObjects.Count > 0)
                {
                    LevelEditorPlaceableObject placeable = LevelEditorRecordChanges.getFirstLEPO(instantiatedObjects);
                    this.objectName = LevelEditorRecordChanges.GetNameForDisplay(placeable);
                    // A single item or a wall item is treated as a single piece so its own name is displayed
                    if (instantiatedObjects.Count == 1 || LevelEditorWallController.IsWallItem(placeable))
                    {
                        singlePiece = true;
                    }
                    else
                    {
                        this.amount = instantiatedObjects.Count;
                    }
                } else {
                    this.amount = instantiatedObjects.Count;
                }
			} else {
				this.objectName = name;
			}
			if (singlePiece)
			{
				// Size counts each object's whole group, or 1 if it has none. For example, a
				// change with one object in a group of 4 plus one ungrouped object has size 5.
				// Only the largest change is compared with the limit.
				int largestChangeSize = 0;
				foreach (LevelEditorChange levelEditorChange in this.changes)
				{
					int changeSize = 0;
					foreach (LevelEditorPlaceableObject levelEditorPlaceableObject in levelEditorChange.placeableObjects.Values)
					{
						HashSet<LevelEditorPlaceableObject> allObjectsInGroup = levelEditorPlaceableObject.GetAllObjectsInGroup();
						if (allObjectsInGroup != null)
						{
							changeSize += allObjectsInGroup.Count;
						}
						else
						{
							changeSize++;
						}
					}
					largestChangeSize = ((largestChangeSize <= changeSize) ? changeSize : largestChangeSize);
				}
				if (largestChangeSize >= LevelEditorRecordChanges.disposalLimit)
				{
					// Objects from all changes are merged by Guid, so an object that appears in
					// several changes is stored once. Storing the map replaces any earlier record
					// at the same history position.
					Dictionary<Guid, LevelEditorPlaceableObject> largeRecord = new Dictionary<Guid, LevelEditorPlaceableObject>();
					foreach (LevelEditorChange recordedChange in this.changes)
					{
						foreach (LevelEditorPlaceableObject changedObject in recordedChange.placeableObjects.Values)
						{
							largeRecord[changedObject.GetGuid()] = changedObject;
							// Only floor groups are expanded here, although the size count above
							// includes every kind of group.
							if (changedObject.ObjectGroupType == LevelEditorPlaceableObject.GroupType.FloorGroup)
							{
								HashSet<LevelEditorPlaceableObject> floorGroupObjects = changedObject.GetAllObjectsInGroup();
								if (floorGroupObjects != null)
								{
									foreach (LevelEditorPlaceableObject groupedObject in floorGroupObjects)
									{
										largeRecord[groupedObject.GetGuid()] = groupedObject;
									}
								}
							}
						}
					}
					LevelEditorRecordChanges.largeRecords[this._historyPosition] = largeRecord;
				}
			}
		}

        /// <summary>
        /// The large-record entry must be removed first, otherwise DeleteObjects would return
        /// straight away and purge nothing.
        /// </summary>
        public void Dispose() {
            if (LevelEditorRecordChanges.largeRecords.ContainsKey(this._historyPosition)) {
                LevelEditorRecordChanges.largeRecords.Remove(this._historyPosition);
            }
			this.DeleteObjects(-1);
		}

		/// <summary>
		/// A max of -1 means no limit. Otherwise, if the collected set (including group members) is
		/// larger than max, nothing is purged at all.
		/// </summary>
		public void DeleteObjects(int max)
		{
			if (LevelEditorRecordChanges.largeRecords.ContainsKey(this._historyPosition))
			{
				return;
			}
			HashSet<LevelEditorPlaceableObject> objectsToDelete = new HashSet<LevelEditorPlaceableObject>();
			foreach (LevelEditorChange levelEditorChange in this.changes)
			{
				// Changes whose schema carries a DeleteFillet are left out of deletion entirely.
				if (levelEditorChange.schema.DeleteFillet != null)
				{
					continue;
				}
				foreach (LevelEditorPlaceableObject levelEditorPlaceableObject in levelEditorChange.placeableObjects.Values)
				{
					if (levelEditorPlaceableObject.IsNotNull())
					{
						objectsToDelete.Add(levelEditorPlaceableObject);
						HashSet<LevelEditorPlaceableObject> allObjectsInGroup = levelEditorPlaceableObject.GetAllObjectsInGroup();
						if (allObjectsInGroup != null)
						{
							foreach (LevelEditorPlaceableObject item in allObjectsInGroup)
							{
								objectsToDelete.Add(item);
							}
						}
					}
				}
			}
			if (max != -1 && objectsToDelete.Count > max)
			{
				return;
			}
			foreach (LevelEditorPlaceableObject candidate in objectsToDelete)
			{
				// Only objects that are inactive and not referenced anywhere else in the history
				// are purged, so objects still in use or needed by other steps survive.
				if (!candidate.gameObject.activeSelf && !recordChanges.CheckForObjectInHistory(candidate))
				{
					recordChanges.PurgeObject(candidate);
				}
			}
		}

		public string objectName = null;

        public int amount = 0;

        public Vector3 beforeLocation = Vector3.zero;

        public Vector3 afterLocation = Vector3.zero;

		public RecordType type;

		public List<LevelEditorChange> changes;

		/// <summary>
		/// Set once in the constructor; it is the key into `largeRecords`.
		/// </summary>
		private int _historyPosition = 0;

		public static LevelEditorRecordChanges recordChanges;
	}
}
