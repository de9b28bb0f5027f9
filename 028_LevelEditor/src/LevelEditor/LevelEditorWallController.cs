using System.Collections.Generic;
using Albenia.Framework;
using BrisaRa;
using FG.Common;
using MIVAREX.Utility;
using ScriptableObjects;
using UnityEngine;

namespace LevelEditor
{
	/// <summary>
	/// The wall tool: while a wall or pillar is in hand, each place press puts down a pillar and
	/// joins it to the previous one with a wall; back ends the chain (or leaves the tool when no
	/// chain is open). Its static part keeps placed walls laid between their pillars and removes
	/// wall items with the walls that depend on them.
	/// </summary>
	public class LevelEditorWallController : MonoBehaviour
	{
		[SerializeField]
		private LevelEditorWallControllerPreviewWall _previewWall;

		private LevelEditorStateReticle _reticle;
		private GameObject _startPillar;

		public static int WallCost { get; private set; }
		public static int PillarCost { get; private set; }

		public static bool IsWallSegment(LevelEditorPlaceableObject lepo)
		{
			return lepo.IsNotNull() && lepo.ObjectSemantic == LevelEditorPlaceableObject.Semantic.Wall_Segment;
		}

		public static bool IsWallItem(LevelEditorPlaceableObject lepo)
		{
			return lepo.IsNotNull() && (lepo.ObjectSemantic == LevelEditorPlaceableObject.Semantic.Wall_Segment || lepo.ObjectSemantic == LevelEditorPlaceableObject.Semantic.Wall_Pillar);
		}

		public static bool IsFloorItem(LevelEditorPlaceableObject lepo)
		{
			return lepo.IsNotNull() && (lepo.ObjectSemantic == LevelEditorPlaceableObject.Semantic.Floor || lepo.ObjectSemantic == LevelEditorPlaceableObject.Semantic.Floor_NonTile);
		}

		public static bool IsFloorOrWallItem(LevelEditorPlaceableObject lepo)
		{
			return IsFloorItem(lepo) || IsWallItem(lepo);
		}

		public void InitialiseCosts()
		{
			LevelEditorWallControllerSettings settings = LevelEditorWallControllerSettings.Instance;
			if (settings.IsNull())
				return;

			PillarCost = GetVariantCost(settings.GetPillarPrefab());
			WallCost = GetVariantCost(settings.GetWallPrefabAnyLength());
		}

		private static int GetVariantCost(PlaceableVariant_Prefab variant)
		{
			if (variant.IsNull() || variant.Prefab.IsNull())
				return 0;

			LevelEditorPlaceableObject lepo = variant.Prefab.GetComponent<LevelEditorPlaceableObject>();
			PlaceableObjectCostHandler costHandler = lepo.IsNotNull() ? lepo.GetCostHandler(false) : null;
			return costHandler.IsNotNull() ? costHandler.BaseCost : 0;
		}

		/// <summary>
		/// Entering the tool with a wall or pillar in hand. Fails (and the placement is cancelled)
		/// when the theme has no wall settings.
		/// </summary>
		public bool OnEnter(LevelEditorStateReticle reticle, ObjectPlacementContext context, LevelEditorPlaceableObject obj)
		{
			_reticle = reticle;
			_startPillar = null;

			LevelEditorWallControllerSettings settings = LevelEditorWallControllerSettings.Instance;
			if (settings.IsNull() || obj.IsNull())
				return false;

			if (_previewWall.IsNull() && settings.WallPreviewPrefab.IsNotNull())
			{
				_previewWall = Instantiate(settings.WallPreviewPrefab, transform).GetComponent<LevelEditorWallControllerPreviewWall>();
			}

			if (_previewWall.IsNotNull())
			{
				_previewWall.Clear();
				_previewWall.Active = false;
			}
			return true;
		}

