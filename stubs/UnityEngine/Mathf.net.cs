// Stand-in for the engine's half-precision conversions: IEEE 754 binary16 bits held in a ushort.
using System;

namespace UnityEngine
{
    public static partial class Mathf
    {
        public static ushort FloatToHalf(float val) => BitConverter.HalfToUInt16Bits((Half)val);
        public static float HalfToFloat(ushort val) => (float)BitConverter.UInt16BitsToHalf(val);
    }
}
