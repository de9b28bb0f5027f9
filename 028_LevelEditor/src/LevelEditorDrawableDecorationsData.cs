/*
 * Spawns decoration prefabs in a centred grid under a parent object and keeps a list of them so
 * they can be destroyed again. GenerateDecorations first calls RemoveDecorations, then requires
 * assets, a spawn mode other than None and a scaled drawable larger than the minimum on x and z.
 * It then fills the cells left after a border and picks one asset per cell by mode.
 * FindDecorations rebuilds the tracked list from children already under the parent, so
 * RemoveDecorations can also destroy decorations it did not spawn. The list and the
 * _decorationsSpawned flag are the state shared by all three methods.
 */
using System.Collections.Generic;
using UnityEngine;
using Albenia.Framework;

[RequireComponent(typeof(LevelEditorDrawableData))]
public class LevelEditorDrawableDecorationsData : MonoBehaviour
{
    private enum DecorationSpawnMode
    {
        None,
        Random,
        Alternating,
        Grid,
    }

    [System.Serializable]
    public struct DecorationItemData
    {
        public GameObject Object;
        public Vector3 Scale;
        public Vector3 Rotation;
    }

    [SerializeField] [LevelEditorHelpBoxMessageAttribute("This component relies on there being a LevelEditorDrawableData present at the same point in the hierarchy",
             LevelEditorMessageBoxType.Info)]
    private GameObject _decorationParentObj;
    [SerializeField] private DecorationItemData[] _decorativeAssets;
    [SerializeField] private DecorationSpawnMode _decorationSpawnMode = DecorationSpawnMode.None;

    [SerializeField] private Vector2 _decorationGridSize = Vector2.one;

    /// <summary>
    /// Minimum scaled size the drawable must exceed before anything spawns; x is compared to the
    /// scaled x size and y to the scaled z size.
    /// </summary>
    [SerializeField] private Vector2 _decorationMinDrawableSize = new Vector2(10f, 10f);
    /// <summary>
    /// Margin subtracted from each side, so twice this value is removed from the scaled size before
    /// cells are counted.
    /// </summary>
    [SerializeField] private Vector2 _decorationBorder = new Vector2(10f, 10f);
    [Range(0f, 32f)]
    [SerializeField]
    private float _sizeDecorationCells = 4f;
    [SerializeField] private Vector2 _decorationSpawnPosVariation = new Vector2(0f, 0f);

    /// <summary>
    /// True when the list holds decorations to remove; RemoveDecorations does nothing while it is
    /// false.
    /// </summary>
    private bool _decorationsSpawned = false;

    private readonly List<GameObject> _drawableDecorations = new List<GameObject>();

    public void FindDecorations()
    {
        _drawableDecorations.Clear();
        if (_decorationParentObj.IsNotNull())
        {
            for (int i = 0; i < _decorationParentObj.transform.childCount; i++)
            {
                _drawableDecorations.Add(_decorationParentObj.transform.GetChild(i).gameObject);
                // The flag is set only when at least one child exists, so with an empty parent it
                // keeps its previous value.
                _decorationsSpawned = true;
            }
        }
    }

    public void RemoveDecorations()
    {
        // Destroy in Unity takes effect at the end of the frame, so the objects may still be
        // present right after this call returns.
        if (_decorationsSpawned && _drawableDecorations.Count > 0)
        {
            foreach (GameObject gameObject in _drawableDecorations)
            {
                Destroy(gameObject);
            }

            _decorationsSpawned = false;
            _drawableDecorations.Clear();
        }
    }

