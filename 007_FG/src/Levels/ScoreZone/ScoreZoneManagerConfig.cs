/*
 * Base for the zone manager's settings: a respawn delay plus a rule for how many zones should be
 * active.
 */
using UnityEngine;

namespace Levels.ScoreZone
{
    public abstract class ScoreZoneManagerConfig : ScriptableObject
    {
        public float ZoneRespawnTime;


        public abstract int TargetNumActiveZones { get; }
    }
}
