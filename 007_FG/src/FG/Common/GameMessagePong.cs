using UnityEngine.Networking;
using MIVAREX.Utility;
using UnityEngine;
using JetBrains.Annotations;

namespace FG.Common
{
    /// <summary>GameMessage sent to reply to a ping, measuring simulation time and round trips</summary>
    public class GameMessagePong : GameMessageBase, ICopyable<GameMessagePong>
    {
        // ========================================================
        [UsedImplicitly]
        private float _remoteProcessingTime;
        // The time that we received the Ping.  Note this is OUR time, which we get to use, because it doesnt leave the server.
        private float _timeInitialisedUnityTime;
        // These are the time captured from the Server !
        private float _timeUnityTimePingCreated;
        private float _timeUnityTimePingSerialised;
        private float _timeUnityTimeDeserialised;

#pragma warning disable 3021
        /// <summary>
        /// Server's last simulated time; the client is at least this far behind it. Read and
        /// written on the wire as part of the pong.
        /// </summary>
        [UsedImplicitly] private Timestamp _simulationTime;             // This is the last SimulationTime that the SERVER simulated.  The client, therefore, is at least this far behind.
#pragma warning restore 3021
        private Timestamp _simulationFixedTime; // This is the last FixedTime that the SERVER simulated.

        private float _roundTripDurationSeconds;

        //----------------------------------------------------------------------------------------------------------------------------------
        /// <summary> Clients do not own this variable, but need to be able to read it. </summary>
        public float TimeUnityTimePingCreated => _timeUnityTimePingCreated;

        /// <summary> Clients do not own this variable, but need to be able to read it. </summary>
        [CanBeNull]
        public Timestamp SimulationTime
        {
            get { return _simulationTime; }
            set { _simulationTime = value; }
        }
        /// <summary> Clients do not own this variable, but need to be able to read it. </summary>
        public Timestamp SimulationFixedTime
        {
            get { return _simulationFixedTime; }
            set { _simulationFixedTime = value; }
        }
        /// <summary> Clients do not own this variable, but need to be able to read it. </summary>
        public float RoundTripDurationSeconds => _roundTripDurationSeconds;

        //----------------------------------------------------------------------------------------------------------------------------------
        public override void Refurbish()
        {
            _timeInitialisedUnityTime = 0.0f;
            _timeUnityTimePingCreated = 0.0f;
            _timeUnityTimePingSerialised = 0.0f;

            _timeUnityTimeDeserialised = 0.0f;
            _simulationTime = (Timestamp)0.0f;
            _simulationFixedTime = (Timestamp)0.0f;
            _roundTripDurationSeconds = 0.0f;
        }

        //----------------------------------------------------------------------------------------------------------------------------------
        public GameMessagePong() : base(EnumGameMessageType.GMT_PONG) { } // For deserialising

        /// <summary>
        /// Client-side construction: stamps the local receive time so Serialize can measure how
        /// long the ping was held before the reply went out.
        /// </summary>
        public GameMessagePong(GameMessagePing inboundPing) : base(EnumGameMessageType.GMT_PONG)
        {
            // clients only - server still owns the _simulationTime and subscribes to us being serialised.
            InitialiseFromPing(inboundPing);
        }

        //----------------------------------------------------------------------------------------------------------------------------------
        // This is more convenient for NetSimulator, so it can have the original data and just copy it easily.
        public void InitialiseFromPing(GameMessagePing inboundPing)
        {
            // Local clock at receipt; Serialize subtracts it to get _remoteProcessingTime, so it
            // must be set before the pong is serialised.
            _timeInitialisedUnityTime = ThreadedNetworkTime.RealTimeSinceStartup;
            // Echoed back unchanged, so the original sender compares against its own clock.
            _timeUnityTimePingCreated = inboundPing.Pingdata._timeUnityTimeCreated;
            _timeUnityTimePingSerialised = inboundPing.Pingdata._timeUnityTimeSerialised;
        }

        /// <summary>
        /// The deserialise time is zeroed because a copy is never read from the wire.
        /// </summary>
        public void CopyFrom(GameMessagePong original)
        {
            _timeInitialisedUnityTime = original._timeInitialisedUnityTime;
            _timeUnityTimePingCreated = original._timeUnityTimePingCreated;
            _timeUnityTimePingSerialised = original._timeUnityTimePingSerialised;
            _timeUnityTimeDeserialised = 0;// It won't be deserialised

            _simulationTime = original._simulationTime;
            _simulationFixedTime = original._simulationFixedTime;
            _roundTripDurationSeconds = original._roundTripDurationSeconds;
        }

        //----------------------------------------------------------------------------------------------------------------------------------
        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);

            // Field order must match Serialize exactly: processing time, created, serialised,
            // simulation time, fixed time.
            _remoteProcessingTime = reader.ReadSingle();
            _timeUnityTimePingCreated = reader.ReadSingle();
            _timeUnityTimePingSerialised = reader.ReadSingle();
            _simulationTime.Deserialize(reader);
            _simulationFixedTime.Deserialize(reader);

            // Taken after the fields are read, so it is the local arrival time of the reply.
            var localTime = ThreadedNetworkTime.RealTimeSinceStartup;
            _timeUnityTimeDeserialised = localTime;

            GDbg.assert(_timeUnityTimePingSerialised <= localTime);
            GDbg.assert(_timeUnityTimeDeserialised > _timeUnityTimePingSerialised);
            GDbg.assert(RoundTripDurationSeconds >= 0);

            SanityCheckReader(reader);

            // Calculate the round trip duration, in Unity time:
            _roundTripDurationSeconds = _timeUnityTimeDeserialised - _timeUnityTimePingSerialised - _remoteProcessingTime;
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);

            // NB I guess _simulationTime is now the most recently simulated tick of the server's Simulation, cool.
            _remoteProcessingTime = ThreadedNetworkTime.RealTimeSinceStartup - _timeInitialisedUnityTime;
            writer.Write(_remoteProcessingTime);
            writer.Write(_timeUnityTimePingCreated);
            writer.Write(_timeUnityTimePingSerialised);
            _simulationTime.Serialize(writer);
            _simulationFixedTime.Serialize(writer);

            SanityCheckWriter(writer);
        }
    }
}
