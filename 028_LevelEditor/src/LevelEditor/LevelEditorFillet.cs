/*
 * Keeps the fillet pieces that the level editor places where two placeable objects meet, and reads
 * and writes them. Static tables list each fillet under both objects it joins, keep one colour
 * index per unordered object pair, and hold the pairs a user has deleted. UpdateFillets is the
 * main entry: it first culls fillets whose two filletable parts no longer qualify, then queries
 * physics around the moved object and refreshes or creates a fillet for each neighbour. Each
 * fillet records its two endpoints and their filletable ids, builds its geometry from a
 * construction object, and links its colliders with theirs as mutual exceptions. Snapshots, delete
 * records and versioned schemas let undo and loading rebuild fillets from guids and ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.LevelEditor.Serialization;
using FG.Common.LevelEditor.Undo;
using FG.Common.LevelEditor.Undo.Serialization;
using BrisaRa;
using ScriptableObjects;
using UnityEngine;
using UnityEngine.Serialization;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;
using Debug = UnityEngine.Debug;
using GDbg = MIVAREX.Utility.GDbg;

namespace LevelEditor
{
    /// <summary>
    /// A fillet component that lives on its own placeable object. Construct sets its two endpoints
    /// and their filletable ids. Cleanup clears them when RemoveFillet hands the fillet back
    /// through the fillet settings.
    /// </summary>
    public class LevelEditorFillet : LevelEditorObjectInteraction, IParameterColourSwapResponder
    {
        [SerializeField]
        private LevelEditorPlaceableObject _placeableA = null;

        /// <summary>
        /// _idA and _idB pick which filletable on each endpoint the fillet joins. IdToFillet turns
        /// them back into filletables by scanning the endpoint's filletables, so they must equal
        /// the Id values those filletables report.
        /// </summary>
        [SerializeField]
        private int _idA = 0;

        [SerializeField]
        private LevelEditorPlaceableObject _placeableB = null;

        [SerializeField]
        private int _idB = 0;

        [SerializeField]
        private LevelEditorFilletCylinder _filletCylinder = null;

        /// <summary>
        /// Cached own placeable, filled lazily by the Placeable getter. SetLocation and the static
        /// add paths read this field directly, so it holds a value only once Placeable has been
        /// read, which Awake does.
        /// </summary>
        private LevelEditorPlaceableObject _placeable = null;

        /// <summary>
        /// Holds the last state applied by EnsureFilletPlaceableActive, so repeated calls with the
        /// same flag do nothing. It starts false.
        /// </summary>
        private bool _placeableActive;

        /// <summary>
        /// A shared static buffer for the physics overlap queries in
        /// FindNewFilletsAndRefreshExisting. It starts with 32 slots, grows by 8 whenever a query
        /// fills it, and never shrinks.
        /// </summary>
        private const int _ColliderResultsInitialSize = 32;
        private const int _ColliderResultsGrowRate = 8;
        private static Collider[] _colliderResults = new Collider[_ColliderResultsInitialSize];

        /// <summary>
        /// Maps each endpoint object to every fillet touching it. A fillet is stored under both its
        /// A and B objects, so a lookup from either end finds it. Register and Unregister keep it
        /// up to date and drop empty sets.
        /// </summary>
        private static readonly Dictionary<LevelEditorPlaceableObject, HashSet<LevelEditorFillet>> _filletsByPlaceableObject = new Dictionary<LevelEditorPlaceableObject, HashSet<LevelEditorFillet>>();
        /// <summary>
        /// Maps a fillet's own placeable object to its component so AsFillet can skip GetComponent.
        /// The AddFillet overloads and AsFillet fill it; RemoveFillet, UnregisterAsFillet and
        /// ClearCaches empty it.
        /// </summary>
        private static readonly Dictionary<LevelEditorPlaceableObject, LevelEditorFillet> _placeableObjectAsFillet = new Dictionary<LevelEditorPlaceableObject, LevelEditorFillet>(16);
        private static readonly PlaceableObjectPairComparer _placeableObjectPairComparer = new PlaceableObjectPairComparer();
        /// <summary>
        /// Colour index per object pair, keyed by the two guids with an order-free comparer. The
        /// colour therefore survives when a fillet is rebuilt or replaced for the same two objects.
        /// </summary>
        private static readonly Dictionary<PlaceableObjectPair, int> _filletColoursByPlaceableObjectPair = new Dictionary<PlaceableObjectPair, int>(32, _placeableObjectPairComparer);
        /// <summary>
        /// Pairs the user has deleted. The comparer looks only at the two object guids, in order,
        /// so entries that differ only in filletable ids or construction count as one. IsPrevented
        /// must therefore also test the swapped pair.
        /// </summary>
        private static readonly PreventedFilletComparer _preventedFilletComparer = new PreventedFilletComparer { CompareObjectsOnly = true };
        private static readonly HashSet<PreventedFillet> _preventedfillets = new HashSet<PreventedFillet>(_preventedFilletComparer);

        /// <summary>
        /// Found on the own placeable in Construct and cached there; the load paths write saved
        /// colours through it.
        /// </summary>
        private LevelEditorColourSwapParameter _colourSwapParameter = null;

        // The sort order of _metric is dependant on the specific construction type, but nominally minimum is best.
        private IComparable _metric = float.MaxValue;

        /// <summary>
        /// The last construction used to build the geometry. RefreshConstruction, AddFilletClone
        /// and the schema writers read it; null means nothing has been built.
        /// </summary>
        private LevelEditorFilletConstruction _construction;

        /// <summary>
        /// Written into every fillet schema. WriteDataSchema dispatches on it, and
        /// CreateFromDataSchema treats it as the newest layout it reads.
        /// </summary>
        private const int _WriteVersion = 3;
        private const int _DeleteFilletWriteVersion = 1;

        public LevelEditorPlaceableObject Placeable
        {
            get
            {
                if (Helpers.IsNull(_placeable))
                {
                    _placeable = GetComponent<LevelEditorPlaceableObject>();
                }

                return _placeable;
            }
        }

        public LevelEditorPlaceableObject PlaceableA
        {
            get { return _placeableA; }
        }

        public LevelEditorPlaceableObject PlaceableB
        {
            get { return _placeableB; }
        }

        private ReadOnlyCollection<LevelEditorObjectCollider> ObjectColliders
        {
            get { return Placeable.ObjectColliders; }
        }

        private ReadOnlyCollection<LevelEditorBaseObjectCollider> BaseColliders
        {
            get { return Placeable.BaseColliders; }
        }

        /// <summary>
        /// Stores the chosen colour against the unordered pair rather than on this instance, so a
        /// fillet rebuilt later for the same two objects picks it up in Construct. Nothing is
        /// stored while either endpoint is null.
        /// </summary>
        void IParameterColourSwapResponder.SetColourSwapIndex(int index)
        {
            if (Helpers.IsNotNull(_placeableA) && Helpers.IsNotNull(_placeableB))
            {
                var placeableObjectPair = new PlaceableObjectPair(_placeableA, _placeableB);
                _filletColoursByPlaceableObjectPair[placeableObjectPair] = index;
            }
        }

        /// <summary>
        /// Returns 0 when either endpoint is null or the pair has no stored colour, because
        /// TryGetValue leaves index at its default on a miss.
        /// </summary>
        private int GetColourSwapIndex()
        {
            var index = 0;

            if (Helpers.IsNotNull(_placeableA) && Helpers.IsNotNull(_placeableB))
            {
                var placeableObjectPair = new PlaceableObjectPair(_placeableA, _placeableB);
                _filletColoursByPlaceableObjectPair.TryGetValue(placeableObjectPair, out index);
            }

            return index;
        }

        /// <summary>
        /// Resolved on every read by scanning A's filletables for _idA. It is null when A is gone
        /// or no filletable has that id; FilletB works the same way for B.
        /// </summary>
        private ILevelEditorFilletable FilletA
        {
            get { return Helpers.IsNull(_placeableA) ? null : IdToFillet(_placeableA, _idA); }
        }

        private ILevelEditorFilletable FilletB
        {
            get { return Helpers.IsNull(_placeableB) ? null : IdToFillet(_placeableB, _idB); }
        }

        /// <summary>
        /// DoNotRefresh makes the cull and refresh passes skip this fillet. In this class
        /// ReturnPool is only checked by asserts and cleared in Cleanup.
        /// </summary>
        public bool DoNotRefresh { get; set; }
        public LevelEditorFilletPool ReturnPool { get; set; }

        /// <summary>
        /// Marks the own placeable as a fillet, which AsFillet checks before any lookup. Reading
        /// Placeable here also fills the _placeable cache.
        /// </summary>
        private void Awake()
        {
            var placeableObject = Placeable;
            if (Helpers.IsNotNull(placeableObject))
            {
                placeableObject.IsAFillet = true;
            }
        }

        /// <summary>
        /// Cleanup runs first, while the endpoint references still exist, so collider exceptions
        /// and index entries are undone before the cylinder is torn down.
        /// </summary>
        private void OnDestroy()
        {
            Cleanup();

            if (Helpers.IsNotNull(_filletCylinder))
            {
                _filletCylinder.OnDestroy();
            }

            _filletCylinder = null;
        }

        /// <summary>
        /// RemoveExceptions and Unregister both read _placeableA and _placeableB, so they must run
        /// before those fields are nulled.
        /// </summary>
        private void Cleanup()
        {
            RemoveExceptions();
            Unregister();

            _placeable = null;
            _placeableA = null;
            _placeableB = null;

            ReturnPool = null;

            _colourSwapParameter = null;
        }

        private void Register()
        {
            RegisterPlacableObject(_placeableA);
            RegisterPlacableObject(_placeableB);
        }

        private void Unregister()
        {
            UnregisterPlacableObject(_placeableA);
            UnregisterPlacableObject(_placeableB);
        }

        /// <summary>
        /// Adds this fillet to the endpoint's set and creates the set on first use. Because it is a
        /// HashSet, registering twice has no extra effect.
        /// </summary>
        private void RegisterPlacableObject(LevelEditorPlaceableObject po)
        {
            if (Helpers.IsNotNull(po))
            {
                HashSet<LevelEditorFillet> fillets;
                if (!_filletsByPlaceableObject.TryGetValue(po, out fillets))
                {
                    fillets = new HashSet<LevelEditorFillet>();
                    _filletsByPlaceableObject.Add(po, fillets);
                }

                fillets.Add(this);
            }
        }

        /// <summary>
        /// Drops the whole set once its last fillet leaves. A key is therefore present only while
        /// the object has at least one fillet, which the lookup and cull methods rely on.
        /// </summary>
        private void UnregisterPlacableObject(LevelEditorPlaceableObject po)
        {
            if (Helpers.IsNotNull(po))
            {
                HashSet<LevelEditorFillet> fillets;
                if (_filletsByPlaceableObject.TryGetValue(po, out fillets))
                {
                    fillets.Remove(this);
                    if (fillets.Count == 0)
                    {
                        _filletsByPlaceableObject.Remove(po);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a fillet from two filletables and a construction. With both filletables it
        /// records endpoints and ids, links collider exceptions and adds itself to the index. With
        /// nulls, as the runtime load path passes, it only builds geometry. It then reads the
        /// pair's colour index, 0 if none is stored, and pushes it into the colour parameter found
        /// on the own placeable.
        /// </summary>
        private void Construct(ILevelEditorFilletable a, ILevelEditorFilletable b, LevelEditorFilletConstruction construction)
        {
            if (a != null && b != null)
            {
                _placeableA = a.PlaceableObject;
                _placeableB = b.PlaceableObject;
                SetIds(a, b);
                AddExceptions();
                Register();
            }

            // The metric is kept so that Refresh can later accept only a strictly better
            // construction.
            _construction = construction;
            _metric = _construction.Metric;

            SetLocation(_construction);
            UpdateFilletCylinder(_construction);

            var index = 0;

            var pair = new PlaceableObjectPair(a, b);
            _filletColoursByPlaceableObjectPair.TryGetValue(pair, out index);

            if (Helpers.IsNull(_colourSwapParameter))
            {
                var placeableObject = Placeable;
                if (Helpers.IsNotNull(placeableObject))
                {
                    _colourSwapParameter = placeableObject.GetComponent<LevelEditorColourSwapParameter>();
                }
            }

            if (Helpers.IsNotNull(_colourSwapParameter))
            {
                _colourSwapParameter.ColourSwapIndex = index;
            }
        }

        /// <summary>
        /// FilletToId reads the filletable's own Id; its placeable argument is not used.
        /// </summary>
        private void SetIds(ILevelEditorFilletable a, ILevelEditorFilletable b)
        {
            _idA = FilletToId(_placeableA, a);
            _idB = FilletToId(_placeableB, b);
        }

        /// <summary>
        /// True when a and b carry the stored ids in the same A/B order. Refresh uses this to
        /// rebuild even when the new metric is not better.
        /// </summary>
        private bool SameIds(ILevelEditorFilletable a, ILevelEditorFilletable b)
        {
            return _idA == FilletToId(_placeableA, a) && _idB == FilletToId(_placeableB, b);
        }

        /// <summary>
        /// Links this fillet's colliders with each endpoint's colliders as mutual exceptions. An
        /// endpoint that is null or has no collider list is skipped.
        /// </summary>
        private void AddExceptions()
        {
            if (Helpers.IsNotNull(_placeableA) && Helpers.IsNotNull(_placeableA.ObjectColliders))
            {
                AddExceptions(_placeableA.ObjectColliders);
            }

            if (Helpers.IsNotNull(_placeableB) && Helpers.IsNotNull(_placeableB.ObjectColliders))
            {
                AddExceptions(_placeableB.ObjectColliders);
            }
        }

        /// <summary>
        /// Copies the endpoint colliders into a list once and adds that list as exceptions on each
        /// of this fillet's colliders. It then adds this fillet's colliders as exceptions on each
        /// of theirs, so the relation holds from both sides.
        /// </summary>
        private void AddExceptions(IEnumerable<LevelEditorObjectCollider> theirsEnumerable)
        {
            var theirs = new List<LevelEditorObjectCollider>(theirsEnumerable);

            foreach (var myObjectCollider in ObjectColliders)
            {
                if (Helpers.IsNotNull(myObjectCollider))
                {
                    myObjectCollider.AddExceptions(theirs);
                }
            }

            foreach (var theirObjectCollider in theirs)
            {
                if (Helpers.IsNotNull(theirObjectCollider))
                {
                    theirObjectCollider.AddExceptions(ObjectColliders);
                }
            }
        }

        private void RemoveExceptions()
        {
            if (Helpers.IsNotNull(_placeableA) && Helpers.IsNotNull(_placeableA.ObjectColliders))
            {
                RemoveExceptions(_placeableA.ObjectColliders);
            }

            if (Helpers.IsNotNull(_placeableB) && Helpers.IsNotNull(_placeableB.ObjectColliders))
            {
                RemoveExceptions(_placeableB.ObjectColliders);
            }
        }

        /// <summary>
        /// Mirror of AddExceptions: removes the endpoint colliders from this fillet's colliders,
        /// then this fillet's colliders from each endpoint collider.
        /// </summary>
        private void RemoveExceptions(IEnumerable<LevelEditorObjectCollider> theirsEnumerable)
        {
            var theirs = new List<LevelEditorObjectCollider>(theirsEnumerable);

            if (ObjectColliders != null)
            {
                foreach (var myObjectCollider in ObjectColliders)
                {
                    if (Helpers.IsNotNull(myObjectCollider))
                    {
                        myObjectCollider.RemoveExceptions(theirs);
                    }
                }
            }

            foreach (var theirObjectCollider in theirs)
            {
                if (Helpers.IsNotNull(theirObjectCollider))
                {
                    theirObjectCollider.RemoveExceptions(ObjectColliders);
                }
            }
        }

        /// <summary>
        /// Places the fillet at the midpoint of the shared edge; a start of (0,0,0) and an end of
        /// (4,0,2) put it at (2,0,1). It uses the cached _placeable and leaves the position alone
        /// while that is null.
        /// </summary>
        private void SetLocation(LevelEditorFilletConstruction construction)
        {
            if (Helpers.IsNotNull(_placeable))
            {
                _placeable.transform.position =
                    construction.SharedEdgeStart * 0.5f + construction.SharedEdgeEnd * 0.5f;
            }
        }

        /// <summary>
        /// Compares the two endpoint guids in either order; a missing endpoint counts as
        /// Guid.Empty.
        /// </summary>
        private bool Match(Guid oneGuid, Guid twoGuid)
        {
            var guidA = Helpers.IsNotNull(_placeableA) ? _placeableA.GetGuid() : Guid.Empty;
            var guidB = Helpers.IsNotNull(_placeableB) ? _placeableB.GetGuid() : Guid.Empty;

            return (guidA == oneGuid && guidB == twoGuid) || (guidB == oneGuid && guidA == twoGuid);
        }

        /// <summary>
        /// Returns B when given A, and A otherwise, including for an object that is neither
        /// endpoint.
        /// </summary>
        private LevelEditorPlaceableObject GetOtherLEPO(LevelEditorPlaceableObject one)
        {
            return (_placeableA == one ? _placeableB : _placeableA);
        }

        private int FilletToId(LevelEditorPlaceableObject po, ILevelEditorFilletable fillet)
        {
            return fillet.Id;
        }

        /// <summary>
        /// Scans the object's filletables in order. The first with a matching id wins, and null
        /// means none matched.
        /// </summary>
        private static ILevelEditorFilletable IdToFillet(LevelEditorPlaceableObject po, int id)
        {
            var filletables = LevelEditorSnappableBase.GetFilletables(po);
            foreach (var filletable in filletables)
            {
                if (filletable.Id == id)
                {
                    return filletable;
                }
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the cylinder, then calls Physics.SyncTransforms so later overlap queries in the
        /// same frame see the moved colliders. Finally it resets the outline renderers of the own
        /// placeable.
        /// </summary>
        private void UpdateFilletCylinder(LevelEditorFilletConstruction construction)
        {
            if (Helpers.IsNotNull(_filletCylinder))
            {
                _filletCylinder.Construct(construction);
                Physics.SyncTransforms();

                var placeableObject = Placeable;
                if (Helpers.IsNotNull(placeableObject))
                {
                    placeableObject.UseDefaultOutlineRenderers();
                }
            }
        }

        /// <summary>
        /// Empties the three fillet tables and the settings' own state. The prevented-fillet set is
        /// not cleared here.
        /// </summary>
        public static void ClearCaches()
        {
            _placeableObjectAsFillet.Clear();
            _filletsByPlaceableObject.Clear();
            _filletColoursByPlaceableObjectPair.Clear();

            UGCSingletonScriptableObject<LevelEditorFilletSettings>.Instance.Cleanup();
        }

        /// <summary>
        /// Culls before searching, so stale fillets are gone before LookupFillet is asked about the
        /// neighbours. Null or unregistered objects are ignored.
        /// </summary>
        public static void UpdateFillets(LevelEditorPlaceableObject po, LevelEditorPlaceableObject[] multiSelection = null)
        {
            if (Helpers.IsNotNull(po) && LevelIO.IsObjectRegistered(po))
            {
                CullInvalidFillets(po, multiSelection);
                FindNewFilletsAndRefreshExisting(po, multiSelection);
            }
        }

        public static void CullInvalidFilletsForPlaceable(LevelEditorPlaceableObject po)
        {
            if (Helpers.IsNotNull(po) && LevelIO.IsObjectRegistered(po))
            {
                CullInvalidFillets(po, null);
            }
        }

        /// <summary>
        /// Works from the group main object, because fillets are indexed under it. An attached
        /// fillet is dropped when either stored id no longer resolves to a filletable, or the pair
        /// fails CanFillet with the current range and minimum length. Removals are collected first
        /// because RemoveFillet edits the set being enumerated.
        /// </summary>
        private static void CullInvalidFillets(LevelEditorPlaceableObject po, LevelEditorPlaceableObject[] multiSelection)
        {
            po = LevelEditorGroup.FloorGroupMainOrSelf(po);

            HashSet<LevelEditorFillet> attachedFillets;
            if (Helpers.IsNotNull(po) && _filletsByPlaceableObject.TryGetValue(po, out attachedFillets))
            {
                var invalidFillets = new HashSet<LevelEditorFillet>();
                var filletSettings = UGCSingletonScriptableObject<LevelEditorFilletSettings>.Instance;

                var filletRange = filletSettings.Range;
                var filletMinFilletLength = filletSettings.MinFilletLength;

                foreach (var fillet in attachedFillets)
                {
                    if (fillet.DoNotRefresh) continue;

                    if (multiSelection != null)
                    {
                        // In a multi-selection both ends move together, so
                        // FindNewFilletsAndRefreshExisting rebuilds these fillets without a
                        // validity check instead of testing them here.
                        var otherPo = (fillet._placeableA == po ? fillet._placeableB : fillet._placeableA);
                        if (multiSelection.Contains(LevelEditorGroup.FloorGroupRootOrSelf(otherPo)))
                        {
                            // Is a fillet between multi-selected objects, we do special handling for this elsewhere.
                            continue;
                        }
                    }

                    var filletA = fillet.FilletA;
                    if (Helpers.IsNotNull(filletA))
                    {
                        var filletB = fillet.FilletB;
                        if (Helpers.IsNotNull(filletB))
                        {
                            if (!filletA.CanFillet(filletB, filletRange, filletMinFilletLength))
                            {
                                invalidFillets.Add(fillet);
                            }
                        }
                        else
                        {
                            invalidFillets.Add(fillet);
                        }
                    }
                    else
                    {
                        invalidFillets.Add(fillet);
                    }
                }

                foreach (var fillet in invalidFillets)
                {
                    RemoveFillet(fillet);
                }
            }
        }

        /// <summary>
        /// Finds neighbours of apo with one physics overlap query around its bounds and handles
        /// each distinct neighbour group once. For a neighbour inside the multi-selection, its
        /// existing fillets are rebuilt unconditionally. For any other neighbour, an existing
        /// fillet is refreshed with its current filletables, then every filletable pair that can
        /// fillet either refreshes that fillet or creates a new one.
        /// </summary>
        private static void FindNewFilletsAndRefreshExisting(LevelEditorPlaceableObject apo, LevelEditorPlaceableObject[] multiSelection = null)
        {
            apo = LevelEditorGroup.FloorGroupMainOrSelf(apo);

            // Copied into a list so the inner loop can index it; if apo has no filletables, no
            // search is made.
            var aFilletables = new List<ILevelEditorFilletable>(LevelEditorSnappableBase.GetFilletables(apo));
            if (aFilletables.Count > 0)
            {
                var filletSettings = UGCSingletonScriptableObject<LevelEditorFilletSettings>.Instance;

                var filletRange = filletSettings.Range;
                var filletMinFilletLength = filletSettings.MinFilletLength;

                var maxObjectLocalToWorld = apo.transform.localToWorldMatrix;
                // World centre of the collider bounds, used as the query centre for both the box
                // and the sphere shape.
                var maxObjectWorldPosition = maxObjectLocalToWorld.MultiplyPoint(apo.ColliderBounds.center);

                // If the object is small enough we can use overlap sphere
                var useBoxCast = LevelEditorSnappableBase.ShouldUseBoxCast(apo.ColliderBounds.size, 2f);

                // The sphere radius is the world length of the bounds extents plus the fillet
                // range: extents of (1,1,1) at unit scale give about 1.73 plus the range. The box
                // path instead takes its size from the world axis-aligned bounds grown by the
                // range.
                var range = useBoxCast ? 0f : maxObjectLocalToWorld.MultiplyVector(apo.ColliderBounds.extents).magnitude + filletRange;
                var size = useBoxCast ? LevelEditorSnappableBase.ExpandedWorldSpaceAxisAlignedBounds(apo.transform, apo.ColliderBounds, filletRange).size : Vector3.one;

                // A result count equal to the buffer length means hits may have been cut off, so
                // the buffer grows by 8 and the query runs again. With 32 hits in a 32-slot buffer
                // it retries with 40 slots, and 35 hits then end the loop. Starting at -1 makes
                // the first pass skip the growth.
                int resultCount = -1;
                do
                {
                    if (resultCount == _colliderResults.Length)
                    {
                        _colliderResults = new Collider[_colliderResults.Length + _ColliderResultsGrowRate];
                    }

                    resultCount = useBoxCast ? 
                        Physics.OverlapBoxNonAlloc(maxObjectWorldPosition, size, _colliderResults) :
                        Physics.OverlapSphereNonAlloc(maxObjectWorldPosition, range, _colliderResults);
                }
                while (!(resultCount < _colliderResults.Length));

                // Nothing to do when there are no hits, or when the only hit is apo's own
                // collider.
                if (resultCount <= 0 || (resultCount == 1 && apo == LevelEditorPlaceableObject.LookupFromCollider(_colliderResults[0])))
                {
                    return;
                }

                // Several colliders can map to the same object or group. The set makes each
                // neighbour group handled once, and apo itself is skipped.
                var alreadyChecked = new HashSet<LevelEditorPlaceableObject>();
                for (var i = 0; i < resultCount; i++)
                {
                    var collider = _colliderResults[i];
                    var bpo = LevelEditorPlaceableObject.LookupFromCollider(collider);
                    // Hits are resolved to their floor-group main object so that a whole group
                    // counts as one neighbour, matching the keys of the index.
                    bpo = LevelEditorGroup.FloorGroupMainOrSelf(bpo);
                    if (Helpers.IsNull(bpo) || bpo == apo || alreadyChecked.Contains(bpo))
                    {
                        continue;
                    }

                    alreadyChecked.Add(bpo);

                    if (multiSelection != null && multiSelection.Contains(LevelEditorGroup.FloorGroupRootOrSelf(bpo)))
                    {
                        // Copied to a list because RefreshConstruction can replace a fillet
                        // through RemoveFillet and AddFillet, which edits the indexed set.
                        var fillets = new List<LevelEditorFillet>(LookupFillets(apo, bpo));
                        foreach (var fillet in fillets)
                        {
                            if (!fillet.DoNotRefresh)
                            {
                                fillet.RefreshConstruction(true);
                            }
                        }

                        continue;
                    }

                    var bFilletables = new List<ILevelEditorFilletable>(LevelEditorSnappableBase.GetFilletables(bpo));
                    // The existing fillet is refreshed with its current filletables first, so its
                    // metric reflects present positions before candidate pairs are compared
                    // against it.
                    var fillet_ = LookupFillet(apo, bpo);
                    if (Helpers.IsNotNull(fillet_))
                    {
                        if (!fillet_.DoNotRefresh)
                        {
                            fillet_.Refresh(fillet_.FilletA, fillet_.FilletB);
                        }
                    }
                    
                    // Every filletable pair that passes CanFillet is offered. LookupFillet runs
                    // again for each one because an earlier pass may have created or replaced the
                    // fillet, so this loop adds a fillet only while none joins the two objects.
                    for (var j = 0; j < bFilletables.Count; j++)
                    {
                        var bFilletable = bFilletables[j];
                        for (var k = 0; k < aFilletables.Count; k++)
                        {
                            var aFilletable = aFilletables[k];
                            if (aFilletable.CanFillet(bFilletable, filletRange, filletMinFilletLength))
                            {
                                fillet_ = LookupFillet(apo, bpo);
                                if (Helpers.IsNotNull(fillet_))
                                {
                                    if (!fillet_.DoNotRefresh)
                                    {
                                        fillet_.Refresh(aFilletable, bFilletable);
                                    }
                                }
                                else
                                {
                                    AddFillet(aFilletable, bFilletable);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a fillet from a clone of the override construction or, without one, from a fresh
        /// construction computed by a. The settings choose the fillet object for the construction's
        /// angle; it is constructed, registered with the manager and recorded in the
        /// placeable-to-fillet map. Returns null when there is no manager or no fillet for that
        /// angle.
        /// </summary>
        private static LevelEditorFillet AddFillet(ILevelEditorFilletable a, ILevelEditorFilletable b, LevelEditorFilletConstruction constructionOverride = null)
        {
            var levelEditorManager = FG.Common.LevelEditorManager.Instance;
            if (Helpers.IsNotNull(levelEditorManager))
            {
                var construction = (LevelEditorFilletConstruction)(constructionOverride != null ? constructionOverride.Clone() : a.GetConstructionInfo(b));
                var filletPrefab = UGCSingletonScriptableObject<LevelEditorFilletSettings>.Instance.GetLevelThemeFillet(construction.Angle);

                if (Helpers.IsNotNull(filletPrefab))
                {
                    filletPrefab.Construct(a, b, construction);
                    levelEditorManager.RegisterObject(filletPrefab._placeable, false, false, true);

                    _placeableObjectAsFillet[filletPrefab._placeable] = filletPrefab;

                    return filletPrefab;
                }
            }

            return null;
        }

        /// <summary>
        /// Runtime path: instantiates the prefab at the saved position and builds only geometry,
        /// with no endpoints or index entries. It registers with the manager only when one exists.
        /// </summary>
        private static LevelEditorFillet AddFillet(LevelEditorFillet filletPrefab, Vector3 position, LevelEditorFilletConstruction construction)
        {
            var fillet = Instantiate(filletPrefab, position, Quaternion.identity);
            if (Helpers.IsNotNull(fillet))
            {
                fillet.Construct(null, null, construction);
                
                var levelEditorManager = FG.Common.LevelEditorManager.Instance;
                if (Helpers.IsNotNull(levelEditorManager))
                {
                    levelEditorManager.RegisterObject(fillet._placeable, false, false, true);
                }

                _placeableObjectAsFillet[fillet._placeable] = fillet;

                return fillet;
            }

            return null;
        }

        /// <summary>
        /// The order matters. The fillet is deactivated and removed from the map, its snaps and
        /// manager registration are removed, then it is returned through the settings and stale
        /// colliders are swept. Cleanup runs last because it nulls the placeable references that
        /// the earlier steps read.
        /// </summary>
        public static void RemoveFillet(LevelEditorFillet fillet)
        {
            if (Helpers.IsNotNull(fillet))
            {
                fillet.EnsureFilletPlaceableActive(false);
                _placeableObjectAsFillet.Remove(fillet._placeable);
                fillet.Placeable.OnPreDestroy();
                fillet.Placeable.ClearSnappedWith(true);
                fillet.Placeable.RemoveAllSnapExceptions();
                FG.Common.LevelEditorManager.Instance.RemovePlaceableObject(fillet._placeable.GetGuid());

                GDbg.assert(Helpers.IsNotNull(fillet.ReturnPool), "LevelEditorFillet.RemoveFillet() - ReturnPool is null for " + fillet.Placeable.transform.GetPath());
                UGCSingletonScriptableObject<LevelEditorFilletSettings>.Instance.ReturnFillet(fillet);

                LevelEditorObjectCollider.RemoveStaleCollidersAll();

                fillet.Cleanup();
            }
        }

        /// <summary>
        /// Lets A's filletable update the stored construction in place against B, then rebuilds
        /// when forced or when the construction is still valid. Returns the construction's
        /// validity, or false when nothing has been built. FilletA and FilletB are resolved again
        /// on each read.
        /// </summary>
        private bool RefreshConstruction(bool ignoreValidity)
        {
            if (_construction != null)
            {
                FilletA.RefreshConstructionInfo(_construction, FilletB);
                if (ignoreValidity || _construction.IsValid)
                {
                    Reconstruct(FilletA, FilletB, _construction);
                }

                return _construction.IsValid;
            }

            return false;
        }

        /// <summary>
        /// &amp;&amp; binds before ||, so a rebuild happens when the new construction is valid and
        /// strictly better, or when a and b are the filletables already in use. With float metrics,
        /// a current 0.5 and a new 0.3 give a rebuild; a new 0.7 rebuilds only for the same ids.
        /// </summary>
        private void Refresh(ILevelEditorFilletable a, ILevelEditorFilletable b)
        {
            var construction = a.GetConstructionInfo(b);
            if (construction.IsValid && construction.Metric.CompareTo(_metric) < 0 || SameIds(a, b))
            {
                Reconstruct(a, b, construction);
            }
        }

        /// <summary>
        /// When the settings still judge this fillet right for the construction's angle, it is
        /// updated in place. Otherwise it is removed and a new fillet is added for the same
        /// filletables and construction, and that fillet picks up the pair's colour in Construct.
        /// </summary>
        private void Reconstruct(ILevelEditorFilletable a, ILevelEditorFilletable b, LevelEditorFilletConstruction construction)
        {
            GDbg.assert(Helpers.IsNotNull(ReturnPool), "LevelEditorFillet.Reconstruct() - ReturnPool is null for " + Placeable.transform.GetPath());

            if (UGCSingletonScriptableObject<LevelEditorFilletSettings>.Instance.IsMostAppropriateFillet(this, construction.Angle))
            {
                _construction = construction;
                _metric = construction.Metric;
                SetIds(a, b);
                SetLocation(construction);
                UpdateFilletCylinder(construction);
            }
            else
            {
                RemoveFillet(this);
                AddFillet(a, b, construction);
            }
        }

        /// <summary>
        /// Returns the first fillet under a whose other end is b, or null. When several exist,
        /// HashSet order decides which one.
        /// </summary>
        private static LevelEditorFillet LookupFillet(LevelEditorPlaceableObject a, LevelEditorPlaceableObject b)
        {
            HashSet<LevelEditorFillet> fillets;
            if (_filletsByPlaceableObject.TryGetValue(a, out fillets))
            {
                foreach (var fillet in fillets)
                {
                    if (fillet._placeableA == b || fillet._placeableB == b)
                    {
                        return fillet;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Lazy version that yields every fillet between the two objects. Callers that change
        /// fillets while iterating copy the result first.
        /// </summary>
        private static IEnumerable<LevelEditorFillet> LookupFillets(LevelEditorPlaceableObject ap, LevelEditorPlaceableObject bp)
        {
            HashSet<LevelEditorFillet> fillets;
            if (_filletsByPlaceableObject.TryGetValue(ap, out fillets))
            {
                foreach (var fillet in fillets)
                {
                    if (fillet._placeableA == bp || fillet._placeableB == bp)
                    {
                        yield return fillet;
                    }
                }
            }
        }

        /// <summary>
        /// Removes every fillet indexed under po, which is used as given. The set is copied because
        /// each removal unregisters from it.
        /// </summary>
        public static void CullFilletsForPlaceable(LevelEditorPlaceableObject po)
        {
            HashSet<LevelEditorFillet> placeableFillets;
            if (Helpers.IsNotNull(po) && _filletsByPlaceableObject.TryGetValue(po, out placeableFillets))
            {
                var filletsToBeRemoved = new HashSet<LevelEditorFillet>(placeableFillets);
                foreach (var fillet in filletsToBeRemoved)
                {
                    RemoveFillet(fillet);
                }
            }
        }

        /// <summary>
        /// True only when test is the own placeable of a fillet indexed under both a's and b's
        /// objects. Both lookups use the placeable objects, not the filletable ids.
        /// </summary>
        public static bool IsAFilletOfAAndB(LevelEditorPlaceableObject test, ILevelEditorFilletable a, ILevelEditorFilletable b)
        {
            HashSet<LevelEditorFillet> afs;
            HashSet<LevelEditorFillet> bfs;
            
            return Helpers.IsNotNull(test) 
                   && Helpers.IsNotNull(a) && Helpers.IsNotNull(a.PlaceableObject) 
                   && Helpers.IsNotNull(b) && Helpers.IsNotNull(b.PlaceableObject) 
                   && _filletsByPlaceableObject.TryGetValue(a.PlaceableObject, out afs) 
                   && ContainsFilletPlaceable(afs, test) 
                   && _filletsByPlaceableObject.TryGetValue(b.PlaceableObject, out bfs) 
                   && ContainsFilletPlaceable(bfs, test);
        }

        /// <summary>
        /// The A and B lookups run only when all the null checks pass; B is checked when the piece
        /// is not found under A.
        /// </summary>
        public static bool IsAFilletOfAOrB(LevelEditorPlaceableObject test, ILevelEditorFilletable a, ILevelEditorFilletable b)
        {
            HashSet<LevelEditorFillet> afs;
            HashSet<LevelEditorFillet> bfs;
            return Helpers.IsNotNull(test) 
                && Helpers.IsNotNull(a) && Helpers.IsNotNull(a.PlaceableObject) 
                && Helpers.IsNotNull(b) && Helpers.IsNotNull(b.PlaceableObject) 
                && (_filletsByPlaceableObject.TryGetValue(a.PlaceableObject, out afs) 
                && ContainsFilletPlaceable(afs, test) 
                || _filletsByPlaceableObject.TryGetValue(b.PlaceableObject, out bfs) 
                && ContainsFilletPlaceable(bfs, test));
        }

        /// <summary>
        /// Compares each fillet's own placeable, not its endpoints.
        /// </summary>
        private static bool ContainsFilletPlaceable(IEnumerable<LevelEditorFillet> fillets, LevelEditorPlaceableObject placeable)
        {
            foreach (var fillet in fillets)
            {
                if (Helpers.IsNotNull(fillet) && fillet._placeable == placeable)
                {
                    return true;
                }
            }

            return false;
        }

        public static void SyncTransforms(LevelEditorPlaceableObject[] placeableObjects)
        {
            if (placeableObjects != null)
            {
                foreach (var placeableObject in placeableObjects)
                {
                    SyncTransforms(placeableObject);
                }
            }
        }

        /// <summary>
        /// Calls SyncTransform on every filletable of the object; null arrays and null objects are
        /// ignored.
        /// </summary>
        public static void SyncTransforms(LevelEditorPlaceableObject placeableObject)
        {
            if (Helpers.IsNotNull(placeableObject))
            {
                var filletables = LevelEditorSnappableBase.GetFilletables(placeableObject);
                foreach (var filletable in filletables)
                {
                    filletable.SyncTransform();
                }
            }
        }

        /// <summary>
        /// Lazy, so the index must not change while a caller is still iterating.
        /// </summary>
        public static IEnumerable<LevelEditorFillet> GetAttachedFillets(LevelEditorPlaceableObject po)
        {
            HashSet<LevelEditorFillet> fillets;
            if (Helpers.IsNotNull(po) && _filletsByPlaceableObject.TryGetValue(po, out fillets))
            {
                foreach (var fillet in fillets)
                {
                    yield return fillet;
                }
            }
        }

        /// <summary>
        /// Recreates a fillet between clones of the original endpoints, reusing the original
        /// construction and the original filletable ids resolved on the clones. The original pair's
        /// colour is copied to the clone pair first so that Construct applies it; the clone pair
        /// must not already have an entry, since Dictionary.Add throws on a duplicate key. The new
        /// fillet is then rebuilt without a validity check to fit the clones' positions.
        /// </summary>
        public static LevelEditorFillet AddFilletClone(LevelEditorFillet origFillet, LevelEditorPlaceableObject cloneA, LevelEditorPlaceableObject cloneB)
        {
            if (Helpers.IsNotNull(origFillet) && origFillet._construction != null && Helpers.IsNotNull(cloneA))
            {
                var idA = origFillet._idA;
                var ilefA = IdToFillet(cloneA, idA);
                if (ilefA != null && Helpers.IsNotNull(ilefA) && Helpers.IsNotNull(cloneB))
                {
                    var idB = origFillet._idB;
                    var ilefB = IdToFillet(cloneB, idB);

                    if (ilefB != null && Helpers.IsNotNull(ilefB))
                    {
                        var fillet = origFillet;
                        var index = 0;
                        var pair = new PlaceableObjectPair(fillet.PlaceableA, fillet.PlaceableB);
                        if (_filletColoursByPlaceableObjectPair.TryGetValue(pair, out index))
                        {
                            var newPair = new PlaceableObjectPair(cloneA, cloneB);
                            _filletColoursByPlaceableObjectPair.Add(newPair, index);
                        }

                        var newFillet = AddFillet(ilefA, ilefB, origFillet._construction);
                        newFillet.RefreshConstruction(true);
                        return newFillet;
                    }
                }
            }

            return null;
        }

        public void SetMaterial(Material material)
        {
            if (Helpers.IsNotNull(_filletCylinder))
            {
                _filletCylinder.SetMaterial(material);
            }
        }

        /// <summary>
        /// Caches the GetComponent result, null included, so a flagged object without the component
        /// is searched only once.
        /// </summary>
        public static bool AsFillet(LevelEditorPlaceableObject lepo, out LevelEditorFillet fillet)
        {
            if (Helpers.IsNull(lepo) || !lepo.IsAFillet)
            {
                fillet = null;
                return false;
            }

            if (!_placeableObjectAsFillet.TryGetValue(lepo, out fillet))
            {
                fillet = lepo.GetComponent<LevelEditorFillet>();
                _placeableObjectAsFillet[lepo] = fillet;
            }

            return Helpers.IsNotNull(fillet);
        }

        public static void UnregisterAsFillet(LevelEditorPlaceableObject lepo)
        {
            if (Helpers.IsNotNull(lepo))
            {
                _placeableObjectAsFillet.Remove(lepo);
            }
        }

        /// <summary>
        /// Switching on makes the fillet selectable: object colliders become active, base colliders
        /// turn into triggers, a rigidbody is added and the selection layer is set on the whole
        /// hierarchy. Switching off reverses each step.
        /// </summary>
        public void EnsureFilletPlaceableActive(bool active)
        {
            if (_placeableActive != active)
            {
                _placeableActive = active;

                var placeable = Placeable;
                foreach (var collider in ObjectColliders)
                {
                    collider.SetActiveObject(active);
                }

                foreach (var bCollider in BaseColliders)
                {
                    if (active)
                    {
                        bCollider.ConvertToTrigger();
                    }
                    else
                    {
                        bCollider.RevertFromTrigger();
                    }
                }

                if (active)
                {
                    placeable.ActivatePlaceableRigidBody();
                    placeable.SetLayerForThisAndChildren(LevelEditorPlaceableObject.SelectionLayer);
                }
                else
                {
                    placeable.RemovePlaceableRigidbody();
                    placeable.ResetLayerForThisAndChildren();
                }
            }
        }

        public static bool SerialiseFilletsAtTopLevel => true;

        /// <summary>
        /// Because _WriteVersion is the constant 3, only the latestVersion case runs; the older
        /// writers run only if that constant is changed.
        /// </summary>
        public UGCFilletDataSchema WriteDataSchema(LevelEditorPlaceableObject filletablePlaceableObject = null)
        {
            var filletSchema = new UGCFilletDataSchema { Version = _WriteVersion };

            const int latestVersion = _WriteVersion;
            switch (_WriteVersion)
            {
                case 1:
                    WriteDataSchema01(filletSchema, filletablePlaceableObject);
                    break;
                case 2:
                    WriteDataSchema02(filletSchema);
                    break;
                case latestVersion:
                    WriteDataSchema03(filletSchema);
                    break;
            }

            return filletSchema;
        }

        /// <summary>
        /// Version 1 stores the other endpoint's guid, found relative to the filletable object
        /// passed in, plus the colour and the fillet's own guid.
        /// </summary>
        private void WriteDataSchema01(UGCFilletDataSchema filletSchema, LevelEditorPlaceableObject filletablePlaceableObject)
        {
            GDbg.assert(Helpers.IsNotNull(filletablePlaceableObject), "LevelEditorFillet.WriteDataSchema01() - filletablePlaceableObject is null");

            filletSchema.ColourSwapIndex = GetColourSwapIndex();
            filletSchema.OtherGuid = GetOtherLEPO(filletablePlaceableObject).GetGuid();
            filletSchema.Guid = Placeable.GetGuid();
        }

        /// <summary>
        /// Version 2 stores both endpoint guids, both filletable ids and the construction, which is
        /// enough to rebuild the exact geometry in the editor.
        /// </summary>
        private void WriteDataSchema02(UGCFilletDataSchema filletSchema)
        {
            filletSchema.ColourSwapIndex = GetColourSwapIndex();
            filletSchema.PlaceableAGuid = PlaceableA.GetGuid();
            filletSchema.PlaceableBGuid = PlaceableB.GetGuid();
            filletSchema.FilletableIdA = _idA;
            filletSchema.FilletableIdB = _idB;

            if (_construction != null)
            {
                filletSchema.Construction = new UGCFilletConstructionDataSchema { ConstructionType = _construction.ConstructionType };
                _construction.WriteDataSchema(filletSchema.Construction);
            }
        }

        /// <summary>
        /// Version 3 adds the world position and the variant guid, so CreateFromDataSchema03MP can
        /// rebuild the fillet from its prefab without resolving the endpoints.
        /// </summary>
        private void WriteDataSchema03(UGCFilletDataSchema filletSchema)
        {
            filletSchema.ColourSwapIndex = GetColourSwapIndex();
            filletSchema.PlaceableAGuid = PlaceableA.GetGuid();
            filletSchema.PlaceableBGuid = PlaceableB.GetGuid();
            filletSchema.FilletableIdA = _idA;
            filletSchema.FilletableIdB = _idB;
            if (_construction != null)
            {
                filletSchema.Construction = new UGCFilletConstructionDataSchema { ConstructionType = _construction.ConstructionType };
                _construction.WriteDataSchema(filletSchema.Construction);
            }
            
            var position = _placeable.transform.position;
            filletSchema.Position = new[] { position.x, position.y, position.z };
            filletSchema.VariantGuid = _placeable.ObjectData.Guid;
        }

        /// <summary>
        /// A missing version is read as 1. Version 3 data is rebuilt from endpoints and ids inside
        /// the level editor, and from position, variant and construction elsewhere.
        /// </summary>
        public static void CreateFromDataSchema(UGCFilletDataSchema filletSchema, LevelEditorPlaceableObject placeable = null)
        {
            var version = filletSchema.Version ?? 1;

            switch (version)
            {
                case 1:
                    CreateFromDataSchema01(filletSchema, placeable);
                    break;
                case 2:
                    CreateFromDataSchema02(filletSchema);
                    break;
                case _WriteVersion:
                    
                    if (FraggleCommonManager.Instance.IsInLevelEditor)
                    {
                        CreateFromDataSchema03LE(filletSchema);
                    }
                    else
                    {
                        CreateFromDataSchema03MP(filletSchema);
                    }
                    break;
                default:
                    GDbg.assert(false, $"LevelEditorFillet.CreateFromDataSchema() - unhandled serialiser version {version}");
                    break;
            }
        }

        /// <summary>
        /// Version 1 holds no construction, so the fillet is found again by detection. If no fillet
        /// already joins the two objects, transforms are synced and UpdateFillets runs; the
        /// matching fillet then gets the saved colour and its saved guid back. If the other object
        /// cannot be found, the load ends with no assert.
        /// </summary>
        private static void CreateFromDataSchema01(UGCFilletDataSchema filletSchema, LevelEditorPlaceableObject placeable)
        {
            var guid = placeable.GetGuid();

            if (!filletSchema.OtherGuid.HasValue)
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema01() - OtherGuid is null");
                return;
            }

            var other = LevelLoader.GetPlaceableFromGuid(filletSchema.OtherGuid.Value);
            if (Helpers.IsNull(other))
            {
                return;
            }

            var otherGuid = other.GetGuid();

            var found = false;
            foreach (var fillet in GetAttachedFillets(placeable))
            {
                if (fillet.Match(guid, otherGuid))
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                SyncTransforms(new[] { placeable, other });
                UpdateFillets(placeable);

                foreach (var fillet in GetAttachedFillets(placeable))
                {
                    if (fillet.Match(guid, otherGuid))
                    {
                        var colourSwap = fillet.gameObject.GetComponent<LevelEditorColourSwapParameter>();
                        if (Helpers.IsNotNull(colourSwap))
                        {
                            ReadColourSwap(colourSwap, filletSchema);

                            GDbg.assert(filletSchema.Guid.HasValue, "LevelEditor.LevelEditorFillet.CreateFromDataSchema01() - filletSchema.GUID is null");
                            fillet.Placeable.SetGuid(filletSchema.Guid.GetValueOrDefault());
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// A reused carrier that passes the colour index through the parameter's Read; only
        /// ColourSwapIndex is set on it.
        /// </summary>
        private static readonly UGCObjectDataSchema _colourSwapTempSchema = new UGCObjectDataSchema();

        private static void ReadColourSwap(LevelEditorColourSwapParameter colourSwap, UGCFilletDataSchema filletSchema)
        {
            _colourSwapTempSchema.ColourSwapIndex = filletSchema.ColourSwapIndex;
            colourSwap.Read(_colourSwapTempSchema);
        }

        /// <summary>
        /// Each missing guid, object, id, filletable or construction field asserts and abandons the
        /// load. Construction type 0 is read as a bar and type 1 as a face, both bound to the
        /// resolved filletables, and the saved colour is then applied to the new fillet.
        /// </summary>
        private static void CreateFromDataSchema02(UGCFilletDataSchema filletSchema)
        {
            if (!filletSchema.PlaceableAGuid.HasValue)
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema02() - PlaceableAGuid is null");
                return;
            }

            var placeableA = LevelLoader.GetPlaceableFromGuid(filletSchema.PlaceableAGuid.Value);
            if (Helpers.IsNull(placeableA))
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema02() - placeableA is null");
                return;
            }

            if (!filletSchema.PlaceableBGuid.HasValue)
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema02() - PlaceableBGuid is null");
                return;
            }

            var placeableB = LevelLoader.GetPlaceableFromGuid(filletSchema.PlaceableBGuid.Value);
            if (Helpers.IsNull(placeableB))
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema02() - placeableB is null");
                return;
            }

            if (!filletSchema.FilletableIdA.HasValue)
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema02() - FilletableIdA is null");
                return;
            }

            if (!filletSchema.FilletableIdB.HasValue)
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema02() - FilletableIdB is null");
                return;
            }

            var filletableA = IdToFillet(placeableA, filletSchema.FilletableIdA.Value);
            if (Helpers.IsNull(filletableA))
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema02() - filletableA is null");
                return;
            }

            var filletableB = IdToFillet(placeableB, filletSchema.FilletableIdB.Value);
            if (Helpers.IsNull(filletableB))
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema02() - FilletB is null");
                return;
            }

            var filletConstructionSchema = filletSchema.Construction;
            if (filletConstructionSchema == null)
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema02() - Construction is null");
                return;
            }

            if (!filletConstructionSchema.ConstructionType.HasValue)
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema02() - ConstructionType is null");
                return;
            }

            LevelEditorFilletConstruction construction;
            var constructionType = filletConstructionSchema.ConstructionType.Value;
            switch (constructionType)
            {
                case 0:
                    construction = LevelEditorSnappableFilletBar.FromDataSchema(filletConstructionSchema, filletableA, filletableB);
                    break;
                case 1:
                    construction = LevelEditorSnappableFilletFace.FromDataSchema(filletConstructionSchema, filletableA, filletableB);
                    break;
                default:
                    GDbg.assert(false, $"LevelEditorFillet.CreateFromDataSchema02() - unhandled constructionType {constructionType}");
                    return;
            }

            if (construction != null)
            {
                var newFillet = AddFillet(filletableA, filletableB, construction);
                if (Helpers.IsNotNull(newFillet) && Helpers.IsNotNull(newFillet._colourSwapParameter))
                {
                    ReadColourSwap(newFillet._colourSwapParameter, filletSchema);
                }
            }
        }

        /// <summary>
        /// Same checks and construction types as version 2; this path does not use the position and
        /// variant stored in the data.
        /// </summary>
        private static void CreateFromDataSchema03LE(UGCFilletDataSchema filletSchema)
        {
            if (!filletSchema.PlaceableAGuid.HasValue)
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema03LE() - PlaceableAGuid is null");
                return;
            }

            var placeableA = LevelLoader.GetPlaceableFromGuid(filletSchema.PlaceableAGuid.Value);
            if (Helpers.IsNull(placeableA))
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema03LE() - placeableA is null");
                return;
            }

            if (!filletSchema.PlaceableBGuid.HasValue)
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema03LE() - PlaceableBGuid is null");
                return;
            }

            var placeableB = LevelLoader.GetPlaceableFromGuid(filletSchema.PlaceableBGuid.Value);
            if (Helpers.IsNull(placeableB))
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema03LE() - placeableB is null");
                return;
            }

            if (!filletSchema.FilletableIdA.HasValue)
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema03LE() - FilletableIdA is null");
                return;
            }

            if (!filletSchema.FilletableIdB.HasValue)
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema03LE() - FilletableIdB is null");
                return;
            }

            var filletableA = IdToFillet(placeableA, filletSchema.FilletableIdA.Value);
            if (Helpers.IsNull(filletableA))
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema03LE() - filletableA is null");
                return;
            }

            var filletableB = IdToFillet(placeableB, filletSchema.FilletableIdB.Value);
            if (Helpers.IsNull(filletableB))
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema03LE() - FilletB is null");
                return;
            }

            var filletConstructionSchema = filletSchema.Construction;
            if (filletConstructionSchema == null)
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema03LE() - Construction is null");
                return;
            }

            if (!filletConstructionSchema.ConstructionType.HasValue)
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema03LE() - ConstructionType is null");
                return;
            }

            LevelEditorFilletConstruction construction;
            var constructionType = filletConstructionSchema.ConstructionType.Value;
            switch (constructionType)
            {
                case 0:
                    construction = LevelEditorSnappableFilletBar.FromDataSchema(filletConstructionSchema, filletableA, filletableB);
                    break;
                case 1:
                    construction = LevelEditorSnappableFilletFace.FromDataSchema(filletConstructionSchema, filletableA, filletableB);
                    break;
                default:
                    GDbg.assert(false, $"LevelEditorFillet.CreateFromDataSchema03LE() - unhandled constructionType {constructionType}");
                    return;
            }

            if (construction != null)
            {
                var newFillet = AddFillet(filletableA, filletableB, construction);
                if (Helpers.IsNotNull(newFillet) && Helpers.IsNotNull(newFillet._colourSwapParameter))
                {
                    ReadColourSwap(newFillet._colourSwapParameter, filletSchema);
                }
            }
        }

        /// <summary>
        /// Outside the editor the fillet is built from saved data alone. That data is the position
        /// array, a variant asset that must be a PlaceableVariant_Fillet whose prefab has this
        /// component, and a face construction read without filletables. Only construction type 1 is
        /// accepted here.
        /// </summary>
        private static void CreateFromDataSchema03MP(UGCFilletDataSchema filletSchema)
        {
            var pos = filletSchema.Position;
            if (pos.IsNullOrEmpty())
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema03MP() - position is null");
                return;
            }

            var wp = new Vector3(pos[0], pos[1], pos[2]);

            if (!filletSchema.VariantGuid.HasValue)
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema03MP() - VariantGuid is null");
                return;
            }

            var registry = AssetRegistry.Instance;
            var loadable = registry.LoadAsset(filletSchema.VariantGuid.Value);
            if (Helpers.IsNull(loadable))
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema03MP() - loadable is null");
                return;
            }

            var asset = loadable.Asset;
            if (Helpers.IsNull(asset))
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema03MP() - loadable.Asset is null");
                return;
            }

            if (!(asset is PlaceableVariant_Fillet variantFillet))
            {
                GDbg.assert(false, $"LevelEditorFillet.CreateFromDataSchema03MP() - loadable.Asset should be PlaceableVariant_Fillet but is {asset.GetType()}");
                return;
            }

            if (Helpers.IsNull(variantFillet.Prefab))
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema03MP() - variantFillet.Prefab is null");
                return;
            }

            var filletPrefab = variantFillet.Prefab.GetComponent<LevelEditorFillet>();
            if (Helpers.IsNull(filletPrefab))
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema03MP() - filletPrefab is null");
                return;
            }

            var filletConstructionSchema = filletSchema.Construction;
            if (filletConstructionSchema == null)
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema03MP() - Construction is null");
                return;
            }

            if (!filletConstructionSchema.ConstructionType.HasValue)
            {
                GDbg.assert(false, "LevelEditorFillet.CreateFromDataSchema03MP() - ConstructionType is null");
                return;
            }

            LevelEditorFilletConstruction construction;
            var constructionType = filletConstructionSchema.ConstructionType.Value;
            switch (constructionType)
            {
                case 1:
                    construction = LevelEditorSnappableFilletFace.FromDataSchema(filletConstructionSchema, null, null);
                    break;
                default:
                    GDbg.assert(false, $"LevelEditorFillet.CreateFromDataSchema03MP() - unhandled constructionType {constructionType}");
                    return;
            }

            if (construction != null)
            {
                var newFillet = AddFillet(filletPrefab, wp, construction);
                if (Helpers.IsNotNull(newFillet) && Helpers.IsNotNull(newFillet._colourSwapParameter))
                {
                    ReadColourSwap(newFillet._colourSwapParameter, filletSchema);
                }
            }
        }

        public static IEnumerable<LevelEditorFillet> GetAllFillets()
        {
            var seen = new HashSet<LevelEditorFillet>();
            foreach (var filletsByPlaceable in _filletsByPlaceableObject)
            {
                foreach (var fillet in filletsByPlaceable.Value)
                {
                    if (!seen.Add(fillet))
                    {
                        yield return fillet;
                    }
                }
            }
        }

        /// <summary>
        /// The prevent record is built before removal because it reads the endpoints, which
        /// RemoveFillet's Cleanup nulls.
        /// </summary>
        public void Delete()
        {
            AddToPreventedFillets(new PreventedFillet(this));
            RemoveFillet(this);
        }

        private static void AddToPreventedFillets(PreventedFillet preventedFillet)
        {
            _preventedfillets.Add(preventedFillet);
        }

        public static void AddToPreventedFillets(UGCPreventedFilletDataSchema schema)
        {
            AddToPreventedFillets(PreventedFillet.CreateFromDataSchema(schema));
        }

        private static void RemoveFromPreventedFillets(PreventedFillet preventedFillet)
        {
            _preventedfillets.Remove(preventedFillet);
        }

        /// <summary>
        /// The set's comparer matches only the guids in A/B order, so the swapped pair is tested
        /// too, and the construction-prevent argument does not change the match. Swap acts on the
        /// local copy.
        /// </summary>
        public static bool IsPrevented(ILevelEditorFilletable a, ILevelEditorFilletable b, LevelEditorFilletConstruction.IConstructionFilletPrevent constructionPrevent = null)
        {
            var preventedFillet = new PreventedFillet(a, b, constructionPrevent);
            return _preventedfillets.Contains(preventedFillet) || _preventedfillets.Contains(preventedFillet.Swap());
        }

        /// <summary>
        /// Pairs the full fillet data with its prevent record so that undo can restore both.
        /// </summary>
        public UGCDeleteFilletSchema WriteDeleteFilletSchema()
        {
            var deleteFilletSchema = new UGCDeleteFilletSchema {Version = _DeleteFilletWriteVersion};
            WriteDeleteFilletSchema01(deleteFilletSchema);
            return deleteFilletSchema;
        }

        private void WriteDeleteFilletSchema01(UGCDeleteFilletSchema schema)
        {
            schema.FilletData = WriteDataSchema(Placeable);

            var preventedFillet = new PreventedFillet(this);
            schema.PreventedFilletData = preventedFillet.WritePreventedFilletDataSchema();
        }

        /// <summary>
        /// Writes only prevented pairs whose two objects still resolve by guid. Returns null, not
        /// an empty array, when none qualify.
        /// </summary>
        public static UGCPreventedFilletDataSchema[] SavePreventedFillets()
        {
            var iter = GetPreventedFilletForSaving();

            if (iter != null && iter.MoveNext())
            {
                var preventedFillets = new List<UGCPreventedFilletDataSchema>();

                WriteOut(preventedFillets, iter.Current);

                while (iter.MoveNext())
                {
                    WriteOut(preventedFillets, iter.Current);
                }

                if (preventedFillets.Count > 0)
                {
                    return preventedFillets.ToArray();
                }
            }

            return null;
        }

        private static void WriteOut(List<UGCPreventedFilletDataSchema> preventedFillets, PreventedFillet preventedFillet)
        {
            preventedFillets.Add(preventedFillet.WritePreventedFilletDataSchema());
        }

        private static IEnumerator<PreventedFillet> GetPreventedFilletForSaving()
        {
            foreach (var prevented in _preventedfillets)
            {
                if (Helpers.IsNotNull(LevelLoader.GetPlaceableFromGuid(prevented.GuidA)) && Helpers.IsNotNull(LevelLoader.GetPlaceableFromGuid(prevented.GuidB)))
                {
                    yield return prevented;
                }
            }
        }

        /// <summary>
        /// Undo of Delete: lifts the prevention first, then recreates the fillet from its saved
        /// data.
        /// </summary>
        public static void UndoDeleteFromSchema(UGCDeleteFilletSchema deleteFilletSchema)
        {
            var filletSchema = deleteFilletSchema.FilletData;
            if (filletSchema == null)
            {
                GDbg.assert(false, "LevelEditorFillet.UndoDelete() - FilletData is null");
                return;
            }

            var preventedFilletSchema = deleteFilletSchema.PreventedFilletData;
            if (preventedFilletSchema == null)
            {
                GDbg.assert(false, "LevelEditorFillet.UndoDelete() - PreventedFilletData is null");
                return;
            }

            var preventedFillet = PreventedFillet.CreateFromDataSchema(preventedFilletSchema);
            RemoveFromPreventedFillets(preventedFillet);
            CreateFromDataSchema(filletSchema);
        }

        /// <summary>
        /// Returns null instead of an empty array when the group main object has no fillets.
        /// </summary>
        private static UGCFilletDataSchema[] CollectFilletDataForPlaceable(LevelEditorPlaceableObject placeable)
        {
            placeable = LevelEditorGroup.FloorGroupMainOrSelf(placeable);
            
            HashSet<LevelEditorFillet> attachedFillets;
            if (_filletsByPlaceableObject.TryGetValue(placeable, out attachedFillets))
            {
                // The first MoveNext decides whether a list is allocated; with no fillets the
                // method falls through to null.
                using (var iter = attachedFillets.GetEnumerator())
                {
                    if (iter.MoveNext())
                    {
                        var fillets = new List<UGCFilletDataSchema>();

                        WriteOut(fillets, iter.Current);

                        while (iter.MoveNext())
                        {
                            WriteOut(fillets, iter.Current);
                        }

                        if (fillets.Count > 0)
                        {
                            return fillets.ToArray();
                        }
                    }
                }
            }

            return null;
        }

        internal static void WriteOut(List<UGCFilletDataSchema> fillets, LevelEditorFillet fillet)
        {
            if (Helpers.IsNotNull(fillet))
            {
                fillets.Add(fillet.WriteDataSchema());
            }
        }

        /// <summary>
        /// For a fillet, snapshots the fillets of both its endpoints, because restoring works per
        /// endpoint; for any other object, it snapshots that object's own fillets. Returns null
        /// when nothing was recorded.
        /// </summary>
        public static UGCFilletSnapshotSchema[] RecordFilletSnapshot(LevelEditorPlaceableObject placeable)
        {
            List<UGCFilletSnapshotSchema> snapshots = null;

            placeable = LevelEditorGroup.FloorGroupMainOrSelf(placeable);

            if (placeable.IsAFillet)
            {
                LevelEditorFillet fillet;
                if (AsFillet(placeable, out fillet))
                {
                    RecordSnapshot(fillet._placeableA, ref snapshots);
                    RecordSnapshot(fillet._placeableB, ref snapshots);
                }
            }
            else
            {
                RecordSnapshot(placeable, ref snapshots);
            }

            return snapshots.IsNullOrEmpty() ? null : snapshots.ToArray();
        }

        /// <summary>
        /// Adds one entry, keyed by the object's guid, only when the object has fillets; the list
        /// is created on first use.
        /// </summary>
        private static void RecordSnapshot(LevelEditorPlaceableObject po, ref List<UGCFilletSnapshotSchema> snapshots)
        {
            var filletSchemas = CollectFilletDataForPlaceable(po);
            if (!filletSchemas.IsNullOrEmpty())
            {
                if (snapshots == null)
                {
                    snapshots = new List<UGCFilletSnapshotSchema>(2);
                }

                snapshots.Add(new UGCFilletSnapshotSchema
                {
                    PlaceableGuid = po.GetGuid(),
                    FilletData = filletSchemas
                });
            }
        }

        /// <summary>
        /// Replaces the object's current fillets with the recorded ones. Every fillet on its group
        /// main object is removed, working from a copy of the set, then each saved schema is
        /// recreated.
        /// </summary>
        private static void RestoreSnapshot(UGCFilletSnapshotSchema filletSnapshot)
        {
            if (!filletSnapshot.PlaceableGuid.HasValue)
            {
                GDbg.assert(false, "LevelEditorFillet.RestoreSnapshot() - PlaceableGuid is null");
                return;
            }

            var placeable = LevelLoader.GetPlaceableFromGuid(filletSnapshot.PlaceableGuid.Value);
            if (Helpers.IsNull(placeable))
            {
                GDbg.assert(false, "LevelEditorFillet.RestoreSnapshot() - placeable is null");
                return;
            }

            placeable = LevelEditorGroup.FloorGroupMainOrSelf(placeable);

            HashSet<LevelEditorFillet> fillets;
            if (_filletsByPlaceableObject.TryGetValue(placeable, out fillets))
            {
                var tempFillets = new HashSet<LevelEditorFillet>(fillets);
                foreach (var fillet in tempFillets)
                {
                    RemoveFillet(fillet);
                }
            }

            if (!filletSnapshot.FilletData.IsNullOrEmpty())
            {
                for (var i = 0; i < filletSnapshot.FilletData.Length; i++)
                {
                    CreateFromDataSchema(filletSnapshot.FilletData[i]);
                }
            }
        }

        public static void RestoreSnapshot(UGCFilletSnapshotSchema[] filletsSnapshot)
        {
            if (!filletsSnapshot.IsNullOrEmpty())
            {
                for (var i = 0; i < filletsSnapshot.Length; i++)
                {
                    RestoreSnapshot(filletsSnapshot[i]);
                }
            }
        }

        /// <summary>
        /// Keyed by guids rather than object references, so the key still matches after fillets are
        /// rebuilt; a null side becomes Guid.Empty.
        /// </summary>
        private struct PlaceableObjectPair
        {
            public Guid First { get; set; }
            public Guid Second { get; set; }

            public PlaceableObjectPair(LevelEditorPlaceableObject placeableA, LevelEditorPlaceableObject placeableB) : this()
            {
                First = Helpers.IsNotNull(placeableA) ? placeableA.GetGuid() : Guid.Empty;
                Second = Helpers.IsNotNull(placeableB) ? placeableB.GetGuid() : Guid.Empty;
            }

            public PlaceableObjectPair(ILevelEditorFilletable filletableA, ILevelEditorFilletable filletableB) : this()
            {
                First = Helpers.IsNotNull(filletableA) ? filletableA.PlaceableObject.GetGuid() : Guid.Empty;
                Second = Helpers.IsNotNull(filletableB) ? filletableB.PlaceableObject.GetGuid() : Guid.Empty;
            }
        }

        /// <summary>
        /// Pairs match in either order, and XOR of the two hashes is symmetric, so (A,B) and (B,A)
        /// land in the same bucket and compare equal.
        /// </summary>
        private class PlaceableObjectPairComparer : IEqualityComparer<PlaceableObjectPair>
        {
            public bool Equals(PlaceableObjectPair p1, PlaceableObjectPair p2)
            {
                return (p1.First == p2.First && p1.Second == p2.Second) || (p1.First == p2.Second && p1.Second == p2.First);
            }

            public int GetHashCode(PlaceableObjectPair p)
            {
                var hash = p.First.GetHashCode() ^ p.Second.GetHashCode();
                return hash.GetHashCode();
            }
        }

        /// <summary>
        /// Identifies a deleted fillet by both object guids, both filletable ids and an optional
        /// construction-specific prevent record.
        /// </summary>
        private struct PreventedFillet
        {
            private Guid _guidA;
            private Guid _guidB;
            private int _filletableIdA;
            private int _filletableIdB;
            private readonly LevelEditorFilletConstruction.IConstructionFilletPrevent _constructionPrevent;

            private const int _PreventedFilletWriteVersion = 1;

            public Guid GuidA
            {
                get { return _guidA; }
            }

            public Guid GuidB
            {
                get { return _guidB; }
            }

            public int FilletableIdA
            {
                get { return _filletableIdA; }
            }

            public int FilletableIdB
            {
                get { return _filletableIdB; }
            }

            public LevelEditorFilletConstruction.IConstructionFilletPrevent ConstructionPrevent
            {
                get { return _constructionPrevent; }
            }

            /// <summary>
            /// Reads the fillet's endpoints, so it must be built before Cleanup nulls them.
            /// </summary>
            public PreventedFillet(LevelEditorFillet fillet)
            {
                _guidA = fillet._placeableA.GetGuid();
                _filletableIdA = fillet._idA;
                _guidB = fillet._placeableB.GetGuid();
                _filletableIdB = fillet._idB;
                _constructionPrevent = fillet._construction?.Prevent;
            }

            public PreventedFillet(ILevelEditorFilletable filletableA, ILevelEditorFilletable filletableB, LevelEditorFilletConstruction.IConstructionFilletPrevent constructionPrevent)
            {
                _guidA = filletableA.PlaceableObject.GetGuid();
                _filletableIdA = filletableA.Id;
                _guidB = filletableB.PlaceableObject.GetGuid();
                _filletableIdB = filletableB.Id;
                _constructionPrevent = constructionPrevent;
            }

            private PreventedFillet(Guid guidA, Guid guidB, int filletableIdA, int filletableIdB, LevelEditorFilletConstruction.IConstructionFilletPrevent constructionPrevent)
            {
                _guidA = guidA;
                _filletableIdA = filletableIdA;
                _guidB = guidB;
                _filletableIdB = filletableIdB;
                _constructionPrevent = constructionPrevent;
            }

            public UGCPreventedFilletDataSchema WritePreventedFilletDataSchema()
            {
                var schema = new UGCPreventedFilletDataSchema { Version = _PreventedFilletWriteVersion };
                WritePreventedFilletDataSchema01(schema);
                return schema;
            }

            private void WritePreventedFilletDataSchema01(UGCPreventedFilletDataSchema schema)
            {
                schema.PlaceableAGuid = _guidA;
                schema.PlaceableBGuid = _guidB;
                schema.FilletableIdA = _filletableIdA;
                schema.FilletableIdB = _filletableIdB;
                _constructionPrevent?.WriteDataSchema(schema);
            }

            /// <summary>
            /// A missing version is read as 1. Unknown versions assert and return a default record,
            /// as do missing fields in CreateFromDataSchema01.
            /// </summary>
            public static PreventedFillet CreateFromDataSchema(UGCPreventedFilletDataSchema schema)
            {
                var version = schema.Version ?? 1;

                switch (version)
                {
                    case _PreventedFilletWriteVersion:
                        return CreateFromDataSchema01(schema);
                    default:
                        GDbg.assert(false, "LevelEditorFillet.PreventedFillet.CreateFromDataSchema() - unhandled serialiser version " + version);
                        return default(PreventedFillet);
                }
            }

            private static PreventedFillet CreateFromDataSchema01(UGCPreventedFilletDataSchema schema)
            {
                if (!schema.PlaceableAGuid.HasValue)
                {
                    GDbg.assert(false, "LevelEditorFillet.PreventedFillet.CreateFromDataSchema01() - PlaceableAGuid is null");
                    return default(PreventedFillet);
                }

                if (!schema.PlaceableBGuid.HasValue)
                {
                    GDbg.assert(false, "LevelEditorFillet.PreventedFillet.CreateFromDataSchema01() - PlaceableBGuid is null");
                    return default(PreventedFillet);
                }

                if (!schema.FilletableIdA.HasValue)
                {
                    GDbg.assert(false, "LevelEditorFillet.PreventedFillet.CreateFromDataSchema01() - FilletableIdA is null");
                    return default(PreventedFillet);
                }

                if (!schema.FilletableIdB.HasValue)
                {
                    GDbg.assert(false, "LevelEditorFillet.PreventedFillet.CreateFromDataSchema01() - FilletableIdB is null");
                    return default(PreventedFillet);
                }

                // Only construction type 1, the face, has a prevent record; with no type there is
                // none.
                LevelEditorFilletConstruction.IConstructionFilletPrevent constructionPrevent = null;
                if (schema.ConstructionType.HasValue)
                {
                    var constructionType = schema.ConstructionType.Value;
                    switch (constructionType)
                    {
                        case 1:
                            constructionPrevent = LevelEditorSnappableFilletFace.FromDataSchema(schema);
                            break;
                        default:
                            GDbg.assert(false, "LevelEditorFillet.PreventedFillet.CreateFromDataSchema01() - unhandled constructionType " + constructionType);
                            return default(PreventedFillet);
                    }
                }

                return new PreventedFillet(schema.PlaceableAGuid.Value, schema.PlaceableBGuid.Value, schema.FilletableIdA.Value, schema.FilletableIdB.Value, constructionPrevent);
            }

            /// <summary>
            /// Swaps A and B in this value and returns it, and asks the prevent record to swap
            /// itself as well.
            /// </summary>
            public PreventedFillet Swap()
            {
                Helpers.Swap(ref _guidA, ref _guidB);
                Helpers.Swap(ref _filletableIdA, ref _filletableIdB);
                _constructionPrevent?.Swap();
                return this;
            }
        }

        /// <summary>
        /// With CompareObjectsOnly set, only the two guids are compared, in order. Otherwise the
        /// ids and the prevent record must match too.
        /// </summary>
        private class PreventedFilletComparer : IEqualityComparer<PreventedFillet>
        {
            public bool CompareObjectsOnly { get; set; }

            public bool Equals(PreventedFillet x, PreventedFillet y)
            {
                if (CompareObjectsOnly)
                {
                    return x.GuidA.Equals(y.GuidA) && x.GuidB.Equals(y.GuidB);
                }

                return x.GuidA.Equals(y.GuidA)
                       && x.GuidB.Equals(y.GuidB)
                       && x.FilletableIdA.Equals(y.FilletableIdA)
                       && x.FilletableIdB.Equals(y.FilletableIdB)
                       && (x.ConstructionPrevent != null
                           ? y.ConstructionPrevent != null && ((IEquatable<LevelEditorFilletConstruction.IConstructionFilletPrevent>)x.ConstructionPrevent).Equals(y.ConstructionPrevent)
                           : y.ConstructionPrevent == null);
            }

            /// <summary>
            /// Combines hashes by multiplying by 397 and XOR-ing; unchecked lets the products wrap
            /// instead of throwing. Returning right after the guids keeps the hash consistent with
            /// guid-only equality.
            /// </summary>
            public int GetHashCode(PreventedFillet obj)
            {
                unchecked
                {
                    var hash = obj.GuidA.GetHashCode();
                    hash = hash * 397 ^ obj.GuidB.GetHashCode();
                    if (CompareObjectsOnly)
                    {
                        return hash;
                    }

                    hash = hash * 397 ^ obj.FilletableIdA;
                    hash = hash * 397 ^ obj.FilletableIdB;
                    hash = hash * 397 ^ (obj.ConstructionPrevent?.GetHashCode() ?? 0);
                    return hash;
                }
            }
        }
    }
}
