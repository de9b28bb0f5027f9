using Events;

namespace BrisaRa.CatapultServices
{
    /// <summary>
    /// Broadcast by CatapultServices once every service, the stores included, has been created.
    /// </summary>
    public struct InitializeCatapultServicesEvent : IEvent
    {
    }
}
