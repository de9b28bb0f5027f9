/*
 * Decides which name to show for a player. BasePlayerNameDisplayLogic maps the player's platform
 * group to a PlayerNameType. PlayerNameManager asks it for that type, passing along whether the
 * player is a cached party member, and then turns the type into a display string, falling back to
 * the generated name. Init must run before any lookup, because the display logic and the party
 * cache are used without null checks. DisabledPartyMemberNameCache stores nothing and never
 * reports a party member.
 */
using System;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
    public abstract class BasePlayerNameDisplayLogic
    {
        /// <summary>
        /// Stores one name type per platform group, plus a fallback for bots and unrecognised ids.
        /// </summary>
        public BasePlayerNameDisplayLogic(
            PlayerNameType fallbackNameType,
            PlayerNameType desktopNameType,
            PlayerNameType playstationNameType,
            PlayerNameType mobileNameType,
            PlayerNameType xboxNameType,
            PlayerNameType switchNameType)

        {
            _fallbackNameType = fallbackNameType;
            _desktopNameType = desktopNameType;
            _playstationNameType = playstationNameType;
            _mobileNameType = mobileNameType;
            _xboxNameType = xboxNameType;
            _switchNameType = switchNameType;
        }

        /// <summary>
        /// Checks the groups in a fixed order and returns the first match, so an id in more than
        /// one group gets the earlier one. isLocalPlayer and isInParty are ignored here; the method
        /// is virtual so a subclass can use them.
        /// </summary>
        public virtual PlayerNameType GetNameTypeForPlatform(string playerPlatformId, bool isLocalPlayer, bool isInParty)
        {
            if (PlatformUtils.IsDesktopPlatformGroup(playerPlatformId))
            {
                return _desktopNameType;
            }
            else if (PlatformUtils.IsPlaystationPlatformGroup(playerPlatformId))
            {
                return _playstationNameType;
            }
            else if (PlatformUtils.IsMobilePlatformGroup(playerPlatformId))
            {
                return _mobileNameType;
            }
            else if (PlatformUtils.IsXboxPlatformGroup(playerPlatformId))
            {
                return _xboxNameType;
            }
            else if (PlatformUtils.IsSwitchPlatformGroup(playerPlatformId))
            {
                return _switchNameType;
            }
            else if (PlatformUtils.IsBotsPlatformGroup(playerPlatformId))
            {
                // Bots get the fallback without the warning logged for unknown ids.
                return _fallbackNameType;
            }
            else
            {
                // Any id that matches no group ends up here.
                Debug.LogWarning($"[NameDisplayLogic] Unknown platform id, returning default option '{_fallbackNameType}'");
                return _fallbackNameType;
            }
        }

        private PlayerNameType _fallbackNameType;
        private PlayerNameType _desktopNameType;
        private PlayerNameType _playstationNameType;
        private PlayerNameType _mobileNameType;
        private PlayerNameType _xboxNameType;
        private PlayerNameType _switchNameType;
    }

    //Defaults to using the local generated name, and the platform account name for everything else
    public class DefaultPlayerNameDisplayLogic : BasePlayerNameDisplayLogic
    {
        /// <summary>
        /// Under these settings only bots and unmatched ids get the generated name.
        /// </summary>
        public DefaultPlayerNameDisplayLogic() : base(
            fallbackNameType: PlayerNameType.PlayerGeneratedName,
            desktopNameType: PlayerNameType.PlatformAccountName,
            playstationNameType: PlayerNameType.PlatformAccountName,
            mobileNameType: PlayerNameType.PlatformAccountName,
            xboxNameType: PlayerNameType.PlatformAccountName,
            switchNameType: PlayerNameType.PlatformAccountName)
        {
        }
    }

    /// <summary>
    /// Every lookup misses and every out value is null, so with this cache the manager always
    /// passes isInParty as false.
    /// </summary>
    public class DisabledPartyMemberNameCache : IPartyMemberNameCache
    {
        public void CachePartyMemberPlatformName(string networkId, CrossPlatformMemberID memberId, out string platformName)
        {
            platformName = null;
        }

        public void ClearPartyNames()
        {
            return;
        }

        public string GetPartyMemberPlatformName(string networkId)
        {
            return null;
        }

        public bool IsPartyMemberAndHasCachedName(string networkId)
        {
            return false;
        }

        public bool TryGetPartyMemberPlatformName(string networkId, out string name)
        {
            name = null;
            return false;
        }
    }

    //Manager class to expose access to relevant information to determine which player name should be displayed in a scene at a given time
    //Uses the following classes:
    //BasePlayerNameDisplayLogic to determine which naming option applies to a platform
    //IPartyMemberNameCache for party specific name caching info
    public class PlayerNameManager : Singleton<PlayerNameManager>
    {
        /// <summary>
        /// Can be called again to swap the logic or cache; later lookups use whichever pair was set
        /// last.
        /// </summary>
        public void Init(
            BasePlayerNameDisplayLogic nameDisplayLogic,
            IPartyMemberNameCache partyMemberNameCache)
        {
            _nameDisplayLogic = nameDisplayLogic;
            PartyMemberNameCache = partyMemberNameCache;
        }

        public PlayerNameType GetNameTypeForPlayer(string playerPlatformId, bool isLocalPlayer, string networkId)
        {
            // A blank networkId short-circuits, so the cache is only asked about non-blank ids.
            var isInParty = !String.IsNullOrWhiteSpace(networkId) && PartyMemberNameCache.IsPartyMemberAndHasCachedName(networkId);
            return _nameDisplayLogic.GetNameTypeForPlatform(playerPlatformId,isLocalPlayer, isInParty);
        }

        public string GetNameToDisplayForPlayer(
            string platformAccountName,
            string playerGeneratedName,
            string platformId,
            bool isCrossplayEnabled,
            bool isLocalPlayer,
            string networkId,
            bool prependPlatformIconIfNecessary = false)
        {
            // Resolves the type, then picks the matching string. For example, a desktop player
            // under the default logic gets PlatformAccountName; if that account name is empty or
            // whitespace, the generated name is used instead.
            var nameType = GetNameTypeForPlayer(platformId, isLocalPlayer, networkId);
            // The generated name is the starting value, so PlayerGeneratedName and unrecognised
            // types need no assignment.
            var displayName = playerGeneratedName;
            switch (nameType)
            {
                case PlayerNameType.PlayerGeneratedName:
                    {
                        break;
                    }

                case PlayerNameType.PlatformAccountName:
                    {
                        displayName = platformAccountName;
                        break;
                    }

                default:
                    {
                        Debug.LogWarning(
                            $"[PlayerNameManager] Unrecognised PlayerNameType: {nameType}, using PlayerGenerated name fallback");
                        break;
                    }
            }

            // Also catches a blank generated name, though the fallback then yields that same blank
            // value.
            if (string.IsNullOrWhiteSpace(displayName))
            {
                Debug.Log($"[PlayerNameManager] Filtered player name was null, falling back to generated name");
                displayName = playerGeneratedName;
            }

            // Only on request, the icon decision is passed to PlatformUtils along with the
            // platform id and crossplay flag.
            if (prependPlatformIconIfNecessary)
                return PlatformUtils.PrependPlatformSpriteToPlayerNameIfNecessary(displayName, platformId, isCrossplayEnabled);

            return displayName;
        }

        /// <summary>
        /// Set only through Init.
        /// </summary>
        public IPartyMemberNameCache PartyMemberNameCache { get; private set; }
        BasePlayerNameDisplayLogic _nameDisplayLogic;
    }
}
