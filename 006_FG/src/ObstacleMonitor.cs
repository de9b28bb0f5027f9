using System.Collections.Generic;
using UnityEngine;

public class ObstacleMonitor
{
    /// <summary>
    /// This is the approximate player box used for every overlap test: 1 wide, 1.4 tall, 1 deep,
    /// centred on the position.
    /// </summary>
    static readonly Vector3 kPlayerSize = new Vector3(1f, 1.4f, 1f);

    public readonly List<ObstacleInfluenceRegion> ObstacleInfluenceRegions = new List<ObstacleInfluenceRegion>();

    /// <summary>
    /// Only objects active at the time of this call are picked up. Obstacles spawned or enabled
    /// later are missed until Initialize runs again.
    /// </summary>
    public void Initialize()
    {
        ObstacleInfluenceRegions.Clear();

        var gameObjects = Object.FindObjectsOfType<GameObject>();

        foreach (var gameObject in gameObjects)
        {
            if (gameObject.activeInHierarchy)
            {
                foreach (var obstacleType in ObstacleInfluenceRegion.AutomaticallySupportedObstacleTypes)
                {
                    // One GameObject carrying several supported obstacle components gets one
                    // region per component.
                    if (gameObject.TryGetComponent(obstacleType, out var obstacle))
                    {
                        ObstacleInfluenceRegions.Add(new ObstacleInfluenceRegion(obstacle as MonoBehaviour));
                    }
                }
            }
        }
    }

    public void Clear()
    {
        ObstacleInfluenceRegions.Clear();
    }

    /// <summary>
    /// After updating obstacles, updates the OIR with information about the obstacle, like the bounds and modifiers.
    /// OIRs will become invalidated if a dynamic object has moved to a location outside the entirety of it's existing bounds.
    /// Invalidated obstacles should be refreshed or updated. If an incorrect refresh happens, we're more concerned about flagging legit players,
    /// as such in those circumstances you can set ‘onlyExpand’ to true. This will only expand the bounds and never shrink them.
    /// </summary>
    /// <param name="onlyExpand">Only expand bounds, not reduce. If legit, the obstacle will update again in the future.</param>
    public void Refresh(bool onlyExpand)
    {
        // Walking backwards lets entries be removed by index without skipping any. Destroyed Unity
        // objects compare false, so regions whose obstacle is gone are dropped here.
        for (int i = ObstacleInfluenceRegions.Count - 1; i >= 0; i--)
        {
            if (!ObstacleInfluenceRegions[i].Obstacle) { ObstacleInfluenceRegions.RemoveAt(i); }
        }

        foreach (var obstacle in ObstacleInfluenceRegions)
        {
            obstacle.RefreshParametersFromObstacle(onlyExpand);
        }
    }

    public bool IsPlayerOverlappingAnyRegion(Vector3 playerPosition)
    {
        var playerBounds = new Bounds(playerPosition, kPlayerSize);

        foreach (var obstacle in ObstacleInfluenceRegions)
        {
            if (obstacle.IsBoundsInside(playerBounds))
            {
                return true;
            }
        }

        return false;
    }

    public void GetRegionsOverlappingPlayer(Vector3 position, List<ObstacleInfluenceRegion> output)
    {
        var playerBounds = new Bounds(position, kPlayerSize);

        foreach (var obstacle in ObstacleInfluenceRegions)
        {
            if (obstacle.IsBoundsInside(playerBounds))
            {
                output.Add(obstacle);
            }
        }
    }

    /// <summary>
    /// Modifiers from every overlapping region are summed, so two stacked conveyors add their
    /// speeds.
    /// </summary>
    public ObstacleStatModifier GetAggregateModifiersAffectingPlayer(Vector3 position)
    {
        var playerBounds = new Bounds(position, kPlayerSize);

        var returnValue = new ObstacleStatModifier();
        foreach (var obstacle in ObstacleInfluenceRegions)
        {
            if (obstacle.IsBoundsInside(playerBounds))
            {
                returnValue.CombineWith(obstacle.Modifiers);
            }
        }
        return returnValue;
    }
}
