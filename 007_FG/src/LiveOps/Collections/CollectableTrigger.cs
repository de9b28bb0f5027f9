/*
 * Server-side trigger that, when a net object flagged IsFallGuy enters it, reports its serialized
 * collectable and its index to the owning zone.
 */
using UnityEngine;
using Levels;

namespace LiveOps.Collections
{
    public class CollectableTrigger : COMMON_TriggerVolume
    {
        [SerializeField]
        private Collectable _collectable = null;
        public Collectable Collectable => _collectable;
        
        private CollectableZone _zone = null;
        public CollectableZone CollectableZone => _zone;

        /// <summary>
        /// which trigger idx we are
        /// </summary>
        private int _idx;

        /// <summary>
        /// Until Init runs, _zone is null and entries are ignored. The index is forwarded unchanged
        /// to CollectableZone.OnCollected as the collectable index.
        /// </summary>
        public void Init(CollectableZone zone, int idx)
        {
            _zone = zone;
            _idx = idx;
        }

        protected override void OnEnterSensor(SensorData sensorData)
        {
            // Only the server decides a collection; clients learn of it through the zone's remote
            // DoCollected call.
            if (GameState.IsGameServer)
            {
                GameObject detectedGO = sensorData.netObject.CachedGameObject;
                if (_zone != null && detectedGO != null && sensorData.netObject.IsFallGuy)
                {
                    _zone.OnCollected(_collectable, _idx, sensorData.netObject);
                }
            }
        }
    }
}
