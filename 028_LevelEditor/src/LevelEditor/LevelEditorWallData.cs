/*
 * Links a wall object to the two pillar objects it spans, and saves or restores that link. Each
 * instance registers its GameObject in a static lookup while alive, so other code can map a
 * GameObject or component back to its wall data. The pillar setters cache each pillar's
 * LevelEditorPillarData, and the data getters fill that cache lazily. Write stores pillar IDs,
 * GUIDs and curvature in the schema, and Read resolves them back to pillars, then recomputes the
 * length and refreshes both pillar models.
 */
using FG.Common;
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using Albenia.Framework;
using static LevelIO;
using static LevelLoader;

namespace LevelEditor
{
	public class LevelEditorWallData : LevelEditorObjectInteraction
	{
		private const string _Curvature = "Curvature";
		private const string _PillarAId = "PillarA ID";
		private const string _PillarBId = "PillarB ID";
		private const string _PillarAGuid = "PillarA GUID";
		private const string _PillarBGuid = "PillarB GUID";

		[SerializeField]
		[FormerlySerializedAs("PillarA")]
		private GameObject _pillarA;
		[SerializeField]
		[FormerlySerializedAs("PillarB")]
		private GameObject _pillarB;
		[SerializeField]
		[HideInInspector]
		[FormerlySerializedAs("Curvature")]
		private float _curvature = 0f;
		[SerializeField]
		[FormerlySerializedAs("Length")]
		private float _length;
		[SerializeField]
		private LevelEditorPlaceableObject _placeable;
		private LevelEditorPillarData _pillarDataA;
		private LevelEditorPillarData _pillarDataB;

		//Encapsulates both walls in local space from Placeable origin
		private Bounds _dimensions = new Bounds(new Vector3(0, 0.98947167f, 0), new Vector3(0.574191f, 1.9789433f, 12.07625f));
		public float WallScale => _dimensions.size.z;
		private bool _placeableGetterFirstRun = true;

		public bool PendingDestruction { get; set; }
		public LevelEditorPlaceableObject Placeable
		{
			get
			{
				// The placeable is resolved only on the first call: an unset serialized reference
				// is filled from the parents, and later calls return that result even if it is
				// still null.
				if (_placeableGetterFirstRun)
				{
					//only the first time
					if (_placeable.IsNull())
					{
						_placeable = GetComponentInParent<LevelEditorPlaceableObject>();
					}
				}
				_placeableGetterFirstRun = false;

				return _placeable;
			}
		}

		private void Awake()
		{
			// Registering here and removing in OnDestroy keep the static lookup matched to live
			// walls; ClearLookup empties it for every instance at once.
			_goLookup[gameObject] = this;
		}

		private void OnDestroy()
		{
			_goLookup.Remove(gameObject);
		}

		private static readonly Dictionary<GameObject, LevelEditorWallData> _goLookup = new Dictionary<GameObject, LevelEditorWallData>(64);

		public static bool Lookup(GameObject go, out LevelEditorWallData wd)
		{
			return _goLookup.TryGetValue(go, out wd);
		}

		public static bool Lookup(Component component, out LevelEditorWallData wd)
		{
			return _goLookup.TryGetValue(component.gameObject, out wd);
		}

		public static void ClearLookup()
		{
			_goLookup.Clear();
		}

		public GameObject PillarA
		{
			get { return _pillarA; }
			set
			{
				// Assigning null clears the cached pillar data as well; a non-null object without
				// LevelEditorPillarData trips the assert but is still stored.
				_pillarA = value;
				_pillarDataA = value.IsNotNull() ? value.GetComponent<LevelEditorPillarData>() : null;
				GDbg.assert(_pillarA.IsNull() || _pillarDataA.IsNotNull(), "LevelEditorWallData Trying to set a non-pillar object to be a Pillar", this);
			}
		}
		public GameObject PillarB
		{
			get { return _pillarB; }
			set
			{
				_pillarB = value;
				_pillarDataB = value.IsNotNull() ? value.GetComponent<LevelEditorPillarData>() : null;
				GDbg.assert(_pillarB.IsNull() || _pillarDataB.IsNotNull(), "LevelEditorWallData Trying to set a non-pillar object to be a Pillar", this);
			}
		}
		public LevelEditorPillarData PillarDataA
		{
			get
			{
				// Fills the cache when the pillar came from the serialized field rather than the
				// setter, so its data component was never looked up.
				if (_pillarDataA.IsNull() && _pillarA.IsNotNull())
				{
					_pillarDataA = _pillarA.GetComponent<LevelEditorPillarData>();
					GDbg.assert(_pillarDataA.IsNotNull(), $"LevelEditor.{nameof(LevelEditorWallData)}.{nameof(PillarDataA)}.get", this);
				}

				return _pillarDataA;
			}
		}
		public LevelEditorPillarData PillarDataB
		{
			get
			{
				if (_pillarDataB.IsNull() && _pillarB.IsNotNull())
				{
					_pillarDataB = _pillarB.GetComponent<LevelEditorPillarData>();
					GDbg.assert(_pillarDataB.IsNotNull(), $"LevelEditor.{nameof(LevelEditorWallData)}.{nameof(PillarDataB)}.get", this);
				}

				return _pillarDataB;
			}
		}
		public float Length => _length;
		public float Curvature
		{
			get { return _curvature; }
			set { _curvature = value; }
		}

