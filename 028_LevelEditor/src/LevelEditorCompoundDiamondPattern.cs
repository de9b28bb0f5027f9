/*
 * Lays out local positions in a diamond: each row is one item wider than the last, up to
 * ceil(sqrt(totalToSpawn)) items, and then rows shrink back to one. Each row is centred on x and
 * stacked along z. More points than requested can come back; a request for 5 gives rows of 1, 2,
 * 3, 2, 1, which is 9 points.
 */
using FG.Common.LevelEditor.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Diamond Pattern", menuName = "Albenia/Scriptable Objects/Compound Patterns/Diamond")]
public class LevelEditorCompoundDiamondPattern : LevelEditorCompoundPattern
{
    public override List<Vector3> CalculateLocalPositions(int totalToSpawn)
    {
        LinkedList<Vector3> spawnPositions = new LinkedList<Vector3>();
        int gridSize = Mathf.CeilToInt(Mathf.Sqrt(totalToSpawn));

        int count = 1;
        int totalPlaced = 0;
        int row = 0;

        bool foundPattern = false;
        // The loop stops only after the widest row is placed and count has fallen to 0. A request
        // for 0 or 1 gives a grid size of at most 1, so one point comes back.
        while (!foundPattern || count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                Vector3 position = Vector3.zero;
                // Spreads count items evenly around x = 0; with three items and spacing 8, they
                // land at -8, 0 and 8.
                position.x = -((count - 1) * _spaceBetweenItems.x * 0.5f) + i * _spaceBetweenItems.x;
                position.z = row * _spaceBetweenItems.y;

                spawnPositions.AddLast(position);

                totalPlaced += 1;
            }

            if (count >= gridSize)
                foundPattern = true;
            
            if (foundPattern)
                count -= 1;
            else
                count += 1;

            row += 1;
        }

        var centerpiece = spawnPositions.First;
        while (centerpiece != null)
        {
            var pos = centerpiece.Value;
            // Here row holds the number of rows. With five rows and spacing 8, z values 0..32
            // shift to -20..12.
            centerpiece.Value = new Vector3(pos.x, pos.y, pos.z - (row * _spaceBetweenItems.y * 0.5f));
            centerpiece = centerpiece.Next;
        }

        return spawnPositions.ToList();
    }

    public override void CreateParameters(ref List<LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry> entries, Action rebuildPatternCallback)
    {
        return;
    }

    public override void Read(UGCObjectDataSchema objectData)
    {
        return;
    }

    public override void Write(UGCObjectDataSchema objectData)
    {
        return;
    }
}
