/*
 * Game system that holds the level's infinite segment spawners, set in the inspector, and exposes
 * them through a getter-only property.
 */
using FG.Common;
using UnityEngine;

namespace Levels.HoopHoopRevenge
{
    public class HoopHoopRevengeManager : GameSystem
    {
        [SerializeField] COMMON_InfiniteSegmentSpawner[] _segmentSpawners = null;

        public COMMON_InfiniteSegmentSpawner[] SegmentSpawners => _segmentSpawners;
    }
}
