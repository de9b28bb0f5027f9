/*
 * Serialized pairing of a CarryType with its spawn point transforms.
 */
using LiveOps.Challenges;

namespace Levels.Obstacles
{
    using System;
    using UnityEngine;

    [Serializable]
    public class SpawnPointsSet
    {
        public CarryType CarryType;
        public Transform[] SpawnPointTransforms;
    }
}
