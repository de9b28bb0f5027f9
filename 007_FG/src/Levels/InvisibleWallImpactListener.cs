/*
 * Spawns a pooled impact effect where a player or dynamic object hits this wall, skipping
 * standalone servers that render nothing.
 */
using MIVAREX.Utility;
using UnityEngine;
using FG.Common;
using FG.Common.LODs;

namespace Levels
{
    public class InvisibleWallImpactListener : MonoBehaviour
    {
        [SerializeField] private ParticleSystemPool _impactInvisibleWallLargeVFXPoolPrefab;

        private void OnCollisionEnter(Collision collision)
        {
            if (GameStateView.Instance != null && GameStateView.Instance.IsStandaloneServer)
                return;

            if (collision.collider.gameObject.layer == LayersConsts.DYNAMIC_OBJECT_INT || collision.collider.gameObject.layer == LayersConsts.PLAYER_INT)
            {
                // The effect is placed at the first contact point and faces along that contact's
                // normal.
                ObjectPoolManager.Instance.PlayOneShotAndReturn(_impactInvisibleWallLargeVFXPoolPrefab, collision.GetContact(0).point, Quaternion.LookRotation(collision.GetContact(0).normal, Vector3.up), LodLevel.High);
            }
        }
    }
}
