// Stand-in for the engine's Mathf: IEEE half-precision conversions, through .NET's Half.
using System;

namespace UnityEngine
{
    public static partial class Mathf
    {
        public static ushort FloatToHalf(float val) => BitConverter.HalfToUInt16Bits((Half)val);

        public static float HalfToFloat(ushort val) => (float)BitConverter.UInt16BitsToHalf(val);
    }
}
