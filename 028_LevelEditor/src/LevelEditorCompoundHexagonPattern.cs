/*
 * Builds concentric hexagonal rings around a centre point. Ring k has six corners at k times
 * _offset from the centre, with k-1 evenly spaced points along each edge between them. Whole rings
 * are added until the count reaches totalToSpawn, giving 1 + 3k(k+1) points. A request for 8
 * therefore returns 19. Points are laid out on the x/z plane.
 */
using FG.Common.LevelEditor.Serialization;
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Hexagon Pattern", menuName = "Albenia/Scriptable Objects/Compound Patterns/Hexagon Pattern")]
public class LevelEditorCompoundHexagonPattern : LevelEditorCompoundPattern
{
    [Header("Hexagon Pattern Settings")]
    [SerializeField] private float _offset = 7;

	public override List<Vector3> CalculateLocalPositions(int totalToSpawn)
	{
        // Get my 6 directions
        List<Vector2> spawnPositions = new List<Vector2>();

        var r60 = RotateVec(new Vector2(1, 0), 30);
        var r240 = RotateVec(new Vector2(1, 0), -30);
        var up = new Vector2(0, 1);
        // These are unit vectors at 90, 30, -30, -90, 210 and 150 degrees: six hexagon corners in
        // clockwise order, so index j+1 is always the next corner.
        Vector2[] directions = { up, r60, r240, -up, -r60, -r240 };

        int gapping = 1;

        // Hardcode the first one
        int totalSpawned = 1;
        
        // A request of 0 or 1 skips the loop and returns only this centre point.
        spawnPositions.Add(new Vector3(0, 0, 0));

        while (totalSpawned < totalToSpawn)
        {
            for (int j = 0; j < directions.Length; j++)
            {
                // Position of this one
                Vector2 positionA = directions[j % directions.Length] * gapping * _offset;

                // Position of the next one, creating a loop
                spawnPositions.Add(positionA);
                totalSpawned += 1;

                Vector2 positionB = directions[(j + 1) % directions.Length] * gapping * _offset;
                // Adjacent corners are 60 degrees apart, so the edge length equals the radius k
                // times _offset. Dividing by k makes the step between edge points exactly _offset.
                float distance = Vector2.Distance(positionB, positionA) / gapping;

                for (int i = 1; i < gapping; i++)
                {
                    Vector2 offsetToA = positionA + (positionB - positionA).normalized * distance * i;
                    spawnPositions.Add(offsetToA);
                    totalSpawned += 1;
                }
            }

            gapping += 1;
        }

        List<Vector3> positions = new List<Vector3>(spawnPositions.Count);
        foreach (Vector2 pos in spawnPositions)
        {
            positions.Add(new Vector3(pos.x, 0, pos.y));
        }

        return positions;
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

    private Vector2 RotateVec(Vector2 vec, float angle)
    {
        var angleInRadians = angle * Mathf.Deg2Rad;
        var cosTheta = Mathf.Cos(angleInRadians);
        var sinTheta = Mathf.Sin(angleInRadians);
        // Returns the unit vector (cos, sin) for the angle in degrees, measured from the +x axis.
        return new Vector2(cosTheta, sinTheta).normalized;
    }
}