		/// <summary>
		/// One frame of the tool. Returns false when the player backs out with no chain open.
		/// </summary>
		public bool ProcessWallInput(LevelEditorStateReticleInputHandler handler, Camera camera)
		{
			LevelEditorManager manager = LevelEditorManager.Instance;
			LevelEditorInputPriorityController input = Singleton<LevelEditorInputPriorityController>.Instance;
			Rewired.Player player = _reticle.GetRewiredPlayer();
			Vector3 reticlePos = manager.GetReticleGameObject().transform.position;

			if (_startPillar.IsNotNull() && _previewWall.IsNotNull())
			{
				_previewWall.Active = true;
				_previewWall.UpdatePreview(reticlePos, Vector3.up);
			}

			if (input.GetButtonDown(player, global::RewiredConsts.Action.LevelEditorReticle_Cancel_Action, LevelEditorInputPriorityController.Classification.CancelOperation))
			{
				if (_startPillar.IsNull())
					return false;

				input.Consume(LevelEditorInputPriorityController.Classification.CancelOperation);
				EndChain();
				return true;
			}

			if (input.GetControllerOrMouseButtonDownOrSelectObjectDown(player, LevelEditorInputPriorityController.Classification.CreateAndDestroy))
			{
				input.Consume(LevelEditorInputPriorityController.Classification.CreateAndDestroy);
				if (manager.IsOverBudget())
				{
					manager.UI.DisplayHudMessage("CannotPlaceBudget", true);
					return true;
				}

				if (_startPillar.IsNotNull() && _previewWall.IsNotNull() && !_previewWall.IsValid())
					return true;

				LevelEditorPlaceableObject floor = _reticle.GetObjectCurrentlyIn2DReticle();
				if (!IsFloorItem(floor))
					floor = null;

				LevelEditorPlaceableObject pillar = AddPillar(reticlePos);
				if (pillar.IsNull())
					return true;

				LevelEditorPlaceableObject wall = _startPillar.IsNotNull() ? AddWall(floor, _startPillar, pillar.gameObject) : null;

				// The new pillar and its wall are one undo step.
				manager.ObjectChange(pillar, RecordFlags.Initial | LevelEditorRecordChanges.BIT_AFTER | RecordFlags.OutlineManaged | (wall.IsNull() ? RecordFlags.FadeOut : 0), RecordType.Created);
				if (wall.IsNotNull())
				{
					manager.ObjectChange(wall, LevelEditorRecordChanges.BIT_AFTER | RecordFlags.OutlineManaged | RecordFlags.FadeOut, RecordType.Created);
				}

				_startPillar = pillar.gameObject;
				if (_previewWall.IsNotNull())
				{
					_previewWall.Prime(_startPillar, null, floor.IsNotNull() ? floor.gameObject : null);
				}
			}

			return true;
		}

		private void EndChain()
		{
			_startPillar = null;
			if (_previewWall.IsNotNull())
			{
				_previewWall.Clear();
				_previewWall.Active = false;
			}
		}

		private static LevelEditorPlaceableObject AddPillar(Vector3 position)
		{
			GameObject go = LevelEditorWallControllerSettings.Instance.AddCurrentThemePillar(false);
			LevelEditorPlaceableObject pillar = go.IsNotNull() ? go.GetComponent<LevelEditorPlaceableObject>() : null;
			if (pillar.IsNull())
				return null;

			LevelEditorManager.Instance.RegisterObject(pillar, false, false);
			pillar.transform.position = position;
			pillar.PlaceObject();
			return pillar;
		}

		/// <summary>
		/// Builds a wall of the theme's piece for the distance between the two pillars and links it
		/// to both. Returns null when the theme has no piece for that length.
		/// </summary>
		public LevelEditorPlaceableObject AddWall(LevelEditorPlaceableObject floor, GameObject pillarA, GameObject pillarB)
		{
			float length = (pillarB.transform.position - pillarA.transform.position).magnitude;
			GameObject go = LevelEditorWallControllerSettings.Instance.AddCurrentThemeWallFromLength(length);
			if (go.IsNull())
				return null;

			LevelEditorPlaceableObject wall = go.GetComponent<LevelEditorPlaceableObject>();
			LevelEditorWallData wallData = go.GetComponentInChildren<LevelEditorWallData>(true);
			if (wall.IsNull() || wallData.IsNull())
				return null;

			wallData.PillarA = pillarA;
			wallData.PillarB = pillarB;
			wallData.SetupDimensions(wallData.gameObject);
			wallData.PendingDestruction = false;
			wallData.PillarDataA.Walls.Add(wallData.gameObject);
			wallData.PillarDataB.Walls.Add(wallData.gameObject);

			LevelEditorManager.Instance.RegisterObject(wall, false, false, false);
			LayWall(wallData);
			wallData.PillarDataA.UpdatePillarModel();
			wallData.PillarDataB.UpdatePillarModel();
			wall.PlaceObject();
			return wall;
		}

		/// <summary>
		/// Re-lays every wall hanging off the object: a pillar's walls, a wall itself, or all of
		/// these within a moved group.
		/// </summary>
		public static void UpdateConnectedWallItems(LevelEditorPlaceableObject lepo)
		{
			if (lepo.IsNull())
				return;

			HashSet<LevelEditorPlaceableObject> group = lepo.GetAllObjectsInGroup();
			if (group == null)
			{
				UpdateWallItem(lepo);
				return;
			}

			foreach (LevelEditorPlaceableObject member in group)
			{
				UpdateWallItem(member);
			}
		}

