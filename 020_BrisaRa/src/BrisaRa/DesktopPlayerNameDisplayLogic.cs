/*
 * Sets up desktop name display by passing PlatformAccountName for all six name-type arguments of
 * the base class.
 */
using FG.Common;

namespace BrisaRa
{
    public class DesktopPlayerNameDisplayLogic : BasePlayerNameDisplayLogic
    {
        private const PlayerNameType DesktopNameType = PlayerNameType.PlatformAccountName;
        private const PlayerNameType MobileNameType = PlayerNameType.PlatformAccountName;

        private PlayerProfile _playerProfile;
        
        public DesktopPlayerNameDisplayLogic(PlayerProfile playerProfile) : base(
            PlayerNameType.PlatformAccountName,
            DesktopNameType,
            DesktopNameType,
            DesktopNameType,
            DesktopNameType,
            DesktopNameType)
        {
            _playerProfile = playerProfile;
        }

        /// <summary>
        /// Defers entirely to the base, so the outcome rests on the six name types passed to its
        /// constructor.
        /// </summary>
        public override PlayerNameType GetNameTypeForPlatform(string playerPlatformId, bool isLocalPlayer, bool isInParty)
        {
            return base.GetNameTypeForPlatform(playerPlatformId, isLocalPlayer, isInParty);
        }
    }
}
