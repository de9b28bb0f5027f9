/*
 * Supplies fixed checkpoint scales: a minimum of 11 x 1 x 1 and a larger starting scale of 13 x 1
 * x 1, both returned regardless of capacity.
 */
using UnityEngine;
using MIVAREX.Utility;

public static class LevelEditorCheckpointCalculations
{
    static Vector3 _largeCheckpointScale = new Vector3(13, 1, 1);

    public static Vector3 GetCheckpointMinimumScale()
    {
        int count = MIVAREX.Utility.Singleton<LevelEditorOptionsSingleton>.Instance.CurrentMaxCapacityValue;

        return new Vector3(11, 1f, 1);
    }

    public static Vector3 GetCheckpointStartScale()
    {
        return _largeCheckpointScale; 
    }
}
