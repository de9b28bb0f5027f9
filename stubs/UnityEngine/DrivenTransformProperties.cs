// Stand-in for the engine's driven-property flags of a rect transform (nothing is driven here).
using System;

namespace UnityEngine
{
    [Flags]
    public enum DrivenTransformProperties
    {
        None = 0,
        SizeDeltaX = 1 << 0,
        SizeDeltaY = 1 << 1,
    }
}
