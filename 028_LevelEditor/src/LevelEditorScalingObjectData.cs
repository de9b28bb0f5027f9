/*
 * Keeps chosen child objects placed correctly while a drawable is resized. The local positions of
 * positionMaintainingObjects are cached once, on Awake or Initialize. UpdateObjectPositions then
 * pushes each object away from the centre in proportion to the scale and refreshes the connected
 * wall items. GenerateSnappables sizes snap planes and bars from a size vector, using per-entry
 * axis choices plus added sizes. Subclasses extend both caching and repositioning through the
 * virtual methods.
 */
using LevelEditor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using Albenia;
using Albenia.Framework;

[RequireComponent(typeof(LevelEditorDrawableData))]
public class LevelEditorScalingObjectData : LevelEditorDrawableBase, ISwapChildrenParameterResponder, ILevelEditorOnlyComponent
{
    [LevelEditorHelpBoxMessage("This component relies on there being a LevelEditorDrawableData present at the same point in the hierarchy", LevelEditorMessageBoxType.Info)]
    [FormerlySerializedAs("ScalingObjectStartSize")]
    public Vector3 ScalingObjectAddedSize = Vector3.zero;
    public Vector3 ScalingObjectAddedBounds = Vector3.zero;

    /// <summary>
    /// Each entry names one snappable. The first axis and added size drive a plane's Width or a
    /// bar's Length, and the second pair drives a plane's Height.
    /// </summary>
    [Serializable]
    public struct ScalingSnappableData
    {
        [SerializeField]
        public LevelEditorSnappableBase snappable;
        public ScaleAxis scalingAxisFirstVar;
        public float scalingAxisFirstAddedSize;
        public ScaleAxis scalingAxisSecondVar;
        public float scalingAxisSecondAddedSize;

        public enum ScaleAxis
        {
            None = 0, X = 1 << 0, Y = 1 << 1, Z = 1 << 2
        }
    }
    [SerializeField]
    private List<ScalingSnappableData> _scalingSnappables = new();

    [FormerlySerializedAs("PositionMaintainingObjects")]
    public List<GameObject> positionMaintainingObjects;

    [SerializeField]
    private bool _overrideDrawableResize = false;
    public bool OverrideDrawableResize => _overrideDrawableResize;

    /// <summary>
    /// The cached unscaled local positions line up by index with positionMaintainingObjects.
    /// </summary>
    private List<Vector3> _relativeLocalPositions;

    protected virtual void Awake()
    {
        CachePositionsAndWalls();
    }

    protected virtual void CachePositionsAndWalls()
    {
        // Filled only on the first call, so the baseline stays the unscaled layout however often
        // caching runs.
        if (Helpers.IsNull(_relativeLocalPositions))
        {
            int count = positionMaintainingObjects.Count;
            _relativeLocalPositions = new(count);
            for (int i = 0; i < count; i++)
            {
                _relativeLocalPositions.Add(
                    positionMaintainingObjects[i].transform.localPosition);
            }
        }
    }

    /// <summary>
    /// A public route to the same one-time caching that Awake does. It does nothing once the cache
    /// is filled.
    /// </summary>
    public void Initialize()
    {
        CachePositionsAndWalls();
    }

    public virtual void UpdateObjectPositions(Vector3 scale, bool reset = false)
    {
        // Each horizontal axis is stepped one toward zero, so a scale of (3, y, -2) becomes (2, y,
        // -1), and a scale of 1 produces no offset.
        if (scale.x < 0) scale.x++;
        else if (scale.x > 0) scale.x--;
        if (scale.z < 0) scale.z++;
        else if (scale.z > 0) scale.z--;

        // A zero after the step gives a sign of -1, but the offset on that axis is zero anyway.
        float sX = scale.x > 0 ? 1 : -1;
        float sZ = scale.z > 0 ? 1 : -1;

        int count = positionMaintainingObjects.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject obj = positionMaintainingObjects[i];
            Vector3 objPos = obj.transform.localPosition;

            // Determine which quadrant the object is in
            bool isXNegative = objPos.x < 0;
            bool isZPositive = objPos.z > 0;

            // Find if the object is on the center line
            bool isCenterX = objPos.x == 0;
            bool isCenterZ = objPos.z == 0;


            // For example, an object at (-1, 0, 2) with scale (3, 1, 3): the steps give 2 and 2,
            // sX and sZ are 1, sX2 is -2 and sZ2 is 2, so (-4, 0, 4) is added to the cached
            // position. Y never changes, and objects on a centre line don't move along that axis.
            float sX2 = isXNegative ? -scale.x : scale.x;
            float sZ2 = isZPositive ? scale.z : -scale.z;

            obj.transform.localPosition = _relativeLocalPositions[i] + 
                new Vector3(isCenterX ? 0 : sX2 * 2 * sX, 0, isCenterZ ? 0 : sZ2 * 2 * sZ);
        }

        // After the objects move, wall items connected to this placeable object are updated to
        // match.
        LevelEditorWallController.UpdateConnectedWallItems(PlaceableObject);
    }

    /// <summary>
    /// Returns the forwards direction of this object.
    /// </summary>
    public Vector3 GetForwardsDirection()
    {
        return transform.forward;
    }

    /// <summary>
    /// Swap notifications need no action here.
    /// </summary>
    public void OnSwap(bool active) { }

    /// <summary>
    /// For example, size (4, 1, 6) with first axis X plus 0.5 and second axis Z plus 0 gives a
    /// plane Width of 4.5 and a Height of 6. A bar uses only the first pair.
    /// </summary>
    public void GenerateSnappables(Vector3 size)
    {
        for (int i = 0, icount = _scalingSnappables.Count; i < icount; i++)
        {
            ScalingSnappableData data = _scalingSnappables[i];

            if (data.snappable is LevelEditorSnappablePlane plane && Helpers.IsNotNull(plane))
            {
                // With None or a combined flag value, no case matches, so the dimension keeps its
                // current value before the added size is applied to it.
                switch (data.scalingAxisFirstVar)
                {
                    case ScalingSnappableData.ScaleAxis.X:
                        plane.Width = size.x;
                        break;
                    case ScalingSnappableData.ScaleAxis.Y:
                        plane.Width = size.y;
                        break;
                    case ScalingSnappableData.ScaleAxis.Z:
                        plane.Width = size.z;
                        break;
                }
                plane.Width += data.scalingAxisFirstAddedSize;

                switch (data.scalingAxisSecondVar)
                {
                    case ScalingSnappableData.ScaleAxis.X:
                        plane.Height = size.x;
                        break;
                    case ScalingSnappableData.ScaleAxis.Y:
                        plane.Height = size.y;
                        break;
                    case ScalingSnappableData.ScaleAxis.Z:
                        plane.Height = size.z;
                        break;
                }
                plane.Height += data.scalingAxisSecondAddedSize;
            }
            if (data.snappable is LevelEditorSnappableBar bar && Helpers.IsNotNull(bar))
            {
                switch (data.scalingAxisFirstVar)
                {
                    case ScalingSnappableData.ScaleAxis.X:
                        bar.Length = size.x;
                        break;
                    case ScalingSnappableData.ScaleAxis.Y:
                        bar.Length = size.y;
                        break;
                    case ScalingSnappableData.ScaleAxis.Z:
                        bar.Length = size.z;
                        break;
                }
                bar.Length += data.scalingAxisFirstAddedSize;
            }
        }
    }
}
