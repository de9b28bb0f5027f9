/*
 * Extends the network connection to collect traffic and link-quality metrics. A successful
 * TransportSend counts the packet and its bytes, bins its size and feeds a per-second kbps record.
 * SendByChannel keeps the typed message so that SendWriter can credit the written bytes to its
 * type, while Send credits raw segments by their first byte. RTT, outgoing loss and jitter are
 * read from the transport on each UpdateQualityStatisticSamplers call, and remote delay is pushed
 * in through SampleRemoteDelayTime.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine.Networking;
using UnityEngine;
using MIVAREX.Utility;
using Debug = UnityEngine.Debug;
#pragma warning disable 0618

namespace FG.Common
{
    /// <summary>
    /// Read-only view of the collected metrics, implemented by MetricNetworkConnection.
    /// </summary>
    interface IMetricNetworkConnection 
    {
        long MetricTime { get; }

        int TotalPacketsSent { get; }
        int TotalBytesSent { get; }
        int TotalBytesReceived { get; }

        List<KbpsRecord> KbpsRecords { get; }
        PacketDistributionRecord[] PacketDistributionData { get; }
        GameMessageData[] MessageTypeDistribution { get; }

        IntStatisticSampler RttStatisticSampler { get; }
        IntStatisticSampler OutPacketLossStatisticSampler { get; }
        IntStatisticSampler RemoteDelayTimeMsStatisticSampler { get; }
        IntStatisticSampler JitteringStatisticSampler { get; }
    }

    public class MetricNetworkConnection : FallGuysNetworkConnection, IMetricNetworkConnection 
    {
        /// <summary>
        /// Game time gathered since the last kbps record; _lastTime holds Time.time from the
        /// previous capture.
        /// </summary>
        private float _timePassed = 0;
        private float _lastTime = 0;
        private int _totalBytesSentThisSecond = 0;
        private int _totalPacketsThisSecond = 0;

        /// <summary>
        /// Runs only inside the capture methods, so MetricTime is the time spent collecting
        /// metrics, not how long the connection has been open.
        /// </summary>
        private Stopwatch _metricCollectionTime = new Stopwatch();

        private int _totalPacketsSent = 0;
        private int _totalBytesSent = 0;
        private int _totalBytesReceived = 0;

        public long MetricTime { get { return _metricCollectionTime.ElapsedMilliseconds; } }


        public int TotalPacketsSent { get { return _totalPacketsSent; } }
        public int TotalBytesSent { get { return _totalBytesSent; }  }
        public int TotalBytesReceived { get { return _totalBytesReceived; } }

        public string PlayerID { get; set; }
        public FG_NetworkID RemoteNetworkID { get; set; }


        private List<KbpsRecord> _KbpsRecords = new List<KbpsRecord>();
        public List<KbpsRecord> KbpsRecords	{ get { return _KbpsRecords; } }

        /// <summary>
        /// Size bins in bytes whose bounds overlap by one. The strict comparisons in
        /// PacketDataDistributionPlacement count a size in the bin whose bounds it lies strictly
        /// between, so 40 goes to the first bin, 41 to the second, and sizes of 0 or less end in
        /// the first bin.
        /// </summary>
        private readonly PacketDistributionRecord[] _packetDistributionData =new PacketDistributionRecord[]
        {
            new PacketDistributionRecord(0, 41),
            new PacketDistributionRecord(40, 81),
            new PacketDistributionRecord(80, 171),
            new PacketDistributionRecord(170, 341),
            new PacketDistributionRecord(340, 511),
            new PacketDistributionRecord(510, 681),
            new PacketDistributionRecord(680, 851),
            new PacketDistributionRecord(850, 1021),
            new PacketDistributionRecord(1020, 1191)
        };
        public PacketDistributionRecord[] PacketDistributionData { get { return _packetDistributionData; } }

        public GameMessageData[] MessageTypeDistribution { get; }

        /// <summary>
        /// Set by SendByChannel and cleared by SendWriter once the message's bytes are credited to
        /// its type.
        /// </summary>
        private GameMessageBase _currentMessage = null;

        public IntStatisticSampler RttStatisticSampler { get { return _rttStatisticSampler; } }
        public IntStatisticSampler OutPacketLossStatisticSampler { get { return _outPacketLossStatisticSampler; } }
        public IntStatisticSampler RemoteDelayTimeMsStatisticSampler { get { return _remoteDelayTimeMsStatisticSampler; } }
        public IntStatisticSampler JitteringStatisticSampler { get { return _jitteringStatisticSampler; } }

		private IntStatisticSampler _rttStatisticSampler;
		private IntStatisticSampler _outPacketLossStatisticSampler;
		private IntStatisticSampler _remoteDelayTimeMsStatisticSampler;
		private IntStatisticSampler _jitteringStatisticSampler;

		/// <summary>
		/// Holds weak references, so a listed connection can still be collected. Initialize adds
		/// the entries, and this class never removes them.
		/// </summary>
		public static List<WeakReference> Connections { get; } = new();

		public MetricNetworkConnection() 
        {
            const int SECONDS_IN_HOUR = 60 * 60;
            // The entry at index i is tagged with (EnumGameMessageType)i, so per-type counting
            // lines up only while the enum's values run 0, 1, 2 and so on.
            System.Array MessageTypes = System.Enum.GetValues(typeof(EnumGameMessageType));
            MessageTypeDistribution = new GameMessageData[MessageTypes.Length];
            for (int i = 0; i < MessageTypeDistribution.Length; i++)
            {
                EnumGameMessageType MessageType = (EnumGameMessageType)i;
                // Each element is changed through a copy of the value-type element, so the copy is
                // written back at the end of the loop body.
                GameMessageData MessageData = MessageTypeDistribution[i];
                MessageData.MessageType = MessageType;
                string MessageTypeName = MessageType.ToString();
                // Names longer than 11 characters lose their first 11, so a 15-character name
                // keeps its last 4; shorter names stay whole.
                if (MessageTypeName.Length > 11)
                    MessageTypeName = MessageTypeName.Substring(11);
                
                MessageData.MessageTypeName = MessageTypeName;
                MessageTypeDistribution[i] = MessageData;
            }

			// Two hours at one sample per second gives 7200 samples for the RTT, loss and jitter
			// samplers.
			const int STATISTIC_SAMPLER_CAPACITY_SECONDS = SECONDS_IN_HOUR * 2;
			const int STATISTIC_SAMPLER_SAMPLING_RATE_HZ = 1;
			const int STATISTIC_SAMPLER_CAPACITY_SAMPLES = STATISTIC_SAMPLER_CAPACITY_SECONDS * STATISTIC_SAMPLER_SAMPLING_RATE_HZ;

            _rttStatisticSampler = new IntStatisticSampler(new StatisticSamplerConfig(STATISTIC_SAMPLER_CAPACITY_SAMPLES, true));
			_outPacketLossStatisticSampler = new IntStatisticSampler(new StatisticSamplerConfig(STATISTIC_SAMPLER_CAPACITY_SAMPLES, true));
            // The ceiling of 0.5 is 1, so this sampler holds 120 samples.
            _remoteDelayTimeMsStatisticSampler = new IntStatisticSampler(new StatisticSamplerConfig(120 * (int)System.Math.Ceiling(0.5f), true));
			_jitteringStatisticSampler = new IntStatisticSampler(new StatisticSamplerConfig(STATISTIC_SAMPLER_CAPACITY_SAMPLES, true));
		}

        public override void Initialize(string networkAddress, int networkHostId, int networkConnectionId, HostTopology hostTopology)
        {
            base.Initialize(networkAddress, networkHostId, networkConnectionId, hostTopology);

			// Added after base initialization, so the list holds only initialized connections.
			Connections.Add(new WeakReference(this));
		}

        /// <summary>
        /// Resets the kbps records, per-type counts and all four samplers; the running totals,
        /// size-bin counts and stopwatch keep their values.
        /// </summary>
        public void ResetMetrics()
        {
            _KbpsRecords.Clear();
            for (int i = 0; i < MessageTypeDistribution.Length; i++)
            {
                GameMessageData MessageData = MessageTypeDistribution[i];
                MessageData.MessageCount = 0;
                MessageData.TotalBytesSent = 0;
                MessageTypeDistribution[i] = MessageData;
            }
            _rttStatisticSampler.Reset();
            _outPacketLossStatisticSampler.Reset();
            _remoteDelayTimeMsStatisticSampler.Reset();
            _jitteringStatisticSampler.Reset();
        }

        private void CaptureBytesPerSecond(int numBytes)
        {
            // Gathers bytes and packets until more than one second of game time has passed, then
            // stores one record and starts a new window.
            _metricCollectionTime.Start();
            _totalBytesSentThisSecond += numBytes;
            _totalPacketsThisSecond++;
            // _lastTime starts at 0, so the first call adds all of Time.time and writes a record
            // at once if more than a second has passed since startup.
            _timePassed += Time.time - _lastTime;

            if (_timePassed > 1)
            {
                // 2500 bytes becomes 2500*8/1000 = 20 kilobits, truncated by integer division; the
                // total covers a window of just over one second.
                int bytesSentThisSecond = (_totalBytesSentThisSecond * 8) / 1000;
                KbpsRecord currentKbpsRecord = new KbpsRecord(bytesSentThisSecond, _totalPacketsThisSecond);
                _KbpsRecords.Add(currentKbpsRecord); //Add 1 second to the sample

                _totalBytesSentThisSecond = 0;
                _totalPacketsThisSecond = 0;
                _timePassed = 0;
            }
            _lastTime = Time.time;
            _metricCollectionTime.Stop();
        }

        /// <summary>
        /// Moves up when the size is above the bin's lower bound and down when it is below the
        /// upper bound; when both hold, the moves cancel and the packet is counted in this bin, and
        /// the same happens when the next index would leave the array. For example, 100 bytes
        /// starting at bin 4 (340–511) moves to bin 3, then stops in bin 2 (80–171).
        /// </summary>
        private void PacketDataDistributionPlacement(int pivot, int numBytes)
        {
            int nextPivot = pivot;
            uint lowerBound = _packetDistributionData[pivot].LowerBound;
            uint upperBound = _packetDistributionData[pivot].UpperBound;
            if (numBytes > lowerBound)
            {
                nextPivot++;
            }
            if (numBytes < upperBound)
            {
                nextPivot--;
            }
            if (pivot == nextPivot || nextPivot < 0 || nextPivot >= _packetDistributionData.Length)
            {
                _packetDistributionData[pivot].PacketCount++;
            } else
            {
                PacketDataDistributionPlacement(nextPivot, numBytes);
            }
        }

        private void CapturePacketDistributionStats(int numBytes)
        {
            _metricCollectionTime.Start();
            int count = _packetDistributionData.Length;
            // Sizes above 1191 are counted in the last bin and logged; other sizes start the
            // search at the middle bin, index 9/2 = 4.
            if (numBytes > _packetDistributionData[count - 1].UpperBound)
            {
                _packetDistributionData[count - 1].PacketCount++;
                Debug.LogError("Packet Size over 1191!!!");
            }
            else
            {
                PacketDataDistributionPlacement(count / 2, numBytes);
            }
            _metricCollectionTime.Stop();
        }

        private void CaptureMessageTypeDistribution(GameMessageBase msg, int numBytes) 
        {
            CaptureMessageTypeDistribution(msg.getGameMessageType(), numBytes);
        }

        private void CaptureMessageTypeDistribution(EnumGameMessageType messageType, int numBytes) 
        {
            _metricCollectionTime.Start();
            int typeOfMessageIdx = (int)messageType;
            if (typeOfMessageIdx > -1 && typeOfMessageIdx < MessageTypeDistribution.Length)
            {
                GameMessageData MessageData = MessageTypeDistribution[typeOfMessageIdx];
                MessageData.MessageCount++;
                MessageData.TotalBytesSent += numBytes;
                MessageTypeDistribution[typeOfMessageIdx] = MessageData;
            } 
            _metricCollectionTime.Stop();
        }

        public override bool TransportSend(byte[] bytes, int numBytes, int channelId, out byte error) 
        {
            bool ret = base.TransportSend(bytes, numBytes, channelId, out error);
            if (ret) {
				_totalPacketsSent++;
				// Adds 27 bytes per packet to the byte total, while the size bins and kbps records
				// use numBytes alone.
				_totalBytesSent += numBytes + 27;
                CapturePacketDistributionStats(numBytes);
				CaptureBytesPerSecond(numBytes);
			} else {
				// A failed send is logged and adds nothing to any metric.
				Debug.LogErrorFormat("TransportSend failed with error {0} for connectionId {1} address {2}", error, connectionId, address);
			}
            return ret;
        }

        public override bool SendByChannel(byte msgType, MessageBase msg, int channelId)
        {
            // Null for messages that are not a GameMessageBase, in which case SendWriter records
            // no type.
            _currentMessage = msg as GameMessageBase;
            return base.SendByChannel(msgType, msg, channelId);
        }

        public override bool SendWriter(NetworkWriter writer, int channelId)
        {
            var ret = base.SendWriter(writer, channelId);
            int bytesWritten = writer.Position;
            if (ret && _currentMessage != null) {
				CaptureMessageTypeDistribution(_currentMessage, bytesWritten);
				_currentMessage = null;
			}
            return ret;
        }
    
        public override bool Send(System.ArraySegment<byte> arraySegment, int channelId) 
        {
            var ret = base.Send(arraySegment, channelId);
            if (ret && arraySegment.Array != null) {
                // The first byte of the segment picks the message type, and the full segment
                // length is credited to that type.
                EnumGameMessageType messageType = FG_NetworkManager.GetMessageType(arraySegment.Array[arraySegment.Offset]);
				CaptureMessageTypeDistribution(messageType, arraySegment.Count);
			}
            return ret;
        }

        protected override void HandleReader(NetworkReader reader, int receivedSize, int channelId) {
            _totalBytesReceived += receivedSize;            
            base.HandleReader(reader, receivedSize, channelId);
        }

		public void UpdateQualityStatisticSamplers()
        {
            byte e;
            // Each query reports an error byte, and a value is recorded only when it is 0, so
            // failed queries leave gaps instead of wrong samples.
            int rtt = NetworkManager.activeTransport.GetCurrentRTT(hostId, connectionId, out e);
            if (e == 0)
			{
                _rttStatisticSampler.Record(rtt);
            }

            int outPacketLoss = NetworkManager.activeTransport.GetOutgoingPacketNetworkLossPercent(hostId, connectionId, ref e);
            if (e == 0)
			{
                _outPacketLossStatisticSampler.Record(outPacketLoss);
            }	
            
            int jitter = NetworkManager.activeTransport.GetJitteringPacketCount(hostId, connectionId, ref e);
            if (e == 0)
			{
                _jitteringStatisticSampler.Record(jitter);
            }		
        }

        public void SampleRemoteDelayTime(int remoteDelayTime)
        {
            // We don't want to record any connection returning 0 from from the Remote Client as part of gathering Metrics
            if (remoteDelayTime > 0)
			{
                // The same check also drops negative values.
                _remoteDelayTimeMsStatisticSampler.Record(remoteDelayTime);
            }
        }
    }
}