    /// <summary>
    /// Populates the drawable with it's decorations to make it look like an obstacle
    /// </summary>
    public void GenerateDecorations(Vector3 defaultDrawableSize, Vector3 shaderScale)
    {
        RemoveDecorations();

        // The !_decorationsSpawned test relies on the RemoveDecorations call above having reset
        // the flag.
        if (_decorativeAssets.Length != 0 && _decorationSpawnMode != DecorationSpawnMode.None && !_decorationsSpawned &&
            Mathf.Abs(shaderScale.x) * defaultDrawableSize.x > _decorationMinDrawableSize.x &&
            Mathf.Abs(shaderScale.z) * defaultDrawableSize.z > _decorationMinDrawableSize.y)
        {
            // The cast truncates toward zero, for example with scale x 2 and default size 20: (40
            // - 2 * 10) / 4 = 5 cells.
            int widthGridSize = (int)((Mathf.Abs(shaderScale.x) * defaultDrawableSize.x - _decorationBorder.x * 2f) /
                                _sizeDecorationCells);
            int lengthGridSize = (int)((Mathf.Abs(shaderScale.z) * defaultDrawableSize.z - _decorationBorder.y * 2f) /
                                 _sizeDecorationCells);

            // If the border leaves no room the grid is skipped, and the flag below stays false.
            if (widthGridSize > 0 && lengthGridSize > 0)
            {
                float inheritedCellSizeX = _sizeDecorationCells;
                float inheritedCellSizeZ = _sizeDecorationCells;

                // Generate grid of Decorations
                for (int i = 0; i < widthGridSize; i++)
                {
                    // Centres the row on the parent's origin, for example 5 cells of size 4 give x
                    // positions -8, -4, 0, 4, 8.
                    float posX = -(inheritedCellSizeX * widthGridSize / 2f) + (inheritedCellSizeX * (i + 0.5f));

                    for (int j = 0; j < lengthGridSize; j++)
                    {
                        float posZ = -(inheritedCellSizeZ * lengthGridSize / 2f) + (inheritedCellSizeZ * (j + 0.5f));

                        // Determine which decoration to spawn
                        int chosenDecorationIndex = 0;
                        switch (_decorationSpawnMode)
                        {
                            case DecorationSpawnMode.Alternating:
                                // Steps one asset along each row and column, so two assets give a
                                // checkerboard.
                                chosenDecorationIndex = (i + j) % _decorativeAssets.Length;
                                break;
                            case DecorationSpawnMode.Random:
                                // The integer overload excludes the upper bound, so the index
                                // stays within 0 to Length - 1.
                                chosenDecorationIndex = UnityEngine.Random.Range(0, _decorativeAssets.Length);
                                break;
                            case DecorationSpawnMode.Grid:
                                // Reads the asset array as a row-major tile _decorationGridSize.x
                                // wide, for example a 2 by 3 tile at i = 3, j = 4 gives col 1, row
                                // 1, index 1 * 2 + 1 = 3.
                                int colIndex = i % (int)_decorationGridSize.x;
                                int rowIndex = j % (int)_decorationGridSize.y;
                                chosenDecorationIndex = rowIndex * (int)_decorationGridSize.x + colIndex;
                                break;
                        }

                        // Each cell centre is jittered by a uniform amount within plus or minus
                        // the variation on x and z, while y stays 0 in local space.
                        Vector3 posVariation = new Vector3(posX +
                                Random.Range(-_decorationSpawnPosVariation.x, _decorationSpawnPosVariation.x), 0f,
                            posZ + Random.Range(-_decorationSpawnPosVariation.y, _decorationSpawnPosVariation.y));

                        // Apply position to that of the one chosen
                        GameObject spawnedDecoration = Instantiate(_decorativeAssets[chosenDecorationIndex].Object,
                            _decorationParentObj.transform);

                        spawnedDecoration.transform.localPosition = posVariation;
                        spawnedDecoration.transform.localScale = _decorativeAssets[chosenDecorationIndex].Scale;
                        spawnedDecoration.transform.localRotation = Quaternion.Euler(_decorativeAssets[chosenDecorationIndex].Rotation);
                        _drawableDecorations.Add(spawnedDecoration);
                    }
                }
            }

            // Reflects whether anything was actually spawned, so a later RemoveDecorations has
            // something to destroy.
            _decorationsSpawned = _drawableDecorations.Count > 0;
        }
    }
}
