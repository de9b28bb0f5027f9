/*
 * Holds the item spawner's settings as serialised fields and exposes each one through a read-only
 * property. The class contains no spawning logic of its own, so the behaviour of these values
 * depends on whatever reads them.
 */
using FG.Common;
using FG.Common.Utils;
using UnityEngine;

/// <summary>
/// Bulk spawning for items - copied from ItemSpawner - added retain item count & refactored code.
/// </summary>
public class PlayerRatioedBulkItemSpawner : GameSystem
{
    [SerializeField] private bool _retainItemCount = false;
    
    /// <summary>
    /// The value is picked per spawner through _spawnType and read through ItemSpawnType.
    /// </summary>
    public enum SpawnType
    {
        Random,
        EqualGroups
    }

    public SpawnType ItemSpawnType => _spawnType;
    public GameObject ItemPrefab => _itemPrefab;
    public Transform ItemParent => _itemParent;
    public Transform[] ItemParents => _itemParents;
    public float NumberOfItemsPerPlayer => _numberOfItemsPerPlayer;
    public bool EnforceEqualGroups => _enforceEqualGroups;
    public bool UseMinMax => _useMinMax;
    public int MaxItems => _maxItems;
    public int MinItems => _minItems;
    public bool RetainItemCount => _retainItemCount;

    [SerializeField] private SpawnType _spawnType;
    [SerializeField] private GameObject _itemPrefab;

    [SerializeField] private Transform _itemParent;
    
    [SerializeField] private Transform[] _itemParents;

    /// <summary>
    /// This is a float, so the number of items per player can be fractional.
    /// </summary>
    [SerializeField] private float _numberOfItemsPerPlayer;
    [SerializeField] private bool _enforceEqualGroups;
    /// <summary>
    /// The bound values _minItems and _maxItems sit next to this flag and are exposed through
    /// MinItems and MaxItems.
    /// </summary>
    [SerializeField] private bool _useMinMax;
    [SerializeField] private int _minItems;
    [SerializeField] private int _maxItems;
}