		private static void UpdateWallItem(LevelEditorPlaceableObject lepo)
		{
			if (LevelEditorPillarData.Lookup(lepo, out LevelEditorPillarData pillar))
			{
				foreach (GameObject wall in pillar.Walls)
				{
					if (wall.IsNotNull() && LevelEditorWallData.Lookup(wall, out LevelEditorWallData wallData))
						LayWall(wallData);
				}
				pillar.UpdatePillarModel();
			}
			else if (IsWallSegment(lepo))
			{
				LevelEditorWallData wallData = lepo.GetComponentInChildren<LevelEditorWallData>(true);
				if (wallData.IsNotNull())
					LayWall(wallData);
			}
		}

		/// <summary>
		/// Stands the wall between its pillars: centred on them, facing from A to B and stretched
		/// along its length.
		/// </summary>
		private static void LayWall(LevelEditorWallData wallData)
		{
			if (wallData.PillarA.IsNull() || wallData.PillarB.IsNull())
				return;

			Vector3 a = wallData.PillarA.transform.position;
			Vector3 b = wallData.PillarB.transform.position;
			float length = wallData.CalculateLength();

			Transform t = wallData.Placeable.IsNotNull() ? wallData.Placeable.transform : wallData.transform;
			t.position = (a + b) * 0.5f;
			if ((b - a).sqrMagnitude > 0f)
				t.rotation = Quaternion.LookRotation(b - a, Vector3.up);

			Vector3 scale = t.localScale;
			scale.z = length / Mathf.Max(wallData.WallScale, 0.01f);
			t.localScale = scale;

			ShowHideWallAccordingToLength(wallData.gameObject, length, out _);
		}

		public static void UpdatePillarsofWall(LevelEditorPlaceableObject lepo)
		{
			if (!IsWallSegment(lepo))
				return;

			LevelEditorWallData wallData = lepo.GetComponentInChildren<LevelEditorWallData>(true);
			if (wallData.IsNull())
				return;

			if (wallData.PillarDataA.IsNotNull())
				wallData.PillarDataA.UpdatePillarModel();
			if (wallData.PillarDataB.IsNotNull())
				wallData.PillarDataB.UpdatePillarModel();
		}

		/// <summary>
		/// A wall shorter than the theme's visible length is hidden (the pillars meet).
		/// </summary>
		public static void ShowHideWallAccordingToLength(GameObject wall, float length, out bool wallActive)
		{
			LevelEditorWallControllerSettings settings = LevelEditorWallControllerSettings.Instance;
			wallActive = settings.IsNull() || length >= settings.MinVisibleWallLength;

			foreach (Renderer renderer in wall.GetComponentsInChildren<Renderer>(true))
			{
				renderer.enabled = wallActive;
			}
		}

		/// <summary>
		/// Unlinks a wall item being disabled: a wall leaves its pillars' lists, a pillar is marked
		/// for destruction.
		/// </summary>
		public static void DisableWallObject(LevelEditorPlaceableObject lepo)
		{
			if (LevelEditorPillarData.Lookup(lepo, out LevelEditorPillarData pillar))
			{
				pillar.PendingDestruction = true;
				return;
			}

			LevelEditorWallData wallData = lepo.GetComponentInChildren<LevelEditorWallData>(true);
			if (wallData.IsNull())
				return;

			wallData.PendingDestruction = true;
			if (wallData.PillarDataA.IsNotNull())
			{
				wallData.PillarDataA.Walls.Remove(wallData.gameObject);
				wallData.PillarDataA.UpdatePillarModel();
			}
			if (wallData.PillarDataB.IsNotNull())
			{
				wallData.PillarDataB.Walls.Remove(wallData.gameObject);
				wallData.PillarDataB.UpdatePillarModel();
			}
		}

		/// <summary>
		/// Removes a wall item. A pillar takes its walls with it (recorded into the current undo
		/// step when shouldRecord); doRemove disables the object through the editor, otherwise it
		/// is only unlinked for the caller to dispose of; doAnims plays the poof.
		/// </summary>
		public static void RemoveWallItem(LevelEditorPlaceableObject lepo, bool shouldRecord = true, bool doRemove = true, bool doAnims = true)
		{
			if (!IsWallItem(lepo))
				return;

			LevelEditorManager manager = LevelEditorManager.Instance;
			if (LevelEditorPillarData.Lookup(lepo, out LevelEditorPillarData pillar))
			{
				foreach (GameObject wall in pillar.Walls.ToArray())
				{
					if (wall.IsNotNull() && LevelEditorWallData.Lookup(wall, out LevelEditorWallData wallData) && !wallData.PendingDestruction && wallData.Placeable.IsNotNull())
					{
						if (shouldRecord)
							manager.ObjectChange(wallData.Placeable, RecordFlags.Deleted | RecordFlags.OutlineManaged, RecordType.Deleted);

						RemoveWallItem(wallData.Placeable, false, true, doAnims);
					}
				}
			}

			if (doAnims)
				manager.PlayPoofVFX(lepo.gameObject);

			if (doRemove)
				manager.DisableObject(lepo, false, false, doAnims);
			else
				DisableWallObject(lepo);
		}
	}
}
