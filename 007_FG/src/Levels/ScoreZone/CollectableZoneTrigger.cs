/*
 * Trigger on one collectable. It remembers which player last touched it, deactivates itself and
 * reports the collection to its CollectionZone. Spawn and Collect pass through to the collectable.
 */
using UnityEngine;


namespace Levels.ScoreZone
{
    public class CollectableZoneTrigger : COMMON_TriggerVolume, IScoreZoneTrigger
    {
        [SerializeField] private SpawnableCollectable _collectable;
        private CollectionZone _zone;

        public SpawnableCollectable Collectable => _collectable;
        public FallGuysCharacterController LastCollectedBy { get; private set; }


        public new void Init(ScoreZone zone)
        {
            // The hard cast throws if the zone is not a CollectionZone.
            _zone = (CollectionZone)zone;
        }

        public void Spawn()
        {
            _collectable.Spawn();
        }

        public void Collect()
        {
            // If the collectable has not spawned yet, the collect waits until Spawn runs.
            _collectable.CollectWhenReady();
        }

        protected override void OnEnterSensor(SensorData sensorData)
        {
            if (!gameObject.activeSelf)
                return;

            var player = sensorData.netObject.CachedGameObject;
            if (player != null && sensorData.netObject.IsFallGuy)
            {
                // This is set before RegisterCollection runs, so it already holds this player
                // during that call.
                LastCollectedBy = sensorData.netObject.FGCharacterController;
                gameObject.SetActive(false);
                _zone.RegisterCollection(_collectable, sensorData.netObject);
            }
        }
    }
}
