/*
 * A serialized tier of obstacle segments whose selection weight moves from StartWeight to
 * EndWeight as t goes from 0 to 1. Mathf.Lerp clamps t, so with 10 and 30, t = 0.5 gives 20 and t
 * = 2 gives 30.
 */
using Levels.ProceduralGeneration;
using UnityEngine;
using UnityEngine.Serialization;

[System.Serializable]
public class WeightedBufferObstacleGroup
{
    public RandomObjectTier ObstacleSegments;
    public float StartWeight = 10;
    [FormerlySerializedAs("Weight")]
    public float EndWeight = 10;
    public int SelectionBuffer = 0;
    public int InitialSelectionBuffer = 0;

    public float CalculateWeight(float t)
    {
        return Mathf.Lerp(StartWeight, EndWeight, t);
    }
}
