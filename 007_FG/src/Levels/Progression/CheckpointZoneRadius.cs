/*
 * Checkpoint zone that respawns objects at random points on a horizontal disc around its centre.
 * The radius differs for players and non-players. Each candidate point must be clear of any
 * collider on the layer mask within 2 units. It tries up to 30 points before it gives up. Players
 * always take the zone's own rotation.
 */
using FG.Common;
using UnityEngine;

namespace Levels.Progression
{
    [RequireComponent(typeof(Collider))]
    public class CheckpointZoneRadius : CheckpointZone
    {
        [SerializeField] private LayerMask _layerMask = -1;
        [Range(0f, 20f)]
        [SerializeField] private float _playerArrivalRadius;
        [SerializeField]
        [Range(0f, 20f)] private float _nonPlayerArrivalRadius;

        /// <summary>
        /// Reused buffer for the overlap test. Only whether the hit count is zero matters, so 16
        /// slots are enough.
        /// </summary>
        private Collider[] _colliders = new Collider[16];

        public override void GetNextSpawnPositionAndRotation(out Vector3 position, out Quaternion rotation)
        {
            position = GetRandomPosition(_playerArrivalRadius);
            rotation = transform.rotation;
        }
        public override Vector3 GetNextNonPlayerPosition()
        {
            return GetRandomPosition(_nonPlayerArrivalRadius);
        }

        /// <summary>
        /// Return a point that is within the given radius 
        /// </summary>
        /// <param name="R">Radius to find a point in</param>
        /// <returns> random point within the checkpoint zone</returns>
        private Vector3 GetRandomPosition(float R)
        {
            // A radius of exactly zero skips sampling and returns the centre.
            if (!R.Equals(0f))
            {
                Vector3 center = CachedTransform.position;
                Vector3 point = center;
                // Only x and z change; the point keeps the centre's height.
                for (int i = 0; i < 30; ++i)
                {
                    // The square root spreads points evenly over the disc's area rather than
                    // bunching them at the centre. With R 10 and Random.value 0.25, the distance
                    // is 10 × 0.5 = 5, and an angle value of 0.25 gives π/2, so the point is
                    // centre + (0, 0, 5).
                    float posX = R * Mathf.Sqrt(Random.value);
                    float angle = Random.value * 2f * Mathf.PI;

                    point.x = center.x + posX * Mathf.Cos(angle);
                    point.z = center.z + posX * Mathf.Sin(angle);

                    //If spawn+radius overlaps world
                    int count = Physics.OverlapSphereNonAlloc(point, 2f, _colliders, _layerMask, QueryTriggerInteraction.Ignore);
                    if (count == 0)
                    {
                        return point;
                    }
                }
                //giving up on trying to random after 30 attempts
                Debug.LogWarning("[CheckpointZoneRadius].GetRandomPosition, giving up after 30 attempts to randomly position object.");
                // After 30 blocked tries, this returns the last point tried, even though it
                // overlapped something.
                return point;
            }
            return CachedTransform.position;
        }
        /// <summary>
        /// Negative radii are flagged in the editor; the Range attributes already keep inspector
        /// values in 0 to 20.
        /// </summary>
        private void OnValidate()
        {
            if (_playerArrivalRadius < 0 || _nonPlayerArrivalRadius < 0)
            {
                Debug.LogError(GetType().Name + " " + name + ", has invalid radius values.");
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(CachedTransform.position, 1f);

            //Debug text to see which zone corresponds to which trigger
            Color textColor = new Color(0.5f, 0.1f, 0.1f);
            GizmosUtils.DrawText(GUI.skin, "Teleport", CachedTransform.position, textColor);
        }

        private void OnDrawGizmosSelected()
        {
        }
    }
}
