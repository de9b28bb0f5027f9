/*
 * Server-style trigger for a volume score zone. It tells the zone when a Fall Guy enters or leaves
 * the volume.
 */
using UnityEngine;


namespace Levels.ScoreZone
{
    public class VolumeZoneTrigger : COMMON_TriggerVolume, IScoreZoneTrigger
    {
        private VolumeZone _volumeZone;

        
        public new void Init(ScoreZone scoreZone)
        {
            _volumeZone = (VolumeZone)scoreZone;
        }

        protected override void OnEnterSensor(SensorData sensorData)
        {
            var player = sensorData.netObject.CachedGameObject;
            // Only Fall Guy network objects with a live game object count. Other objects in the
            // volume are ignored.
            if (player != null && sensorData.netObject.IsFallGuy)
            {
                _volumeZone.PlayerEnter(sensorData.netObject.FGCharacterController);
            }
        }
        
        protected override void OnExitSensor(SensorData sensorData)
        {
            // Exit uses the same filter as enter, so each counted entry can be matched by an exit.
            var player = sensorData.netObject.CachedGameObject;
            if (player != null && sensorData.netObject.IsFallGuy)
            {
                _volumeZone.PlayerExit(sensorData.netObject.FGCharacterController);
            }
        }
    }
}
