/*
 * Zone-count rule that scales the number of active score zones with the player count and never
 * goes below a minimum.
 */
using Levels.ScoreZone;
using UnityEngine;


namespace Levels.ScoreZone
{
    [CreateAssetMenu(fileName = "PlayerScaledZoneCountConfig", menuName = "Scriptable Objects/Levels/Score Zones/Player Scaled Zone Count Manager Config")]
    public class PlayerScaledZoneCountConfig : ScoreZoneManagerConfig
    {
        [Min(0)][SerializeField] private float _numZonesPerPlayer = 1;
        [SerializeField][Min(0)] private int _minActiveZones;


        /// <summary>
        /// For example, 10 players at 0.5 per player gives 5. With 3 players, 1.5 truncates to 1
        /// and the minimum of 3 wins.
        /// </summary>
        public override int TargetNumActiveZones => Mathf.Max((int)(ScoreZoneManager.NumPlayers * _numZonesPerPlayer), _minActiveZones);
    }
}
