/*
 * Marks points on placed objects where walls can attach, and keeps static registries of them for
 * editor-wide visibility, usability and lookup queries. Each component registers itself under its
 * parent placeable in Start and removes itself in OnDestroy. Floor attach-point data is registered
 * separately through RegisterFloorDataForPlaceable. The static methods walk both registries, and
 * showing a point generally requires it to be usable. Component points are handed out through a
 * private adapter implementing ILevelEditorWallAttachPointData, so callers see both kinds through
 * one interface.
 */
using System.Collections.Generic;
using UnityEngine;
using Albenia.Framework;

// ReSharper disable once CheckNamespace
namespace LevelEditor
{
    public class LevelEditorWallAttachPoint : MonoBehaviour
    {
        /// <summary>
        /// These renderers are switched on and off to show or hide the point; they are not taken
        /// from the children automatically.
        /// </summary>
        [SerializeField] private Renderer[] _renderers = System.Array.Empty<Renderer>();

        /// <summary>
        /// Resolved in Start and used as this point's key in the per-placeable registry.
        /// </summary>
        private LevelEditorPlaceableObject _placeableObject;

        private bool _visible = true;

        /// <summary>
        /// Cleared per placeable by SetUsableForPlaceable. Unusable points are skipped by
        /// SetVisibleAll and GetAttachPoints, and the per-placeable visibility calls force them
        /// hidden.
        /// </summary>
        private bool CurrentlyUsable { get; set; } = true;

        /// <summary>
        /// Filled only from Start; a placeable's entry is dropped once its last point is destroyed,
        /// so no empty sets remain.
        /// </summary>
        private static readonly Dictionary<LevelEditorPlaceableObject, HashSet<LevelEditorWallAttachPoint>>
            _sAttachPointsPerPlaceableObject
                = new Dictionary<LevelEditorPlaceableObject, HashSet<LevelEditorWallAttachPoint>>();

        /// <summary>
        /// Holds floor attach-point data, filled only by RegisterFloorDataForPlaceable and emptied
        /// by UnregisterFloorDataForPlaceable or ClearCaches.
        /// </summary>
        private static readonly Dictionary<LevelEditorPlaceableObject, LevelEditorDrawableAttachPointsData>
            _sFloorDataPerPlaceableObject
                = new Dictionary<LevelEditorPlaceableObject, LevelEditorDrawableAttachPointsData>();

        private static ILevelEditorWallAttachPointData ToILevelEditorWallAttachPointData(
            LevelEditorWallAttachPoint ap) => new LevelEditorWallAttachPointData(ap);

        /// <summary>
        /// The setter touches renderers only when the value changes, while SetVisible always
        /// rewrites every renderer.
        /// </summary>
        private bool Visible
        {
            get => _visible;
            set
            {
                if (_visible != value)
                {
                    SetVisible(value);
                }
            }
        }

        private void SetVisible(bool visible)
        {
            _visible = visible;
            if (_renderers != null)
            {
                foreach (var r in _renderers)
                {
                    r.enabled = _visible;
                }
            }
        }

        /// <summary>
        /// Points with no placeable parent are never registered, so the static methods never reach
        /// them. Every point starts hidden and usable.
        /// </summary>
        private void Start()
        {
            _placeableObject = FindPlaceableObject();
            if (_placeableObject.IsNotNull())
            {
                if (!_sAttachPointsPerPlaceableObject.TryGetValue(_placeableObject, out var attachPointSet))
                {
                    attachPointSet = new HashSet<LevelEditorWallAttachPoint>();
                    _sAttachPointsPerPlaceableObject.Add(_placeableObject, attachPointSet);
                }

                attachPointSet.Add(this);
            }

            SetVisible(false);
            CurrentlyUsable = true;
        }

        /// <summary>
        /// Unity's GetComponentInParent also checks this GameObject itself before its parents.
        /// </summary>
        private LevelEditorPlaceableObject FindPlaceableObject() => GetComponentInParent<LevelEditorPlaceableObject>();

        /// <summary>
        /// Mirrors the registration in Start; points that never found a placeable have nothing to
        /// remove.
        /// </summary>
        private void OnDestroy()
        {
            if (_placeableObject.IsNotNull())
            {
                if (_sAttachPointsPerPlaceableObject.TryGetValue(_placeableObject, out var attachPointSet))
                {
                    attachPointSet.Remove(this);
                    if (attachPointSet.Count == 0)
                    {
                        _sAttachPointsPerPlaceableObject.Remove(_placeableObject);
                    }
                }
            }
        }

        /// <summary>
        /// Removes this point's renderers, its own and its children's, from the caller's list so
        /// they can be handled apart from the object's other renderers.
        /// </summary>
        public void RemoveRenderersFromSet(ref List<Renderer> rendererSet)
        {
            var containedRenderers = GetComponentsInChildren<Renderer>();
            foreach (var containedRenderer in containedRenderers)
            {
                rendererSet.Remove(containedRenderer);
            }
        }

