/*
 * Networked value holding three speed thresholds. NetSerialise and NetDeserialise write and read
 * them as three floats in field order, and both must keep that order.
 */
using BrisaRa;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using TMPro;

namespace FG.Common
{
    public struct ServerDebugOptions : INetworkedSerialisable
    {
        public float UnusualSpeedThreshold;
        public float AnomalousSpeedThreshold;
        public float AbsoluteSpeedThreshold;

        /// <summary>
        /// A new or default struct has every threshold at zero. Defaults supplies the preset values
        /// 16, 50 and 300, which rise in that order.
        /// </summary>
        public static ServerDebugOptions Defaults()
        {
            return new ServerDebugOptions
            {
                UnusualSpeedThreshold = 16.0f,
                AnomalousSpeedThreshold = 50.0f,
                AbsoluteSpeedThreshold = 300.0f,
            };
        }

        public override string ToString()
        {
            return $"<ServerDebugOptions UnusualSpeedThreshold={UnusualSpeedThreshold} AnomalousSpeedThreshold={AnomalousSpeedThreshold} AbsoluteSpeedThreshold={AbsoluteSpeedThreshold}>";
        }

        public void NetSerialise(NetworkWriter writer)
        {
            writer.Write(UnusualSpeedThreshold);
            writer.Write(AnomalousSpeedThreshold);
            writer.Write(AbsoluteSpeedThreshold);
        }

        public void NetDeserialise(NetworkReader reader)
        {
            UnusualSpeedThreshold = reader.ReadSingle();
            AnomalousSpeedThreshold = reader.ReadSingle();
            AbsoluteSpeedThreshold = reader.ReadSingle();
        }
    }
}
