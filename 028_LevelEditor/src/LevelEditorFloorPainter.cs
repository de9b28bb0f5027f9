/*
 * Collects distinct floor positions in a list; HasStartPosition reports whether any have been
 * added, and ResetFloorPainting empties the list again.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelEditorFloorPainter : MonoBehaviour
{
    private List<Vector3> _floorPositions = new();

    public bool HasStartPosition()
    {
        return _floorPositions.Count > 0;
    }

    public void AddFloorPosition(Vector3 position)
    {
        if (!_floorPositions.Contains(position))
            _floorPositions.Add(position);
    }

    public void ResetFloorPainting()
    {
        _floorPositions.Clear();
    }
}
