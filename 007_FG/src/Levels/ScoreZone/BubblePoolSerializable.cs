/*
 * Inspector-editable settings for a bubble pool: its bubbles, weight and value.
 */
using System;
using UnityEngine;


namespace Levels.ScoreZone
{
    [Serializable]
    public class BubblePoolSerializable
    {
        public SpawnableCollectable[] Bubbles;
        public float Weight;
        public int Value;
    }
}
