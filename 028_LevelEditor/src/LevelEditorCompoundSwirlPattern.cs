/*
 * Produces hexagonal rings of points around a centre point, using the same six clockwise
 * directions as the hexagon pattern. Ring k adds 6k points, and whole rings are added until the
 * total reaches totalToSpawn. The centre is included, so a request for 8 returns 19 points. No
 * editor parameters or saved settings belong to this pattern.
 */
using FG.Common.LevelEditor.Serialization;
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Swirl Pattern", menuName = "Albenia/Scriptable Objects/Compound Patterns/Swirl Pattern")]
public class LevelEditorCompoundSwirlPattern : LevelEditorCompoundPattern
{
	[Header("Swirl Pattern Settings")]
	[SerializeField] private float _offset = 7;

	public override List<Vector3> CalculateLocalPositions(int totalToSpawn)
	{
		// Get my 6 directions
		List<Vector2> spawnPositions = new List<Vector2>();

		var r60 = RotateVec(new Vector2(1, 0), 30);
		var r240 = RotateVec(new Vector2(1, 0), -30);
		var up = new Vector2(0, 1);
		Vector2[] directions = { up, r60, r240, -up, -r60, -r240 };

		int gapping = 1;

		// Hardcode the first one
		int totalSpawned = 1;

		spawnPositions.Add(new Vector3(0, 0, 0));

		while (totalSpawned < totalToSpawn)
		{
			for (int j = 0; j < directions.Length; j++)
			{
				for (int i = 0; i < gapping; i++)
				{
					// Weights three consecutive directions by k, -(k-i) and -i. For k = 1, j = 0
					// and i = 0, this gives up minus the 30 degree vector, (-0.866, 0.5), which
					// has length 1 before scaling by _offset.
					Vector3 mult = new Vector3(gapping, -(gapping-i), -i);
					Vector2 offset = directions[j % directions.Length] * mult.x + directions[(j + 1) % directions.Length] * mult.y + directions[(j + 2) % directions.Length] * mult.z;
					offset *= _offset;
					spawnPositions.Add(offset);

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
		return new Vector2(cosTheta, sinTheta).normalized;
	}
}
