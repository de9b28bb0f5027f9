/*
 * Links a pillar object in the level editor to the walls that meet at it. A static map from
 * GameObject to component is filled in Awake and emptied in OnDestroy or ClearLookup. Grid row and
 * column are resolved lazily from a wall attach point while still -1. Write saves each wall's
 * instance ID and GUID with the row and column; Read restores them and reactivates the pillar only
 * when every saved wall is found. UpdatePillarModel aims the pillar and picks the end or middle
 * model; it runs on Start and at the end of Read unless Read returns early.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.LevelEditor;
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Serialization;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;

namespace LevelEditor
{
		public class LevelEditorPillarData : LevelEditorObjectInteraction
		{
				public LevelEditorWallResizer       resizer           = null;
				public LevelEditorWallResizer.Pillar pillar            = null;
				
				[SerializeField]
				[FormerlySerializedAs("Walls")]
				private List<GameObject> _walls = new List<GameObject>();
				
				[SerializeField] private GameObject _endPillar;
				[SerializeField] private GameObject _middlePillar;
				
				[SerializeField]          private int    _gridRow    = -1;
				[SerializeField]          private int    _gridColumn = -1;
				[SerializeField] private LevelEditorPlaceableObject _placeable;
				
				public GameObject EndPillar    { get { return _endPillar; } }
				public GameObject MiddlePillar { get { return _middlePillar; } }
				public LevelEditorPlaceableObject Placeable { get { return _placeable; } }
				public List<GameObject> Walls
				{
						get => _walls;
				}

				/// <summary>
				/// Shared by all instances; an entry stays until its pillar is destroyed or
				/// ClearLookup is called.
				/// </summary>
				private static readonly Dictionary<GameObject, LevelEditorPillarData> _goLookup = new Dictionary<GameObject, LevelEditorPillarData>(64);

				private void Awake()
				{
						_goLookup[gameObject] = this;

						// Falls back to the nearest parent placeable, then sets its back-reference
						// so the placeable-based Lookup can find this pillar.
						if(_placeable.IsNull())
						{
								_placeable = GetComponentInParent<LevelEditorPlaceableObject>();
						}
						if(_placeable.IsNotNull())
						{
								_placeable.PillarData = this;
						}
				}
				
				private void Start()
				{
						UpdatePillarModel();
				}
				
				private void OnDestroy()
				{
						_goLookup.Remove(gameObject);
						if(Placeable.IsNotNull())
						{
								Placeable.PillarData = null;
						}
				}
				
				public static bool Lookup(GameObject go, out LevelEditorPillarData pd)
				{
						return _goLookup.TryGetValue(go, out pd);
				}
				
				/// <summary>
				/// po must not be null because its PillarData is read directly; the result is true
				/// only when that reference is set.
				/// </summary>
				public static bool Lookup(LevelEditorPlaceableObject po, out LevelEditorPillarData pd)
				{
						pd = po.PillarData;
						return pd.IsNotNull();
				}
				
				public static void ClearLookup()
				{
						_goLookup.Clear();
				}

				public int GridRow
				{
						get{
								// -1 means unresolved; if LookupRowColumn finds no attach point
								// the value stays -1, so every later get retries the lookup.
								if(_gridRow == -1)
								{
										LookupRowColumn();
								}
								return _gridRow;
						}
						set => _gridRow = value;
				}
				public int GridColumn
				{
						get{
								if(_gridColumn == -1)
								{
										LookupRowColumn();
								}
								return _gridColumn;
						}
						set => _gridColumn = value;
				}
				public bool PendingDestruction      { get; set; }
				
				/// <summary>
				/// Acts only on objects carrying LevelEditorWallItemFloorData; le stays null when
				/// no drawable is attached. On a hit it also moves the placeable onto the attach
				/// point and refreshes connected wall items, so merely reading GridRow or
				/// GridColumn can move objects.
				/// </summary>
				private void LookupRowColumn()
				{
						if(TryGetComponent<LevelEditorWallItemFloorData>(out LevelEditorWallItemFloorData fd))
						{
								LevelEditorPlaceableObject le = null;
								var drawableData = fd.DrawableAttachedTo;
								if(drawableData.IsNotNull())
								{
										le = drawableData.GetComponent<LevelEditorPlaceableObject>();
								}
								ILevelEditorWallAttachPointData ap = LevelEditorWallAttachPoint.GetAttachPoint(le, transform.position);

								if(ap.IsNotNull())
								{
										GridRow    = ap.GridRow;
										GridColumn = ap.GridColumn;

										if(Placeable.IsNotNull())
										{
												Placeable.transform.position = ap.Position;
												LevelEditorWallController.UpdateConnectedWallItems(Placeable);
										}
								}
						}
						
				}
				
				public override void Write(UGCObjectDataSchema schema)
				{
						List<UGCObjectDataSchema> UGCObjDataArr = new List<UGCObjectDataSchema>();
						
						// Every wall is expected to carry a LevelEditorPlaceableObject for its
						// GUID.
						foreach (GameObject go in Walls)
						{
								UGCObjectDataSchema wallObj = new UGCObjectDataSchema();
								
								wallObj.ID = go.gameObject.GetInstanceID();
								wallObj.GUID = go.GetComponent<LevelEditorPlaceableObject>().GetGuid();
								
								UGCObjDataArr.Add(wallObj);
						}

						schema.WallsObjs = UGCObjDataArr.ToArray();
						// Reading GridRow here may trigger LookupRowColumn if it is still -1.
						schema.GridRow    = GridRow;
						schema.GridColumn = GridColumn;


				}

				private const string _GridRowNodeName = "GridRow";
				private const string _GridColumnNodeName = "GridColumn";
				private const string _WallsNodeName = "Walls";
				private const string _WallsGuidNodeName = "Walls GUID";

				public override void Read(UGCObjectDataSchema schema)
				{
						if(schema.GridRow.HasValue)
						{
								GridRow = schema.GridRow.Value;
						}

						if(schema.GridColumn.HasValue)
						{
							GridColumn = schema.GridColumn.Value;
						}
						// The lookup only overwrites row and column when an attach point is found,
						// so values set just above survive a miss.
						if(!schema.GridRow.HasValue || !schema.GridColumn.HasValue)
						{							
							LookupRowColumn();
						}
								
						

						// Leaves the current Walls list and the model unchanged.
						if(schema.WallsObjs == null)
						{ return; }

						Walls.Clear();
						var UGCDataArr = schema.WallsObjs;
						foreach (var wall in UGCDataArr)
						{
								// ID.Value requires a saved ID; the GUID is tried only when the ID
								// gives no object and the GUID is non-empty. Walls found by
								// neither route are dropped.
								GameObject actualWall = LevelIO.GetGameObject(LevelLoader.CheckForIDLookUp(wall.ID.Value));
								if(actualWall.IsNull() && wall.GUID.GetValueOrDefault() != Guid.Empty)
								{
										actualWall = LevelLoader.GetObjectFromGUID(wall.GUID, LevelIO.GetGameObject, false);
								}

								if(actualWall.IsNotNull())
								{
										Walls.Add(actualWall);
								}
						}

						// For example, with 2 saved walls and 1 found, the pillar's active state
						// and PendingDestruction are left as they were.
						if(Walls.Count == UGCDataArr.Length)
						{

								gameObject.SetActive(true);
								PendingDestruction = false;
	
								// Rebuilds a missing attach point from the resizer's placeable
								// using the restored grid position.
								if(pillar != null && pillar.AttachPoint == null && resizer != null && resizer.Placeable.IsNotNull())
								{
										pillar.AttachPoint = LevelEditorWallAttachPoint.GetAttachPoint(resizer.Placeable, GridRow, GridColumn);
										GDbg.assert(pillar.AttachPoint != null, "Failed to re-assign attach point to a pillar");
								}
						}

						UpdatePillarModel();
				}

				public override void RecordPeriphery(int option)
				{
						foreach (GameObject go in Walls)
						{
								// DestructStateChange is ORed into the flags for the recorded
								// change, but the wall's own RecordPeriphery gets the original
								// option.
								LevelEditorManager.Instance.ObjectChange(go.GetComponent<LevelEditorPlaceableObject>(), option | (int)RecordProperty.DestructStateChange);
								go.GetComponent<LevelEditorObjectInteraction>().RecordPeriphery(option);
						}
				}

				public void UpdatePillarModel()
				{
						bool parallelWalls = false;
						// The pillar counts as middle-of-wall only with exactly two non-null walls
						// whose forward vectors are parallel.
						if(Walls.Count == 2)
						{
							if(Walls[0].IsNotNull() && Walls[1].IsNotNull())
							{
								parallelWalls = Walls[0].transform.forward.Parallel(Walls[1].transform.forward);
							}
						}

						if(parallelWalls)
						{
								var t = Walls[0].transform;
								transform.rotation = Quaternion.LookRotation(t.right, t.up);
						}
						else
						{
								if(Walls.Count > 0)
								{
										Transform t = transform;
										Vector3 dir = Vector3.zero;
										int count = 0;
										foreach (var w in Walls)
										{
												if(w.IsNotNull() && w.activeInHierarchy && w.TryGetComponent<LevelEditorWallData>(out var wd))
												{
														// A wall adds its forward when this pillar is its
														// PillarDataA, otherwise its backward, so two
														// perpendicular walls give a diagonal facing.
														dir += wd.PillarDataA == this ? w.transform.forward : -w.transform.forward;
														count++;
												}
										}

										// Inactive walls and walls without LevelEditorWallData are
										// skipped; with none counted the rotation is left alone.
										if(count > 0)
										{
												transform.LookAt(t.position + dir, t.up);
										}

								}
						}

						bool changed = false;
						if(_endPillar.IsNotNull()   && _endPillar.activeSelf != !parallelWalls)
						{
							_endPillar.SetActive(!parallelWalls);
							changed = true;
						}
						if(_middlePillar.IsNotNull() && _middlePillar.activeSelf != parallelWalls)
						{
							_middlePillar.SetActive(parallelWalls);
							changed = true;
						}
						// Stale colliders are purged only when a model's active state actually
						// changed.
						if(changed)
						{
								LevelEditorObjectCollider.RemoveStaleCollidersAll();
						}
				}

		}
}