        /// <summary>
        /// Unusable points are left in whatever state they are in rather than hidden.
        /// </summary>
        public static void SetVisibleAll(bool visible)
        {
            foreach (var kvp in _sAttachPointsPerPlaceableObject)
            {
                foreach (var attachPoint in kvp.Value)
                {
                    if (attachPoint.CurrentlyUsable)
                    {
                        attachPoint.SetVisible(visible);
                    }
                }
            }

            foreach (var attachPointData in _sFloorDataPerPlaceableObject.Values)
            {
                foreach (var attachPoint in attachPointData.AttachPoints)
                {
                    if (attachPoint.CurrentlyUsable)
                    {
                        attachPoint.Visible = visible;
                    }
                }
            }
        }

        /// <summary>
        /// Changes usability only; visibility stays as it is until a visibility call runs.
        /// </summary>
        public static void SetUsableForPlaceable(LevelEditorPlaceableObject placeableObject, bool usable)
        {
            if (_sAttachPointsPerPlaceableObject.TryGetValue(placeableObject, out var attachPointSet))
            {
                foreach (var attachPoint in attachPointSet)
                {
                    attachPoint.CurrentlyUsable = usable;
                }
            }

            if (_sFloorDataPerPlaceableObject.TryGetValue(placeableObject, out var attachPointData))
            {
                foreach (var attachPoint in attachPointData.AttachPoints)
                {
                    attachPoint.CurrentlyUsable = usable;
                }
            }
        }

        /// <summary>
        /// A point is shown only when both visible and usable, so an unusable point is always
        /// hidden here.
        /// </summary>
        public static void SetVisibleForPlaceable(LevelEditorPlaceableObject placeableObject, bool visible)
        {
            if (_sAttachPointsPerPlaceableObject.TryGetValue(placeableObject, out var attachPointSet))
            {
                foreach (var attachPoint in attachPointSet)
                {
                    attachPoint.SetVisible(visible && attachPoint.CurrentlyUsable);
                }
            }

            if (_sFloorDataPerPlaceableObject.TryGetValue(placeableObject,
                out var attachPointData))
            {
                foreach (var attachPoint in attachPointData.AttachPoints)
                {
                    attachPoint.Visible = visible && attachPoint.CurrentlyUsable;
                }
            }
        }

        /// <summary>
        /// The given placeable gets `visible` and every other placeable gets the opposite. For
        /// example, true shows only this object's points and hides all others, still subject to
        /// usability.
        /// </summary>
        public static void SetVisibleForPlaceableExclusive(LevelEditorPlaceableObject placeableObject, bool visible)
        {
            foreach (var kvp in _sAttachPointsPerPlaceableObject)
            {
                var visibleForThisObject = (placeableObject == kvp.Key) ? visible : !visible;
                foreach (var attachPoint in kvp.Value)
                {
                    attachPoint.SetVisible(visibleForThisObject && attachPoint.CurrentlyUsable);
                }
            }

            foreach (var kvp in _sFloorDataPerPlaceableObject)
            {
                var visibleForThisObject = (placeableObject == kvp.Key) ? visible : !visible;
                foreach (var attachPoint in kvp.Value.AttachPoints)
                {
                    attachPoint.Visible = visibleForThisObject && attachPoint.CurrentlyUsable;
                }
            }
        }

