using System;
using MIVAREX.Utility;
using Util;
using UnityEngine;

[CreateAssetMenu(fileName = "MaterialPropertyTextureTilingSO", menuName = "Scriptable Objects/MaterialPropertyTextureTiling")]
public class MaterialPropertyTextureTilingScriptableObject : ScriptableObject
{
    /// <summary>
    /// Number of decimal places kept when rounding. For example, 5 turns 1/3 into 0.33333.
    /// </summary>
    public int DecimalAmountInCalculations = 5;

    /// <summary>
    /// On this object, sets the horizontal amount of tiles and the vertical amount of tiles in the texture sheet.
    /// E.G. 3 x 5 sheet needs uTilingCount of 3 and vTilingCount of 5.
    /// </summary>
    [SerializeField] private int _uTilingCount;
    [SerializeField] private int _vTilingCount;

    [SerializeField] private int[] _permittedRandomIndexes;

    public void GetUVTilingFloats(out float uTiling, out float vTiling)
    {
        // Tile size as a UV fraction. A 3 x 5 sheet gives 0.33333 and 0.2.
        uTiling = (float)Math.Round(1 / (float)(_uTilingCount), DecimalAmountInCalculations);
        vTiling = (float)Math.Round(1 / (float)(_vTilingCount), DecimalAmountInCalculations);
    }

    public void GetUVOffsetFloatsForIndex(int index, out float uOffset, out float vOffset)
    {
        // An out-of-range index only logs a warning; the offsets are still computed and run past
        // the sheet.
        if (!(index < (_uTilingCount * _vTilingCount)))
        {
            GDbg.DebugLogWarning($"{GetType()} - Index passed in is over the total tiling count, may get obscure results.");
        }
        GetUVTilingFloats(out float uTileCount, out float vTileCount);
        // Tiles run across first, then down the rows. On a 3 x 5 sheet, index 7 is column 1, row
        // 2, which gives offsets 0.33333 and 0.4.
        uOffset = (float)Math.Round(uTileCount * (index % (_uTilingCount)), DecimalAmountInCalculations);
        // index / _uTilingCount is already integer division. A zero _uTilingCount throws here and
        // on the line above.
        vOffset = (float)Math.Round(vTileCount * Mathf.FloorToInt(index / _uTilingCount), DecimalAmountInCalculations);
    }

    /// <summary>
    /// Gets a random texture tile from the permitted values in PermittedRandomIndexes.
    /// </summary>
    /// <param name="uOffset"></param>
    /// <param name="vOffset"></param>
    public void GetRandomTextureTile(out float uOffset, out float vOffset)
    {
        int randomIndex;
        if (_permittedRandomIndexes != null && _permittedRandomIndexes.Length > 0)
        {
            // Range's upper bound is exclusive for ints, so every entry can be picked. A
            // duplicated entry raises that index's chance.
            randomIndex = _permittedRandomIndexes[UnityEngine.Random.Range(0, _permittedRandomIndexes.Length)];
        }
        else
        {
            GDbg.DebugLogWarning($"{GetType()} - No permitted random indexes are set, using index 0 by default");
            randomIndex = 0;
        }

        GetUVOffsetFloatsForIndex(randomIndex, out float u, out float v);
        uOffset = u;
        vOffset = v;
    }
}
