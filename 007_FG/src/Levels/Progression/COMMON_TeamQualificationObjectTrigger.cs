using FG.Common;
using UnityEngine;

namespace Levels.Progression
{
    public class COMMON_TeamQualificationObjectTrigger : COMMON_TriggerVolume
    {
        [SerializeField] bool _despawnQualifyingTeam;

        protected override void OnEnterSensor(SensorData sensorData)
        {
            // Check if the object is our qualification target
            var sensorObject = sensorData.netObject.CachedGameObject;
            if (sensorObject != null && sensorObject.TryGetComponent(out COMMON_TeamQualificationObject qualificationObject))
            {
                // Mark it as reached - this should be tied in with a team's score, so no additional logic is needed here
                qualificationObject.QualificationAreaReached(_collisionVolume);
            }
        }
    }
}
