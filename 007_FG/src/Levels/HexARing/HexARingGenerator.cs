/*
 * Holds the inspector setup for a ring of tiles, covering radius, rows, columns, depth layers,
 * tile size and flags, together with the generated tile and column lists. HexARingManager reads
 * ColumnCount, TileWidth and Columns to narrow the ring when fewer players take part.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Levels.HexARing
{
    public class HexARingGenerator : MonoBehaviour
    {
        [SerializeField] Transform _ringContainer;
        [SerializeField] GameObject _tilePrefab;
        [SerializeField] List<LayerIndexes> _tileTextureIndexesPerLayer;
        
        [SerializeField] List<GameObject> _tiles = new List<GameObject>();
        [SerializeField] List<GameObject> _columns = new List<GameObject>();

        [Header("Setup")]
        [SerializeField] float _ringRadius = 10;
        [SerializeField] int _rowCount = 4;
        [SerializeField] int _columnCount = 20;
        [SerializeField] int _depthCount = 3;
        [SerializeField] float _depthGap = 3;
        [SerializeField] float _depthScaleIncrement = 0.1f;
        [SerializeField] float _oddTilesAngleOffset = 2;
        [SerializeField] float _tileWidth = 3.5f; // Assume tile width is same as tile height
        [SerializeField] bool _flipTiles = false;
        [SerializeField] bool _randomiseLayerTiles = false;

        [Header("Optimization")]
        [SerializeField] float _colliderDisablerHeight = 5;

        private int _playerCount;

        public FG.Common.NASType ComponentType
        {
            get { return FG.Common.NASType.LevelManager; }
        }
        /// <summary>
        /// This is the configured count, not Columns.Count; HexARingManager indexes Columns up to
        /// this value, so the list must hold at least that many entries.
        /// </summary>
        public int ColumnCount { get => _columnCount; }
        public float TileWidth { get => _tileWidth; }
        public List<GameObject> Columns { get => _columns; }

        #region Gizmos Variables
        [Header("Gizmos")]
        [SerializeField] bool _showTileGizmos = false;
        [SerializeField] bool _showDisablerHeightGizmos = false;
        #endregion
    }

    /// List of int indexes representing which textures we will use in random order for each tile in a layer
    [System.Serializable]
    public class LayerIndexes
    {
        public List<int> indexes;

        /// <summary>
        /// Returns a position in indexes, not the value stored there, drawn from Unity's global
        /// Random rather than a seeded source. The int overload excludes the upper bound, so three
        /// entries give 0, 1 or 2.
        /// </summary>
        public int GetRandomIndex()
        {
            return Random.Range(0, indexes.Count);
        }
    }
}
