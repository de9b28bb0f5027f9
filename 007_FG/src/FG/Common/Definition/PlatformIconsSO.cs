/*
 * Picks the icon shown for another player's platform id, either as a sprite or as a sprite name in
 * the text atlas. Platforms are grouped into console, mobile and desktop.
 */
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu]
    public class PlatformIconsSO : ScriptableObject
    {
        [SerializeField] private Sprite _desktopPlatformIconSprite = null;
        [SerializeField] private Sprite _consolePlatformIconSprite = null;
        [SerializeField] private Sprite _mobilePlatformIconSprite = null;

        /// <summary>
        /// Checks run in order: empty id, same group as this device (unless returnCurrentPlatform
        /// is set), bots group with crossplay off, then console, then mobile. Any id not caught by
        /// these gets the desktop sprite.
        /// </summary>
        public Sprite GetSpriteForPlatformIcon(string platformId, bool isCrossplayMatchmakingEnabled, bool returnCurrentPlatform = false)
        {
            // Do not show icon if null or empty string
            if (string.IsNullOrEmpty(platformId))
            {
                return null;
            }
            
            // Don't show current platform group normally, show if returnCurrentPlatform is true
            if (PlatformUtils.IsSamePlatformGroup(platformId) && !returnCurrentPlatform)
            {
                return null;
            }

            // Do not show bots icon not in bots platform or disabled crossplay
            if (PlatformUtils.IsBotsPlatformGroup(platformId) && !isCrossplayMatchmakingEnabled)
            {
                return null;
            }
            
            // Show platform group icons
            if (PlatformUtils.IsConsolePlatformGroup(platformId))
            {
                return _consolePlatformIconSprite;
            }
            
            if (PlatformUtils.IsMobilePlatformGroup(platformId))
            {
                return _mobilePlatformIconSprite;
            }

            return _desktopPlatformIconSprite;
        }

        /// <summary>
        /// Same rules as GetSpriteForPlatformIcon but without the current-platform override. The
        /// returned names must match sprites in the text atlas.
        /// </summary>
        public string GetPlatformIconSpriteNameForTmpAtlas(string platformId, bool isCrossplayMatchmakingEnabled)
        {
            if (IsNullOrSamePlatformGroup(platformId))
            {
                return null;
            }
            
            // Do not show bots icon not in bots platform
            if (PlatformUtils.IsBotsPlatformGroup(platformId) && !isCrossplayMatchmakingEnabled)
            {
                return null;
            }
            
            if (PlatformUtils.IsConsolePlatformGroup(platformId))
            {
                return "platform-console";
            }
            
            if (PlatformUtils.IsMobilePlatformGroup(platformId))
            {
                return "platform-mobile";
            }
            
            return "platform-desktop";
        }
        
        private bool IsNullOrSamePlatformGroup(string platformId)
        {
            return string.IsNullOrEmpty(platformId) || PlatformUtils.IsSamePlatformGroup(platformId);
        }
    }
}
