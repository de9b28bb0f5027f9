/*
 * Holds one packet-size bin: its lower and upper byte bounds, plus a count of the packets placed
 * in it, which starts at zero.
 */
using UnityEngine;

namespace FG.Common
{
    public struct PacketDistributionRecord
    {
        public uint LowerBound;
        public uint UpperBound;
        public uint PacketCount;

        public PacketDistributionRecord(uint lowerBound, uint upperBound)
        {
            LowerBound = lowerBound;
            UpperBound = upperBound;
            PacketCount = 0;
        }
    }
}
