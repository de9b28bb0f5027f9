/*
 * Builds a hidden path of real tiles across a grid of rows. On the server, Awake generates
 * _numPaths paths from seeds derived from the round seed. Each path walks from row 0 to the last
 * row in steps and appends every tile it crosses to one shared list. NetSerialise sends that list;
 * NetDeserialise checks it and hands each row's tiles to that row's controller. The component
 * registers with the service locator so other code can look up tiles by index.
 */
using System.Collections.Generic;
using FG.Common;
using MIVAREX.Utility;
using System;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Levels.TipToe
{
    public class COMMON_GridPathRandomiser : FGBehaviour, INetworkedSerialisableComponent
    {
        [SerializeField] private TipToe_RowController[] _rows = null;

        /// <summary>
        /// Row advances between turns; the array is shuffled per path, and its length sets the
        /// number of turns.
        /// </summary>
        [SerializeField] private int[] _rowSteps = new int[] { 2, 2, 2, 3, 3 };
        [SerializeField] private int _numPaths = 2;

        /// <summary>
        /// Shared by all generated paths; the tiles of each path are appended in order.
        /// </summary>
        private List<Tuple<int, int>> _realTilesRowColumnIndexes = new List<Tuple<int, int>>();
        /// <summary>
        /// Target columns of every turn across all paths, feeding CurrentDeviationFromCenter.
        /// </summary>
        private List<int> _previousColumns = new List<int>();

        private int _currentRow;
        private int _currentColumn;
        private float _averageColumnIndex;

        private int _pathLength;

        public FG.Common.NASType ComponentType => FG.Common.NASType.GridPathRandomiser;

        [SerializeField] bool _lightUpPath;

        public IReadOnlyList<TipToe_RowController> Rows => _rows;

        public void Awake()
        {
            if (GameState.IsGameServer)
            {
                for (int i = 0; i < _numPaths; i++)
                {
                    GeneratePath(FGRandom.Create((uint)i, GameState.RoundRandomSeed));
                }
            }
            ServiceLocator.Service<COMMON_GridPathRandomiser>.Register(this);
        }

        private void OnDestroy()
        {
            ServiceLocator.Service<COMMON_GridPathRandomiser>.Unregister(this);
        }

        private void GeneratePath(FGRandom rand)
        {
            if (_rows == null) return;

            // Starts at minus one so the first connection adds the row 0 tile.
            _currentRow = -1;

            // Shuffles the serialized array in place, so each later path reshuffles the previous
            // order.
            rand.Shuffle(_rowSteps);

            var columns = _rows[0].PlatformCount;
            // Column centre; for example, 5 columns give 2.5.
            _averageColumnIndex = columns / 2f;

            _currentColumn = rand.Range(0, columns);
            ConnectPathToNextValue(0, _currentColumn);

            for (int i = 0; i < _rowSteps.Length - 1; i++)
            {
                int min, max;

                // Turns away from the average of past turns. The new column is left of the current
                // one when the average lies right of centre (unless already at column 0) or when
                // at the last column; otherwise it is to the right.
                if (CurrentDeviationFromCenter > 0 && _currentColumn != 0 || _currentColumn == columns - 1)
                {
                    min = 0;
                    max = _currentColumn;
                }
                else
                {
                    min = _currentColumn + 1;
                    max = columns;
                }

                var newColumn = rand.Range(min, max);

                var newRow = _currentRow + _rowSteps[i];
                // Keeps the last row free for the final straight run; for example, row 5 plus a
                // step of 3 in 9 rows becomes row 7.
                newRow = Mathf.Clamp(newRow, _currentRow, _rows.Length - 2);

                ConnectPathToNextValue(newRow, newColumn);
            }

            // The final run goes straight down the current column to the last row.
            ConnectPathToNextValue(_rows.Length - 1, _currentColumn);
            // Counts the tiles of all paths generated so far.
            _pathLength = _realTilesRowColumnIndexes.Count;
        }

        private void CreatePathFromData()
        {
            if (_realTilesRowColumnIndexes == null || _realTilesRowColumnIndexes.Count == 0) return;
            List<int> tilesInCurrentRow = new List<int>();
            int currentRow = 0;
            // Entries are read in order, and a row is flushed whenever the row changes, so each
            // consecutive run within one row becomes one SetRealPlatforms call.
            foreach (var (item1, item2) in _realTilesRowColumnIndexes)
            {
                if (item1 != currentRow)
                {
                    MIVAREX.Utility.GDbg.DebugLog($"Row: {item1},Column: {item2}");
                    _rows[currentRow].SetRealPlatforms(tilesInCurrentRow, _lightUpPath);
                    currentRow = item1;
                    tilesInCurrentRow.Clear();
                }
                tilesInCurrentRow.Add(item2);
            }
            // Flushes the last row, which the loop leaves pending.
            _rows[currentRow].SetRealPlatforms(tilesInCurrentRow, _lightUpPath);
        }

        private void ConnectPathToNextValue(int row, int column)
        {
            // Moves down rows first at the current column, then sideways along the target row,
            // adding each tile, so consecutive tiles are neighbours. Example: from (0,2) to (2,4)
            // adds (1,2), (2,2), (2,3), (2,4).
            while (_currentRow < row)
            {
                _realTilesRowColumnIndexes.Add((++_currentRow, _currentColumn).ToTuple());
            }

            while (_currentColumn < column)
            {
                _realTilesRowColumnIndexes.Add((_currentRow, ++_currentColumn).ToTuple());
            }

            while (_currentColumn > column)
            {
                _realTilesRowColumnIndexes.Add((_currentRow, --_currentColumn).ToTuple());
            }

            _previousColumns.Add(column);
        }

        public TipToe_Platform GetPlatform(int rowIndex, int columnIndex)
        {
            return _rows[rowIndex][columnIndex];
        }

        public int GetPlatformIndex(int row, int column)
        {
            // Tuple compares by value; returns the first match, or -1 if there is none.
            return _realTilesRowColumnIndexes.IndexOf(new Tuple<int, int>(row, column));
        }

        public TipToe_Platform GetRealTile(int realTileIndex, out int rowIndex, out int columnIndex)
        {
            var rowColumn = _realTilesRowColumnIndexes[realTileIndex];
            rowColumn.Deconstruct(out rowIndex, out columnIndex);
            return GetPlatform(rowIndex, columnIndex);
        }

        /// <summary>
        /// Mean of the recorded turn columns minus the centre; positive means the path has leaned
        /// right. For example, centre 2.5 with [4] gives 1.5.
        /// </summary>
        public float CurrentDeviationFromCenter => (float)_previousColumns.Sum() / (float)_previousColumns.Count - _averageColumnIndex;

        public void NetSerialise(UnityEngine.Networking.NetworkWriter writer)
        {
            writer.Write(_lightUpPath);
            // The count is written before the pairs so the reader knows how many to expect.
            writer.Write(_pathLength);

            foreach (var rowColumn in _realTilesRowColumnIndexes)
            {
                writer.WritePackedUInt32((uint)rowColumn.Item1);
                writer.WritePackedUInt32((uint)rowColumn.Item2);
            }
        }

        public void NetDeserialise(UnityEngine.Networking.NetworkReader reader)
        {
            _lightUpPath = reader.ReadBoolean();
            _pathLength = reader.ReadInt32();

            _realTilesRowColumnIndexes.Clear();
            // Each packed pair takes at least two bytes, so a count above half the remaining bytes
            // cannot be met and is rejected.
            if (_pathLength < 0 || _pathLength > (reader.Length - (int)reader.Position) / 2)
            {
                _pathLength = 0;
                return;
            }

            bool allTilesInGrid = true;
            for (int i = 0; i < _pathLength; i++)
            {
                int row = (int)reader.ReadPackedUInt32();
                int column = (int)reader.ReadPackedUInt32();

                if (!IsTileInGrid(row, column))
                {
                    allTilesInGrid = false;
                    // Keeps reading the remaining pairs; one tile off the grid discards the whole
                    // path below.
                    continue;
                }

                Tuple<int, int> rowAndColumn = new Tuple<int, int>(row, column);
                _realTilesRowColumnIndexes.Add(rowAndColumn);
            }

            if (!allTilesInGrid)
            {
                _realTilesRowColumnIndexes.Clear();
                _pathLength = 0;
                return;
            }
            CreatePathFromData();
        }

        private bool IsTileInGrid(int row, int column)
        {
            return _rows != null && row >= 0 && row < _rows.Length && _rows[row] != null
                && column >= 0 && column < _rows[row].PlatformCount;
        }
    }
}
