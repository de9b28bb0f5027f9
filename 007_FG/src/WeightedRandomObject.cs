/*
 * A serialized entry that pairs an object with a selection weight and a buffer count.
 */
using UnityEngine;

[System.Serializable]
public class WeightedRandomObject
{
    public Object Object;
    public float Weight = 1;
    public int SelectionBuffer = 0;
}
