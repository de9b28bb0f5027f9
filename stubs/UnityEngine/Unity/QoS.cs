// Stand-in for the engine's QoS package discovery: there is no discovery service to reach here, so a discovery that
// is started fails at once and reports the error; servers are never found.
using System;

namespace Unity.Networking.QoS
{
    public enum DiscoveryState { NotStarted, Running, Done, Failed }

    [Serializable]
    public partial struct QosServer
    {
        public string ipv4;
        public ushort port;
    }

    public class QosDiscovery
    {
        public QosDiscovery(string fleetId) { FleetId = fleetId; }

        public string FleetId { get; }
        public int RequestTimeoutSeconds { get; set; } = 10;
        public DiscoveryState State { get; private set; } = DiscoveryState.NotStarted;
        public event Action<QosServer[]> OnSuccess;
        public event Action<string> OnError;

        /// <summary>Starts a discovery; with no service to ask, it fails and the error handlers are called.</summary>
        public void Start(Action<QosServer[]> successHandler = null, Action<string> errorHandler = null)
        {
            if (State == DiscoveryState.Running) return;
            State = DiscoveryState.Failed;
            string error = $"QosDiscovery: no discovery service reachable for fleet {FleetId}";
            errorHandler?.Invoke(error);
            OnError?.Invoke(error);
        }

        public void Reset() => State = DiscoveryState.NotStarted;
    }
}
