using FG.Common;
using UnityEngine;

namespace Levels.Progression
{
    public class COMMON_TeleportTarget : FGBehaviour
    {
        [Range(0f, 20f)]
        [SerializeField] private float _playerArrivalRadius;
        [SerializeField]
        [Range(0f, 20f)] private float _nonPlayerArrivalRadius;
        [SerializeField] private bool _spawnPlayersAtGroundLevel = true;
        [SerializeField] private LayerMask _layerMask = -1;

        /// <summary>
        /// Non-allocating overlap buffer; only the hit count is used.
        /// </summary>
        private Collider[] _colliders = new Collider[16];

        public Vector3 GetNextPlayerPosition(FallGuysCharacterController controller)
        {
            Vector3 position = GetRandomPosition(_playerArrivalRadius);
            // Ground snapping applies only to players; non-players keep the height of the sampled
            // point.
            return _spawnPlayersAtGroundLevel ? MovePlayerSpawnPositionToGround(position, controller) : position;
        }

        public Vector3 GetNextNonPlayerPosition()
        {
            return GetRandomPosition(_nonPlayerArrivalRadius);
        }

        public Quaternion GetNextRotation()
        {
            return transform.rotation;
        }

        /// <summary>
        /// Return a point that is within the given radius 
        /// </summary>
        /// <param name="R">Radius to find a point in</param>
        /// <returns> random point within the checkpoint zone</returns>
        private Vector3 GetRandomPosition(float R)
        {
            if (!R.Equals(0f))
            {
                Vector3 center = CachedTransform.position;
                Vector3 point = center;
                for (int i = 0; i < 30; ++i)
                {
                    // The square root keeps samples uniform over the disc's area. With R=4 and a
                    // value of 0.25, the distance is 2.
                    float posX = R * Mathf.Sqrt(UnityEngine.Random.value);
                    float angle = UnityEngine.Random.value * 2 * Mathf.PI;

                    point.x = center.x + posX * Mathf.Cos(angle);
                    point.z = center.z + posX * Mathf.Sin(angle);

                    //If spawn+radius overlaps world
                    int count = Physics.OverlapSphereNonAlloc(point, 2, _colliders, _layerMask, QueryTriggerInteraction.Ignore);
                    if (count == 0)
                    {
                        return point;
                    }
                }
                //giving up on trying to random after 30 attempts
                Debug.LogWarning("[COMMON_TeleportTarget].GetRandomPosition, giving up after 30 attempts to randomly position object.");
                // Once all 30 tries collide, the last point is used regardless.
                return point;
            }
            return CachedTransform.position;
        }

        private Vector3 MovePlayerSpawnPositionToGround(Vector3 targetPosition, FallGuysCharacterController controller)
        {
            // Casts down from an offset above the point. With no ground hit, the raw point is
            // kept.
            if (Physics.Raycast(targetPosition + controller.Data.TeleportRaycastOffset, Vector3.down, out RaycastHit hitInfo, Mathf.Infinity, controller.Data.groundCheckLayers.layerMask, QueryTriggerInteraction.Ignore))
            {
                // We have to offset the y by some amount based on their collider as Vector3.down is the direction most likely to touch the *ground*, rather than being relative to the character itself.
                targetPosition = hitInfo.point + controller.Data.TeleportPositionOffset;
            }

            return targetPosition;
        }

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
