/*
 * Broadcasts an event when this object starts and another when it is destroyed, so listeners can
 * track whether the winter skybox exists.
 */
using Events;
using UnityEngine;

namespace FG.Common
{
    public partial class WinterSkyboxSpawnDestroyBroadcast : MonoBehaviour
    {
        private void Start()
        {
            Broadcaster.Instance.Broadcast(new WinterSkyboxSpawnedEvent());
        }

        private void OnDestroy()
        {
            Broadcaster.Instance.Broadcast(new WinterSkyboxDestroyedEvent());
        }
    }
}
