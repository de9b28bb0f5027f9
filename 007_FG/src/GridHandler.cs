using System;
using UnityEngine;

/// <summary>
/// Splits the world into cubes of GridSize and follows which cube the viewer (the main camera)
/// is in, raising OnPlayerGridChange with the cube's coordinates whenever that changes, and once
/// on the first frame after being enabled.
/// </summary>
public class GridHandler : MonoBehaviour
{
    [SerializeField]
    private float _gridSize = 50f;

    public float GridSize => _gridSize;

    public event Action<Vector3Int> OnPlayerGridChange;

    private Vector3Int? _playerGrid;

    private void OnEnable()
    {
        _playerGrid = null;
    }

    private void Update()
    {
        Camera viewer = Camera.main;
        if (viewer == null)
            return;

        Vector3Int grid = GetGrid(viewer.transform.position);
        if (_playerGrid != grid)
        {
            _playerGrid = grid;
            OnPlayerGridChange?.Invoke(grid);
        }
    }

    public Vector3Int GetGrid(Vector3 position)
    {
        return new Vector3Int(Mathf.FloorToInt(position.x / _gridSize), Mathf.FloorToInt(position.y / _gridSize), Mathf.FloorToInt(position.z / _gridSize));
    }

    public Vector3 GetGridCenter(Vector3Int grid)
    {
        return new Vector3((grid.x + 0.5f) * _gridSize, (grid.y + 0.5f) * _gridSize, (grid.z + 0.5f) * _gridSize);
    }
}
