/*
 * Extends the scaling object so that, on top of the base quadrant repositioning, each object in
 * XScalingObjects is shifted along local X only. The shift is measured from a position cached once
 * per object.
 */
using System.Collections.Generic;
using UnityEngine;
using Albenia.Framework;

public class LevelEditorScalingFunnelData : LevelEditorScalingObjectData
{
    [SerializeField]
    private LevelEditorSwapChildrenMatrixParameter _swapParam;

    public List<GameObject> XScalingObjects;

    private List<Vector3> _cachedXScalingObjPositions;

    protected override void CachePositionsAndWalls()
    {
        base.CachePositionsAndWalls();

        // The cache is filled only once, so later scalings are measured from the original
        // positions and offsets don't accumulate.
        if (Helpers.IsNull(_cachedXScalingObjPositions))
        {
            int count = XScalingObjects.Count;
            _cachedXScalingObjPositions = new(count);
            for (int i = 0; i < count; i++)
            {
                _cachedXScalingObjPositions.Add(
                    XScalingObjects[i].transform.localPosition);
            }
        }
    }

    public override void UpdateObjectPositions(Vector3 scale, bool reset = false)
    {
        base.UpdateObjectPositions(scale, reset);

        // Moves scale.x one step toward zero, for example 3 becomes 2, -3 becomes -2, and 1
        // becomes 0 with no shift.
        if (scale.x < 0) scale.x++;
        else if (scale.x > 0) scale.x--;

        float sX = scale.x > 0 ? 1 : -1;

        int count = XScalingObjects.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject obj = XScalingObjects[i];

            // Determine which side of the funnel we're on
            bool isLeftSide = obj.transform.localPosition.x < 0;

            // Find if the object is on the center line
            bool isCenterObject = obj.transform.localPosition.x == 0;

            float sX2 = isLeftSide ? -scale.x : scale.x;
            // For example, with scale.x 3 (stepped to 2) and sX 1, a left object gets -4 and a
            // right object +4. With scale.x -3, a right object gets -2*2*-1 = +4, so a mirrored
            // scale gives the same outward shift. Objects on x == 0 stay put, and the side is read
            // from the current position, not the cached one.
            obj.transform.localPosition = _cachedXScalingObjPositions[i] +
                new Vector3(isCenterObject ? 0 : sX2 * 2 * sX, 0, 0);
        }
    }
}
