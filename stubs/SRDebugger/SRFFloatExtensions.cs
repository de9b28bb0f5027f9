// Stand-in for the SRF library's float helpers: approximate comparisons through the engine's Mathf.Approximately.
using UnityEngine;

namespace SRF
{
    public static class SRFFloatExtensions
    {
        public static bool Approx(this float f, float f2) => Mathf.Approximately(f, f2);

        public static bool ApproxZero(this float f) => Mathf.Approximately(0f, f);
    }
}
