/*
 * Marks a level-editor checkpoint area that registers itself with the checkpoint manager, reports
 * contacts from objects tagged as players, and supplies spawn points for respawning. The spawn
 * points are child transforms laid out on a grid with 3-unit spacing inside a box collider sized
 * from the editor scale, and GetRandomPosition picks one of them at random. The editor's scale
 * limits are judged by the number of grid points a scale would produce.
 */
using Albenia.Framework;
using MIVAREX.Utility;
using FG.Common;
using System.Collections.Generic;
using UnityEngine;

public class LevelEditorCheckpointZone : UniqueSceneIdFGBehaviour
{
    public List<Transform> Locators
    {
        get { return _locators; }
        // Assigning a new list also notifies the level editor manager proxy, so callers should
        // replace the list rather than edit it in place when the proxy must hear about it.
        set { _locators = value; Singleton<LevelEditorManagerProxy>.Instance.OnCheckpointZoneLocatorsUpdated(this); }
    }

    [Header("Checkpoint Zone Collider")]
    public BoxCollider                          _boxCollider;
    [Space(10)]
    [SerializeField]    public bool             ShowVisualsWhenReached = true;

    [Space(10)]
    [SerializeField]    private List<Transform> _locators = new List<Transform>();
    [SerializeField]    private bool            _generateSpawnLocatorsIfEmpty = true;
    [Space(10)]
    public LevelEditorScalingObjectData _checkpointData;

    private const float                         _SPAWN_POS_SPACING_X = 3.0f;
    private const float                         _SPAWN_POS_SPACING_Z = 3.0f;
    /// <summary>
    /// Local height of generated spawn points above the zone origin.
    /// </summary>
    private const int                           _SPAWN_POS_LOCAL_Y = 2;

    /// <summary>
    /// Signs of the last editor scale; they choose which end of each axis the grid starts from.
    /// </summary>
    private bool                                _xPositive = true;
    private bool                                _zPositive = true;

    private void OnTriggerEnter(Collider other)
    {
        CommonTriggerCollision(other);
    }

    private void OnCollisionEnter(Collision other)
    {
        CommonTriggerCollision(other.collider);
    }

