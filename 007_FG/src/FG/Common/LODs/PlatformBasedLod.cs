using System;
using UnityEngine;

namespace FG.Common.LODs
{
    /// <summary>
    /// A LOD threshold set per platform kind: mobile devices use their own level, every other platform the desktop
    /// one. Disabled turns the threshold off.
    /// </summary>
    [Serializable]
    public class PlatformBasedLod
    {
        [SerializeField] private LodLevel _desktopLodLevel = LodLevel.Disabled;
        [SerializeField] private LodLevel _mobileLodLevel = LodLevel.Disabled;

        public LodLevel LodLevel => Application.isMobilePlatform ? _mobileLodLevel : _desktopLodLevel;
    }
}
