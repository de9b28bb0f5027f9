using System.Collections.Generic;
using UnityEngine;
using MIVAREX.Utility;

namespace FG.Common
{
  /// <summary>
  /// Used to identify an obstacle as being a special type of obstacle, eg: floortile, respawnfloortile,
  /// hinge. Add it as a component to the prefab so that it can be used in the interaction components.
  /// </summary>
  public class ObstacleInteraction : MonoBehaviour
  {
    private static Dictionary<GameObject, ObstacleInteraction> _obstacleInteractionByGameObjectDict =
      new Dictionary<GameObject, ObstacleInteraction>();

    [Header("Disable Specific Obstacle Interactions")]
    public bool DisableRespawningTileInteraction;
    public bool DisableFloorFallTileInteraction;
    public bool DisableBreakableIceTileInteraction;

    private void Awake()
    {
      // Dictionary.Add throws if this GameObject is already registered, so only one of these
      // components may sit on an object.
      _obstacleInteractionByGameObjectDict.Add(gameObject, this);
    }

    private void OnDestroy()
    {
      _obstacleInteractionByGameObjectDict.Remove(gameObject);
    }

    public static bool TryGetObstacleInteraction(GameObject gameObject, out ObstacleInteraction interaction)
    {
      return _obstacleInteractionByGameObjectDict.TryGetValue(gameObject, out interaction);
    }

    #region Kraken Tentacle Interaction

    [Header("Kraken Tentacle Interaction")]
    public OnKrakenTentacleSlamDelegate OnKrakenTentacleSlam = null;
    public delegate void OnKrakenTentacleSlamDelegate(FG.Common.AI.KrakenTentacleController tentacle, out HashSet<FallGuysCharacterController> affectedPlayers);

    #endregion // KRaken TEntacle Interaction
  }
}
