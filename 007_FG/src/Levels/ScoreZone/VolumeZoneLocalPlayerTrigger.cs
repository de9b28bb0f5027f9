/*
 * Trigger that responds only to the local player. It turns the volume zone's occupied screen
 * effects on when that player enters and off when they leave.
 */
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;


namespace Levels.ScoreZone
{
    public class VolumeZoneLocalPlayerTrigger : LocalPlayerTriggerVolume, IScoreZoneTrigger
    {
        [SerializeField] private VolumeZone _volumeZone;


        public new void Init(ScoreZone scoreZone)
        {
            // The serialized zone reference is replaced here. The hard cast throws if the zone is
            // not a VolumeZone.
            _volumeZone = (VolumeZone)scoreZone;
        }


        protected override void OnEnter(FallGuysCharacterController fgcc)
        {
            // The base handler runs first, then the zone's effects change.
            base.OnEnter(fgcc);
            _volumeZone.ToggleOccupiedVFX(fgcc, true);
        }


        protected override void OnExit(FallGuysCharacterController fgcc)
        {
            base.OnExit(fgcc);
            _volumeZone.ToggleOccupiedVFX(fgcc, false);
        }
    }
}
