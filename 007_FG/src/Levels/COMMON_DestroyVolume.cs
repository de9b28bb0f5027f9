/*
 * Server-side trigger volume that asks the game state to destroy each valid networked object that
 * enters it.
 */
namespace Levels
{
    public class COMMON_DestroyVolume : COMMON_TriggerVolume
    {
        protected override void OnEnterSensor(SensorData sensorData)
        {
            GameStateServerActioner.RequestDestroy(sensorData.netObject);
        }
    }
}
