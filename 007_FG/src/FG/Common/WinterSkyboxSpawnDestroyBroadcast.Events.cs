/*
 * Empty marker events signalling that the winter skybox was spawned or destroyed.
 */
using Events;

namespace FG.Common
{
    public partial class WinterSkyboxSpawnDestroyBroadcast
    {
        public struct WinterSkyboxSpawnedEvent : IEvent { }
        public struct WinterSkyboxDestroyedEvent : IEvent { }
    }
}
