using System;
using System.Collections.Generic;
using UnityEngine;

namespace Levels.Starlink
{
    public class StarlinkGrid : MonoBehaviour, IPropertyChangedCallback
    {
        public List<StarlinkGridRow> Rows => _rows;
        [SerializeField][OnValueChanged] private List<StarlinkGridRow> _rows;
        public List<StarlinkWalkway> Walkways;

        /// <summary>
        /// The public array that is used to run the generator. Grid-based lookup.
        /// </summary>
        public StarlinkNode[,] Grid;

        /// <summary>
        /// A function that initialises the generator grid using the Starlink Grid array.
        /// </summary>
        public void InitGrid()
        {
            // Rows may differ in length, so the width is taken from the longest row.
            int rowsHeight = _rows.Count, largestWidth = 0;

            // Find the longest row, the grid will be this wide.
            foreach (StarlinkGridRow s in _rows)
            {
                largestWidth = Mathf.Max(largestWidth, s.Nodes.Count);
            }

            Grid = new StarlinkNode[largestWidth, rowsHeight];

            for (int y = 0; y < rowsHeight; ++y)
            {
                StarlinkGridRow s = _rows[y];
                for (int x = 0; x < largestWidth; ++x)
                {
                    // Since nodes don't have to be uniform in width, some rows are smaller than others. For these, the grid keeps null values.
                    if (x < s.Nodes.Count)
                    {
                        Grid[x, y] = s.Nodes[x];
                    }
                }
            }
        }

        /// <summary>
        /// Called when the rows change. This calculates node coordinates and updates their names accordingly.
        /// </summary>
        public void OnPropertyChanged()
        {
            if (_rows != null)
            {
                int rowsCount = _rows.Count, nodeCount = 0;
                for (int i = 0; i < rowsCount; ++i)
                {
                    StarlinkGridRow s = _rows[i];
                    nodeCount = s.Nodes.Count;
                    for (int j = 0; j < nodeCount; ++j)
                    {
                        s.Nodes[j].name = $"({j}, {i})";
                        s.Nodes[j].Coordinate = new Vector2Int(j, i);
                    }
                }
            }
        }
    }

    [Serializable]
    public class StarlinkGridRow : MonoBehaviour
    {
        [SerializeField] public List<StarlinkNode> Nodes;
        [SerializeField] public int ColorIndex;
    }
}
