/*
 * Trigger on one bubble. When a Fall Guy touches it, it hides itself and reports the burst to its
 * BubbleZone.
 */
using UnityEngine;


namespace Levels.ScoreZone
{
    public class BubbleZoneTrigger : COMMON_TriggerVolume, IScoreZoneTrigger
    {
        [SerializeField] private SpawnableCollectable _bubble;
        private BubbleZone _bubbleZone;

        public SpawnableCollectable Bubble => _bubble;


        public new void Init(ScoreZone scoreZone)
        {
            // The hard cast throws if the zone passed in is not a BubbleZone.
            _bubbleZone = (BubbleZone)scoreZone;
        }


        protected override void OnEnterSensor(SensorData sensorData)
        {
            // Once burst, the object is inactive, so repeat enter events are ignored.
            if (!gameObject.activeSelf)
                return;

            var player = sensorData.netObject.CachedGameObject;
            
            if (player != null && sensorData.netObject.IsFallGuy)
            {
                // The trigger is deactivated before the zone is told, so the same bubble cannot
                // count twice.
                gameObject.SetActive(false);
                _bubbleZone.OnBubbleBurst(_bubble, sensorData.netObject);
            }
        }
    }
}
