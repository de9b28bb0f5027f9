/*
 * Exposes an inspector-set treasure limit, treasure prefab and parent transform as read-only
 * properties.
 */
using FG.Common;
using UnityEngine;

namespace Levels.TreasureHunt
{
    public class TreasureHuntManager : GameSystem
    {
        [SerializeField] int _maxTreasures;
        [SerializeField] GameObject _treasurePrefab;
        [SerializeField] Transform _treasuresHolder;

        public int MaxTreasures => _maxTreasures;
        public GameObject TreasurePrefab => _treasurePrefab;
        public Transform TreasuresHolder => _treasuresHolder;
    }
}