    private void CommonTriggerCollision(Collider other)
    {
        if (LevelEditorCheckpointManager.Instance != null)
        {
            // the NetworkManager handles checking whether the collider belongs to the local player
            // this is because we're handling different collider types
            if (other.CompareTag("Player"))
            {
                LevelEditorCheckpointManager.Instance.OnCheckpointReached(this);
            }
        }
    }
    
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        foreach (Transform locator in _locators)
        {
            Gizmos.DrawSphere(locator.position, 0.5f);
        }
    }

    private void Awake()
    {
        if (LevelEditorCheckpointManager.Instance != null)
        {
            LevelEditorCheckpointManager.Instance.AddCheckpointZone(this);
        }

        // Hand-placed locators are kept; a grid is built only when none exist and generation is
        // allowed.
        if (_locators.Count == 0 && _generateSpawnLocatorsIfEmpty)
        {
            GenerateSpawnLocators();
        }
    }

    private void OnDestroy()
    {
        LevelEditorCheckpointManager checkpointManager = LevelEditorCheckpointManager.Instance;
        if (Helpers.IsNotNull(checkpointManager))
        {
            checkpointManager.RemoveCheckpointZone(this);
        }
    }

    public Transform GetNextPlayerPosition()
    {
        return GetRandomPosition();
    }

    public Transform GetNextNonPlayerPosition()
    {
        return GetRandomPosition();
    }

    private Transform GetRandomPosition()
    {
        // Get random spawn point
        if (_locators.Count > 0)
        {
            // Uniform choice among all locators; with none, the zone's own transform is used.
            int randomMarker = Random.Range(0, _locators.Count);
            return _locators[randomMarker];
        }

        // fallback if we don't have a locator!
        return this.transform;
    }

    public void SetCheckpointZoneColliderScale(Vector3 scale, LevelEditorDrawableData.DrawableSemantic semantic)
    {
        _xPositive = scale.x > 0;
        _zPositive = scale.z > 0;

        int borderBuffer = 4;
        // Scale is taken as an absolute value: scale.x = 2 gives 2 * 4 + 4 = 12 units wide, and
        // the height is always 4.
        _boxCollider.size = new Vector3(Mathf.Abs(scale.x) * (_SPAWN_POS_SPACING_X + 1) + borderBuffer, _SPAWN_POS_SPACING_X + 1, Mathf.Abs(scale.z) * (_SPAWN_POS_SPACING_Z + 1) + borderBuffer);


        GenerateSpawnLocators();
    }

    private void GenerateSpawnLocators()
    {
        // Every existing locator is destroyed first, including any placed by hand, so the list
        // only ever holds the new grid.
        foreach (Transform locator in _locators)
        {
            Helpers.SafeDestroy(locator.gameObject);
        }

        _locators.Clear();

        float spacing = 3.0f;
        // Locators per axis is the floored size over the 3-unit spacing: a 12-unit axis gives 4,
        // and an axis under 3 units gives 0, which adds no locators at all.
        int numLocatorsX = (int)(_boxCollider.size.x / spacing);
        int numLocatorsZ = (int)(_boxCollider.size.z / spacing);

        if(numLocatorsX == 1 && numLocatorsZ == 1)
        {
            //don't procedually generate, just add 1 checkpoint at the collider centre
            GameObject spawnLocator = new GameObject("Checkpoint_" + 0.ToString());
            spawnLocator.transform.parent = transform;
            // The single locator uses the collider's centre, while the grid below is laid out
            // around the local origin.
            spawnLocator.transform.localPosition = new Vector3(_boxCollider.center.x, _SPAWN_POS_LOCAL_Y, _boxCollider.center.z);
            spawnLocator.transform.localEulerAngles = _checkpointData.GetForwardsDirection();
            _locators.Add(spawnLocator.transform);
        }
        else
        {
            //Procedually generate checkpoints (locator objects) at selected positions
            float innerlength = _boxCollider.size.x - spacing * (numLocatorsX - 1);
            float innerwidth = _boxCollider.size.z - spacing * (numLocatorsZ - 1);
            Vector3 initLocatorPos = Vector3.zero;
            initLocatorPos.x += innerlength / 2f;
            initLocatorPos.y = _SPAWN_POS_LOCAL_Y;
            initLocatorPos.z += innerwidth / 2f;
            Vector3 locatorPos = initLocatorPos;
            for (int j = 0; j < numLocatorsZ; j++)
            {
                for (int i = 0; i < numLocatorsX; i++)
                {
                    GameObject spawnLocator = new GameObject("Checkpoint_" + (i + j * numLocatorsX).ToString());
                    spawnLocator.transform.parent = transform;
                    if (_xPositive) // if scaled into posive x
                    {
                        locatorPos.x = initLocatorPos.x + (spacing * i);
                        locatorPos.x -= _boxCollider.size.x / 2;
                    }
                    else // if scaled into negative x
                    {
                        // A negative scale gives the same positions in mirrored order: -1.5 - 3i +
                        // 6 yields 4.5, 1.5, -1.5 and -4.5.
                        locatorPos.x = -initLocatorPos.x - (spacing * i);
                        locatorPos.x += _boxCollider.size.x / 2;
                    }
                    if (_zPositive) // if scaled into positive z
                    {
                        locatorPos.z = initLocatorPos.z + (spacing * j);
                        locatorPos.z -= _boxCollider.size.z / 2;
                    }
                    else // if scaled into negative z
                    {
                        locatorPos.z = -initLocatorPos.z - (spacing * j);
                        locatorPos.z += _boxCollider.size.z / 2;
                    }

                    spawnLocator.transform.localPosition = locatorPos;
                    // Each locator faces the checkpoint's forward direction from its scaling data.
                    spawnLocator.transform.localEulerAngles = _checkpointData.GetForwardsDirection();
                    _locators.Add(spawnLocator.transform);
                }
            }
        }
    }

    /// <summary>
    /// Re-applies the forward direction to every locator after that direction changes.
    /// </summary>
    public void RefreshSpawnLocatorDirections()
    {
        foreach(Transform t in _locators)
        {
            t.transform.localEulerAngles = _checkpointData.GetForwardsDirection();
        }
    }

    public bool IsScaleTooLarge(Vector3 scale)
    {
        int spawnPointCount = CalculateSpawnPointsForSize(scale);

        //Checkpoint hard limit is 60
        if (spawnPointCount  > 60)
        {
            return true;
        }

        return false;
    }

    public bool IsScaleTooSmall(Vector3 scale)
    {
        int spawnPointCount = CalculateSpawnPointsForSize(scale);

        // The minimum is measured in spawn points produced by the minimum scale, not in raw scale.
        int minSpawn = CalculateSpawnPointsForSize(LevelEditorCheckpointCalculations.GetCheckpointMinimumScale());
        if (spawnPointCount < minSpawn)
        {
            return true;
        }

        return false;
    }

    private int CalculateSpawnPointsForSize(Vector3 size)
    {
        // Uses the same size formula as SetCheckpointZoneColliderScale, with spacing + 1 standing
        // in for the border of 4; scale (5, y, 3) gives 24 / 3 = 8 by 16 / 3 = 5, so 40 points.
        Vector3 colliderSize = new Vector3(Mathf.Abs(size.x) * (_SPAWN_POS_SPACING_X + 1) + _SPAWN_POS_SPACING_X + 1, _SPAWN_POS_SPACING_X + 1, Mathf.Abs(size.z) * (_SPAWN_POS_SPACING_Z + 1) + _SPAWN_POS_SPACING_Z + 1);

        int xLocatorCount = (int)(colliderSize.x / _SPAWN_POS_SPACING_X);
        int zLocatorCount = (int)(colliderSize.z / _SPAWN_POS_SPACING_Z);

        return xLocatorCount * zLocatorCount;
    }

    public Transform[] GetLocators()
    {
        // Returns a copy, so changes to the array do not affect the zone's list.
        return _locators.ToArray();
    }
}
