/*
 * Serialisable row of a hex snake play area layout, holding its columns as an int array.
 */
using FG.Common;
using UnityEngine;

namespace Levels.HexSnake
{
    [System.Serializable]
    public class HexSnakePlayArea
    {
        //This is the colum in each play area
        public int[] playAreaColumn ;
        public HexSnakePlayArea(int[] columns)
        {
            playAreaColumn = columns;
        }

        /// <summary>
        /// False for a null or an empty array.
        /// </summary>
        public bool IsPlayAreaColumnInitializedAndPopulated()
        {
            return playAreaColumn != null && playAreaColumn.Length > 0;
        }

    }
}