		public float CalculateLength()
		{
			Vector3 pPos = PillarA.transform.position;
			Vector3 oPos = PillarB.transform.position;

			// The distance is floored at 0.1: pillars at (0,0,0) and (3,0,4) give 5, while
			// coincident pillars give 0.1. Both pillars must be set.
			_length = Mathf.Max(0.1f, (pPos - oPos).magnitude);

			return Length;
		}

		public void SetupDimensions(GameObject wall)
		{
			_dimensions = wall.EncapsulateColliders();
		}
		public override void Write(UGCObjectDataSchema schema)
		{
			LevelEditorPlaceableObject pa = null;
			LevelEditorPlaceableObject pb = null;
			if (PillarA.IsNotNull())
				pa = PillarA.GetComponent<LevelEditorPlaceableObject>();
			if (PillarB.IsNotNull())
				pb = PillarB.GetComponent<LevelEditorPlaceableObject>();

			// The schema is only filled when both pillars carry a LevelEditorPlaceableObject;
			// otherwise it is left as it was.
			if (pa.IsNotNull() && pb.IsNotNull())
			{
				schema.PillarAId = PillarA.GetInstanceID();
				schema.PillarAGuid = pa.GetGuid();
				schema.PillarBId = PillarB.GetInstanceID();
				schema.PillarBGuid = pb.GetGuid();
				schema.Curvature = Curvature;
			}
		}

		public override void Read(UGCObjectDataSchema schema)
		{
			// Dimensions are refreshed before the early return, so they are set even when the
			// schema lacks pillar data.
			SetupDimensions(gameObject);

			if (!schema.PillarAId.HasValue || !schema.PillarBId.HasValue || !schema.Curvature.HasValue)
				return;

			GameObject myPillarA;
			// Resolves the pillar by its saved instance ID first, and falls back to the saved GUID
			// only when that gives no object.
			myPillarA = GetGameObject(CheckForIDLookUp(schema.PillarAId.Value));
			if (myPillarA.IsNull())
			{
				myPillarA = GetObjectFromGUID(schema.PillarAGuid, GetGameObject, false);
			}

			GameObject myPillarB;
			myPillarB = GetGameObject(CheckForIDLookUp(schema.PillarBId.Value));
			if (myPillarB.IsNull())
			{
				myPillarB = GetObjectFromGUID(schema.PillarBGuid, GetGameObject, false);
			}

			// If either pillar cannot be found, the wall keeps its current pillars, curvature and
			// active state.
			if (myPillarA.IsNotNull() && myPillarB.IsNotNull())
			{
				// The setters refresh the cached pillar data before the model updates below read
				// it.
				PillarA = myPillarA;
				PillarB = myPillarB;
				Curvature = schema.Curvature.Value;

				CalculateLength();
				if (PillarDataA.IsNotNull())
				{
					PillarDataA.UpdatePillarModel();
				}
				if (PillarDataB.IsNotNull())
				{
					PillarDataB.UpdatePillarModel();
				}

				gameObject.SetActive(true);
				PendingDestruction = false;
			}
		}

		public override void RecordPeriphery(int option)
		{
			// Records both pillars with RecordType.Unset and 32 ORed into option; both pillars
			// must be set, as GetComponent is called on each without a null check.
			LevelEditorManager.Instance.ObjectChange(PillarA.GetComponent<LevelEditorPlaceableObject>(), option | 32, RecordType.Unset);
			LevelEditorManager.Instance.ObjectChange(PillarB.GetComponent<LevelEditorPlaceableObject>(), option | 32, RecordType.Unset);
		}
	}
}
