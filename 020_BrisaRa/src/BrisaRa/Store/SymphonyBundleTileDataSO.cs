using System;
using System.Collections.Generic;
using FG.Common.CMS;
using UnityEngine;

namespace BrisaRa.Store
{
    /// <summary>
    /// The bundle tile prefab for each slot layout (width by height in grid cells). Layouts marked
    /// split share a column, stacked in a split container.
    /// </summary>
    [CreateAssetMenu(fileName = "SymphonyBundleTileData", menuName = "Store/Symphony Bundle Tile Data")]
    public class SymphonyBundleTileDataSO : ScriptableObject
    {
        [Serializable]
        public class BundleTile
        {
            public int Width = 1;
            public int Height = 1;
            public bool IsSplit;
            public SymphonyStoreBundleViewModel Prefab;
        }

        [SerializeField]
        private List<BundleTile> _bundleTiles = new List<BundleTile>();

        [SerializeField]
        private GameObject _splitTileContainerPrefab;

        public SymphonyStoreBundleViewModel GetBundleTilePrefab(SymphonyStoreBundleSlotLayout layout) => FindTile(layout)?.Prefab;

        public bool IsSlotLayoutSplit(SymphonyStoreBundleSlotLayout layout) => FindTile(layout)?.IsSplit ?? false;

        public GameObject GetSplitTileContainerPrefab() => _splitTileContainerPrefab;

        private BundleTile FindTile(SymphonyStoreBundleSlotLayout layout) =>
            _bundleTiles.Find(tile => tile.Width == layout.Width && tile.Height == layout.Height);
    }
}
