/*
 * Defines the ping message, whose payload is four values: a creation time, a serialization time, a
 * sequence number and a transport timestamp. Serialize stamps the last three at send time, then
 * writes the base part followed by the payload; Deserialize reads them back in the same order. The
 * creation time is set only by SetCreatedAtNow, CopyFrom or a read, and Refurbish zeroes all four
 * so a reused instance starts empty.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{
   public class GameMessagePing : GameMessageBase, ICopyable<GameMessagePing>
   {
      /// <summary>
      /// Shared by all instances and incremented on every Serialize call, so the first ping sent
      /// gets 1 and serializing one message twice gives it two numbers.
      /// </summary>
      static uint NextSequenceNumber = 1;

      /// <summary>
      /// Write and Read must keep the same field order and types, since the reader has no other way
      /// to tell where each value starts.
      /// </summary>
      public struct PingData
      {
         public float _timeUnityTimeCreated;
         public float _timeUnityTimeSerialised;
         public uint _sequenceNumber;
         public int _networkTimestamp;
      
         public void Write(NetworkWriter writer)
         {
            writer.Write(_timeUnityTimeCreated);
            writer.Write(_timeUnityTimeSerialised);
            writer.Write(_sequenceNumber);
            writer.Write(_networkTimestamp);
         }

         public void Read(NetworkReader reader)
         {
            _timeUnityTimeCreated    = reader.ReadSingle();
            _timeUnityTimeSerialised = reader.ReadSingle();
            _sequenceNumber          = reader.ReadUInt32();
            _networkTimestamp        = reader.ReadInt32();
         }
      }
      
      PingData _pingdata;
      /// <summary>
      /// Returns a copy of the struct, so changes made to the returned value do not reach the
      /// message.
      /// </summary>
      public PingData Pingdata { get => _pingdata; }

      public override void Refurbish()
      {
         _pingdata._timeUnityTimeCreated = 0;
         _pingdata._timeUnityTimeSerialised = 0;
         _pingdata._sequenceNumber = 0;
         _pingdata._networkTimestamp = 0;
      }

      public GameMessagePing() : base(EnumGameMessageType.GMT_PING)
      {
      }

      public void SetCreatedAtNow()
      {
         _pingdata._timeUnityTimeCreated = ThreadedNetworkTime.RealTimeSinceStartup;
      }

      public void CopyFrom(GameMessagePing original)
      {
         _pingdata._timeUnityTimeCreated    = original._pingdata._timeUnityTimeCreated;
         _pingdata._timeUnityTimeSerialised = original._pingdata._timeUnityTimeSerialised;
         _pingdata._sequenceNumber          = original._pingdata._sequenceNumber;
         _pingdata._networkTimestamp        = original._pingdata._networkTimestamp;
      }

      public override void Deserialize(NetworkReader reader)
      {
         base.Deserialize(reader);
         _pingdata.Read(reader);
         SanityCheckReader(reader);
      }

      public override void Serialize(NetworkWriter writer)
      {
         // These fields are stamped before base.Serialize and Write, so the bytes sent carry the
         // values taken at this call, and the message keeps them afterwards.
         _pingdata._timeUnityTimeSerialised = ThreadedNetworkTime.RealTimeSinceStartup;
         _pingdata._sequenceNumber          = NextSequenceNumber++;
         _pingdata._networkTimestamp        = NetworkManager.activeTransport.GetNetworkTimestamp();

         base.Serialize(writer);
         _pingdata.Write(writer);
         SanityCheckWriter(writer);
      }
   }
}