        /// <summary>
        /// Passing a null placeable returns points for all placeables. This is a lazy iterator, so
        /// registering or destroying points while it is being enumerated makes the dictionary
        /// enumeration throw. Each component point is wrapped in a new adapter on every pass.
        /// </summary>
        public static IEnumerable<ILevelEditorWallAttachPointData> GetAttachPoints(
            LevelEditorPlaceableObject placeableObject = null, bool ignoreUsableStatus = false)
        {
            var returnAll = placeableObject.IsNull();

            foreach (KeyValuePair<LevelEditorPlaceableObject, HashSet<LevelEditorWallAttachPoint>> kvp in
                _sAttachPointsPerPlaceableObject)
            {
                if (returnAll || placeableObject == kvp.Key)
                {
                    foreach (var attachPoint in kvp.Value)
                    {
                        if (ignoreUsableStatus || attachPoint.CurrentlyUsable)
                        {
                            yield return ToILevelEditorWallAttachPointData(attachPoint);
                        }
                    }
                }
            }

            foreach (KeyValuePair<LevelEditorPlaceableObject, LevelEditorDrawableAttachPointsData> kvp in
                _sFloorDataPerPlaceableObject)
            {
                if (returnAll || placeableObject == kvp.Key)
                {
                    foreach (var attachPoint in kvp.Value.AttachPoints)
                    {
                        if (ignoreUsableStatus || attachPoint.CurrentlyUsable)
                        {
                            yield return attachPoint;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Grid lookup exists only for floor data; for a placeable with only component points it
        /// returns null.
        /// </summary>
        public static ILevelEditorWallAttachPointData GetAttachPoint(LevelEditorPlaceableObject placeableObject,
            int row, int column)
        {
            return _sFloorDataPerPlaceableObject.TryGetValue(placeableObject, out var data)
                ? data.GetAttachPoint(row, column)
                : null;
        }

        /// <summary>
        /// Unlike the other lookups, this throws KeyNotFoundException when the placeable has no
        /// registered floor data.
        /// </summary>
        public static LevelEditorDrawableAttachPointsData GetAttachPointsData(
            LevelEditorPlaceableObject placeableObject)
        {
            return _sFloorDataPerPlaceableObject[placeableObject];
        }

        public static ILevelEditorWallAttachPointData GetAttachPoint(LevelEditorPlaceableObject placeableObject,
            Vector3 pos)
        {
            return _sFloorDataPerPlaceableObject.TryGetValue(placeableObject, out var data)
                ? data.GetAttachPoint(pos)
                : null;
        }

        /// <summary>
        /// A null placeable or null data is ignored; registering again replaces the earlier data.
        /// </summary>
        public static void RegisterFloorDataForPlaceable(LevelEditorPlaceableObject placeable,
            LevelEditorDrawableAttachPointsData data)
        {
            if (placeable.IsNotNull() && data.IsNotNull())
            {
                _sFloorDataPerPlaceableObject[placeable] = data;
            }
        }

        public static void UnregisterFloorDataForPlaceable(LevelEditorPlaceableObject placeable)
        {
            if (placeable.IsNotNull())
            {
                _sFloorDataPerPlaceableObject.Remove(placeable);
            }
        }

        /// <summary>
        /// Empties both registries without changing any renderer visibility.
        /// </summary>
        public static void ClearCaches()
        {
            _sAttachPointsPerPlaceableObject.Clear();
            _sFloorDataPerPlaceableObject.Clear();
        }

        public static Renderer GetAttachPointsRenderer(LevelEditorPlaceableObject po)
        {
            if (_sFloorDataPerPlaceableObject.TryGetValue(po, out var attachPointsData))
            {
                return attachPointsData.GetAttachPointsRenderer();
            }

            return null;
        }

        /// <summary>
        /// Reads the component's transform live, so position and rotation follow the point as it
        /// moves. It reports grid 0,0, no floor data, always valid and never an auto pillar, and
        /// writes to Valid or AutoPillar are ignored.
        /// </summary>
        private class LevelEditorWallAttachPointData : ILevelEditorWallAttachPointData
        {
            private readonly LevelEditorWallAttachPoint _levelEditorWallAttachPoint;

            public LevelEditorWallAttachPointData(LevelEditorWallAttachPoint ap)
            {
                _levelEditorWallAttachPoint = ap;
            }

            public Vector3 Normal => _levelEditorWallAttachPoint.transform.up;

            public Vector3 Position => _levelEditorWallAttachPoint.transform.position;
            public Quaternion Rotation => _levelEditorWallAttachPoint.transform.rotation;

            public int GridColumn => 0;

            public int GridRow => 0;

            public LevelEditorDrawableAttachPointsData AttachPointData => null;

            public bool Visible
            {
                get => _levelEditorWallAttachPoint.Visible;
                set => _levelEditorWallAttachPoint.Visible = value;
            }

            public bool CurrentlyUsable
            {
                get => _levelEditorWallAttachPoint.CurrentlyUsable;
                set => _levelEditorWallAttachPoint.CurrentlyUsable = value;
            }

            public bool Valid
            {
                get => true;
                set { }
            }

            public bool AutoPillar
            {
                get => false;
                set { }
            }
        }

        /// <summary>
        /// Searches only floor data, not component points. It first finds the nearest surface point
        /// strictly inside the radius, then takes the attach point at that spot and checks its
        /// validity and its own distance again. For example, with radius 2 (squared 4), a surface
        /// hit at 1.5 wins, but an attach point 2.5 away (squared 6.25) is rejected.
        /// </summary>
        public static ILevelEditorWallAttachPointData FindAttachPointWithinRadius(Vector3 pos, float radius,
            out float dist, bool ignoreValidity = false)
        {
            var radiusSqr = radius * radius;
            var smallestSqrDist = radiusSqr;
            LevelEditorDrawableAttachPointsData bestData = null;
            Vector3 bestTestLoc = default;
            foreach (var floorData in _sFloorDataPerPlaceableObject.Values)
            {
                // ReSharper disable once LocalVariableHidesMember
                var testLoc = floorData.GetNearestPointOnSurface(pos,
                    LevelEditorDrawableAttachPointsData.SurfaceCoverage.AttachPointArea);
                var sqrDist = (testLoc - pos).sqrMagnitude;
                if (sqrDist < smallestSqrDist)
                {
                    smallestSqrDist = sqrDist;
                    bestData = floorData;
                    bestTestLoc = testLoc;
                }
            }

            if (bestData != null)
            {
                var testAp = bestData.GetAttachPoint(bestTestLoc);
                if (testAp != null && (ignoreValidity || testAp.Valid))
                {
                    var sqrDist = (testAp.Position - pos).sqrMagnitude;
                    if (sqrDist < radiusSqr)
                    {
                        dist = Mathf.Sqrt(sqrDist);
                        return testAp;
                    }
                }
            }

            // A miss reports distance 0, so callers must test the returned point for null rather
            // than the distance.
            dist = 0f;
            return null;
        }
    }
}
