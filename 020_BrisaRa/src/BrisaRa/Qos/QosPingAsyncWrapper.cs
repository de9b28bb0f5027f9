/*
 * Measures latency and packet loss to each QoS server by sending numbered UDP probes on a worker
 * task. Start launches the task. Update polls it and hands the results to the callback once the
 * task finishes. Dispose stops further probes and drops the callback. The task is never reset, so
 * a wrapper pings only once, and later Start calls only log a warning.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading.Tasks;
using Unity.Networking.QoS;

namespace BrisaRa.Qos
{
    /// <summary>
    /// Pings the discovered QoS servers over UDP off the main thread and hands the results back on
    /// the main thread from Update, one result per server.
    /// </summary>
    public class QosPingAsyncWrapper : IDisposable
    {
        private const int DefaultPingTimeoutSec = 2;
        private const int PingsPerServer = 5;

        private readonly QosServer[] _servers;
        private Action<IList<QosResultMultiplay>> _onCompletion;
        private Task<List<QosResultMultiplay>> _pingTask;
        private bool _disposed;

        public QosPingAsyncWrapper(QosServer[] servers)
        {
            _servers = servers ?? new QosServer[0];
        }

        public void Start(Action<IList<QosResultMultiplay>> onCompletion, int pingTimeoutSec = 0)
        {
            if (_pingTask != null)
            {
                UnityEngine.Debug.LogWarning("QosPingAsyncWrapper: Attempted to call Start on a QosPingAsyncWrapper that is already active");
                return;
            }

            // A timeout of 0 or less falls back to 2 seconds, which gives a 2000 ms receive
            // timeout per probe.
            int timeoutMs = (pingTimeoutSec > 0 ? pingTimeoutSec : DefaultPingTimeoutSec) * 1000;
            _onCompletion = onCompletion;
            _pingTask = Task.Run(() =>
            {
                var results = new List<QosResultMultiplay>();
                // Servers are pinged in turn, so three silent servers at the default timeout take
                // about 3 × 5 × 2 = 30 s.
                foreach (var server in _servers)
                    results.Add(PingServer(server, timeoutMs));
                return results;
            });
        }

        public void Update()
        {
            if (_pingTask == null || !_pingTask.IsCompleted || _onCompletion == null)
                return;

            // The callback is cleared before it runs, so it fires once even if Update keeps being
            // called. A faulted task delivers null instead of results.
            var onCompletion = _onCompletion;
            _onCompletion = null;
            onCompletion(_pingTask.IsFaulted ? null : _pingTask.Result);
        }

        public void Dispose()
        {
            _disposed = true;
            _onCompletion = null;
        }

        private QosResultMultiplay PingServer(QosServer server, int timeoutMs)
        {
            int received = 0;
            long totalMs = 0;
            try
            {
                using (var udp = new UdpClient())
                {
                    udp.Client.ReceiveTimeout = timeoutMs;
                    udp.Connect(server.ipv4, server.port);
                    // Checking _disposed between probes lets Dispose cut a running ping short.
                    for (int i = 0; i < PingsPerServer && !_disposed; i++)
                    {
                        byte[] probe = BitConverter.GetBytes(i);
                        var watch = Stopwatch.StartNew();
                        try
                        {
                            udp.Send(probe, probe.Length);
                            System.Net.IPEndPoint from = null;
                            byte[] reply = udp.Receive(ref from);
                            // A reply counts only if its first four bytes echo this probe's index.
                            // A timed-out receive throws and is caught below, so the probe counts
                            // as lost.
                            if (reply.Length >= probe.Length && BitConverter.ToInt32(reply, 0) == i)
                            {
                                received++;
                                // Elapsed time is floored at 1 ms, so a very fast reply still adds
                                // to the total.
                                totalMs += Math.Max(1, watch.ElapsedMilliseconds);
                            }
                        }
                        catch (SocketException) { }
                    }
                }
            }
            catch (Exception e) when (e is SocketException || e is ArgumentException)
            {
                UnityEngine.Debug.LogWarning($"QosPingAsyncWrapper: could not ping {server.ipv4}:{server.port} - {e.Message}");
            }

            // For example, 3 of 5 replies totalling 120 ms give latency 40 and packet loss 0.4. No
            // replies give latency 0 and packet loss 1.
            return new QosResultMultiplay
            {
                Location = server.locationid,
                Region = server.regionid,
                Latency = received > 0 ? (uint)(totalMs / received) : 0,
                PacketLoss = 1f - (float)received / PingsPerServer
            };
        }
    }
}
