/*
 * Tests whether a layer's bit is set; layer 3 checks bit value 8.
 */
using UnityEngine;

namespace FG.Common
{
    public static class LayerMaskExtensions
    {
        public static bool MatchesLayer(this LayerMask mask, int layer)
        {
            return (mask & (1 << layer)) != 0;
        }
    }
}
