/*
 * Asks the server actioner to destroy the network object of anything entering this trigger volume.
 */
using UnityEngine;

namespace Levels
{
    public class COMMON_DestroyVolume : COMMON_TriggerVolume
    {
        protected override void OnEnterSensor(SensorData sensorData)
        {
            base.GameStateServerActioner.RequestDestroy(sensorData.netObject);
        }
    }
}
