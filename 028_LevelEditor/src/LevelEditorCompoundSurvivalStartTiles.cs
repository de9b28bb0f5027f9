/*
 * Drives survival start tiles. The pattern spawner is sized to the level's current max capacity,
 * and after each generation the start positions of the spawned tiles go to the checkpoint zone and
 * their falling platforms go to the floor controller. When the rule book is closed,
 * OnRuleBookClose is raised, and a change in capacity then triggers a partial regeneration.
 */
using System.Collections.Generic;
using UnityEngine;
using Levels.FloorFall;
using MIVAREX.Utility;
using Events;
using Albenia.Framework;

/// <summary>
/// Carries no data; it only signals that the rule book was closed.
/// </summary>
public class OnRuleBookClose : IEvent
{
}

public class LevelEditorCompoundSurvivalStartTiles : LevelEditorCompoundObjectPatternSpawn
{
    [HeaderAttribute("Start Tile Specifics")]
    [SerializeField]
    private LevelEditorCheckpointZone _checkpointZone = null;

    [SerializeField]
    private FloorFall_FloorController _floorController = null;
    private List<FloorFall_FallingPlatform> _fallingPlatforms = new List<FloorFall_FallingPlatform>();

    protected override void Awake()
    {
        base.Awake();
        //If OnRuleBookClose changes the amount of allowed starting points, regenerate the pattern to spawn more/less
        Broadcaster.Instance.Register<OnRuleBookClose>(OnRuleBookCloseEvent);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Broadcaster.Instance.Deregister<OnRuleBookClose>(OnRuleBookCloseEvent);
    }

    public override bool Generate(GenerateHint hint)
    {
        // Read before base.Generate so the pattern spawns one tile per allowed player; the base
        // Awake also reaches this override through its Generate call.
        _amountToSpawn = LevelEditorOptionsSingleton.Instance.CurrentMaxCapacityValue;
        bool result = base.Generate(hint);

        List<Transform> spawnLocations = new List<Transform>();
        _fallingPlatforms.Clear();

        // Every spawned item is cast to LevelEditorBreakableStartTileObject, so the spawned prefab
        // must be of that type.
        foreach (LevelEditorBreakableStartTileObject b in _currentItems)
        {
            if(Helpers.IsNotNull(b.BreakableTileComp))
            {
                // Start tiles are set not to respawn.
                b.BreakableTileComp.SetRespawn(false);
            }

            if (Helpers.IsNotNull(b.StartPosition))
            {
                spawnLocations.Add(b.StartPosition.transform);
            }

            if (Helpers.IsNotNull(b.FallingPlatformComp))
            {
                _fallingPlatforms.Add(b.FallingPlatformComp);
            }
        }

        if (Helpers.IsNotNull(_checkpointZone))
        {
            _checkpointZone.Locators = spawnLocations;
        }

        if (Helpers.IsNotNull(_floorController))
        {
            _floorController.Platforms = _fallingPlatforms;
        }

        return result;
    }

    private void OnRuleBookCloseEvent(OnRuleBookClose evt)
    {
        // Regenerates only when the capacity differs from the count last used.
        if (_amountToSpawn != LevelEditorOptionsSingleton.Instance.CurrentMaxCapacityValue)
        {
            Generate(GenerateHint.Partial);
        }
    }

    public override void ResetActiveObject()
    {
        base.ResetActiveObject();

        foreach (FloorFall_FallingPlatform f in _fallingPlatforms)
        {
            f.Reset();
        }
    }
}
