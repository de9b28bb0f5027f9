/*
 * Places items in a grid of _currentRows rows, each holding ceil(totalToSpawn / rows) items,
 * centred about the origin. Every odd row is shifted by _everyOtherRowOffset. The row count is
 * exposed as a wrapping integer editor parameter and is saved through HexTileRowCount.
 */
using FG.Common.LevelEditor.Serialization;
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Hex Tile Pattern", menuName = "Albenia/Scriptable Objects/Compound Patterns/Offset Rows")]
public class LevelEditorCompoundHexTilePattern : LevelEditorCompoundPattern
{
    [Header("Hex Tile Settings")]
    [SerializeField] private int _currentRows = 3;

    [SerializeField] private int _maxRows = 8;
    [SerializeField] private int _minRows = 2;
    [SerializeField] private string _hextTileRowsLocKey = "ROWS (NOT LOC)";
    public string HexTileRowsEditorName { get => _hextTileRowsLocKey; }

    [SerializeField] private Vector2 _everyOtherRowOffset = Vector2.zero;

    public override List<Vector3> CalculateLocalPositions(int totalToSpawn)
    {
        List<Vector3> positions = new List<Vector3>();
        // The row is padded to full length, so the count can exceed the request. For 7 items in 3
        // rows, this gives 3 per row and 9 positions.
        int objectPerRow = Mathf.CeilToInt((float)totalToSpawn / (float)_currentRows);
        int totalFoundPositions = objectPerRow * _currentRows;
        for (int i = 0; i < totalFoundPositions; i++)
        {
            // Index i fills row by row: floor picks the row and placeOnFloor the column. With 3
            // per row and spacing 8, x runs -12, -4, 4, and z for 3 rows runs -12, -4, 4.
            int floor = i / objectPerRow;
            int placeOnFloor = i % Mathf.RoundToInt(objectPerRow);
            // Position X Column
            // Position Z 
            // -(total floors * 0.5f) - jank so it centers
            // Even rows?     + currentRowOffset
            positions.Add(new Vector3(placeOnFloor * _spaceBetweenItems.x - objectPerRow * 0.5f * _spaceBetweenItems.x + (floor % 2 != 0 ? _everyOtherRowOffset.x :0), 
                                      0, 
                                      floor * _spaceBetweenItems.y - _currentRows * _spaceBetweenItems.y * 0.5f + (floor % 2 != 0 ? _everyOtherRowOffset.y : 0)));
        }
        return positions;
    }

    public override void CreateParameters(ref List<LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry> entries, Action rebuildPatternCallback)
    {
        // Clamps the row count to the _minRows.._maxRows range in steps of 1, wrapping at the
        // ends. Each change stores the new value and then rebuilds the pattern through the
        // callback.
        entries.Add(ParameterUtils.CreateIntEntry(HexTileRowsEditorName, _currentRows, _minRows, _maxRows, 1, ParameterWrapMode.Wrap, (value) =>
        {
            _currentRows = value;
            rebuildPatternCallback();
        }));
    }

    public override void Read(UGCObjectDataSchema objectData)
    {
        // Older data without a row count keeps the current setting instead of overwriting it.
        if (!objectData.HexTileRowCount.HasValue)
            return;
        _currentRows = objectData.HexTileRowCount.Value;
    }

    public override void Write(UGCObjectDataSchema objectData)
    {
        objectData.HexTileRowCount = _currentRows;
    }
}
