/*
 * Zone-count rule that keeps a fixed number of score zones active.
 */
using Levels.ScoreZone;
using UnityEngine;


namespace Levels.ScoreZone
{
    [CreateAssetMenu(fileName = "FixedZoneCountConfig", menuName = "Scriptable Objects/Levels/Score Zones/Fixed Zone Count Manager Config")]
    public class FixedZoneCountConfig : ScoreZoneManagerConfig
    {
        [Min(0)][SerializeField] private int _numActiveZones = 1;


        /// <summary>
        /// A value of 0 means no zones are added beyond the manager's initial list.
        /// </summary>
        public override int TargetNumActiveZones => _numActiveZones;
    }
}
