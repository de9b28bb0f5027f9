/*
 * Maps raw platform id strings to platform groups. From a player's platform id it picks the
 * matchmaking group name, the matching display-name field of a PlatformNameDto, and an optional
 * sprite-tag prefix for the player's name. Ids are compared exactly, so case or spelling
 * differences fall through to the default branches. Service and credential type ids are also kept
 * here as constants.
 */
using UnityEngine;

namespace FG.Common
{
	public static class PlatformUtils
	{
		/// <summary>
		/// Raw per-player platform ids that the group checks below compare against.
		/// </summary>
		public const string WinPlatform    = "win";
		public const string MacPlatform    = "mac";
		public const string LinuxPlatform  = "linux";
		public const string PS4Platform    = "ps4";
		public const string PS5Platform    = "ps5";
		public const string IOSPlatform    = "ports3_2";
		public const string AndroidPlatform = "ports3_1";
		public const string XB1Platform    = "xb1";
		public const string XSXPlatform    = "xsx";
		public const string SwitchPlatform = "switch";
		public const string BotsPlatform   = "bots";
		/// <summary>
		/// Same value as WinPlatform, so it passes every check WinPlatform passes and the two can't
		/// be told apart.
		/// </summary>
		public const string EGSPlatform    = "win"; //tmp workaround
		public const string CrossplayPlatform = "xplay";

		/// <summary>
		/// Group names returned by GetMatchPlatformString, with "default" as its fallback.
		/// </summary>
		public const string PCPlatform = "pc";
		public const string PlaystationPlatform = "playstation";
		public const string XboxPlatform = "xbox";
		public const string NintendoPlatform = "nintendo";
		public const string MobilePlatform  = "ports3";
		public const string GameServerPlatform = "game_server";
		public const string UnrecognisedPlatform = "default";

		/// <summary>
		/// Returns true only for desktop ids; the local platform isn't consulted.
		/// </summary>
		public static bool IsSamePlatformGroup(string otherPlatformId)
		{
			return IsDesktopPlatformGroup(otherPlatformId);
		}

		public static bool IsDesktopPlatformGroup(string otherPlatformId)
		{
			return otherPlatformId == WinPlatform ||
				   otherPlatformId == MacPlatform ||
				   otherPlatformId == LinuxPlatform ||
				   otherPlatformId == WinPlatform;
		}

		public static bool IsPlaystationPlatformGroup(string otherPlatformId)
		{
			return otherPlatformId == PS4Platform || otherPlatformId == PS5Platform;
		}
		
		public static bool IsMobilePlatformGroup(string otherPlatformId)
		{
			return otherPlatformId == IOSPlatform || otherPlatformId == AndroidPlatform;
		}

		public static bool IsXboxPlatformGroup(string otherPlatformId)
		{
			return otherPlatformId == XB1Platform || otherPlatformId == XSXPlatform;
		}

		public static bool IsSwitchPlatformGroup(string otherPlatformId)
		{
			return otherPlatformId == SwitchPlatform;
		}

		/// <summary>
		/// True for ids matched by the Playstation, Xbox or Switch group checks; desktop, mobile
		/// and bots ids return false.
		/// </summary>
		public static bool IsConsolePlatformGroup( string otherPlatformId )
		{
			return	IsPlaystationPlatformGroup( otherPlatformId ) ||
					IsXboxPlatformGroup( otherPlatformId ) ||
					IsSwitchPlatformGroup( otherPlatformId );
		}

		public static bool IsBotsPlatformGroup(string otherPlatformId)
		{
			return otherPlatformId == BotsPlatform;
		}

		/// <summary>
		/// Checks groups in a fixed order and returns the first match: "ps5" gives "playstation"
		/// and "linux" gives "pc", while bots and any unlisted id give "default".
		/// </summary>
		public static string GetMatchPlatformString(string playerPlatformAsString)
		{
			if (IsDesktopPlatformGroup(playerPlatformAsString))
			{
				return PCPlatform;
			}
			else if(IsSwitchPlatformGroup(playerPlatformAsString))
			{
				return NintendoPlatform;
			}
			else if (IsPlaystationPlatformGroup(playerPlatformAsString))
			{
				return PlaystationPlatform;
			}
			else if (IsXboxPlatformGroup(playerPlatformAsString))
			{
				return XboxPlatform;
			}
			else if (IsMobilePlatformGroup(playerPlatformAsString))
			{
				return MobilePlatform;
			}

			// return unknown
			return UnrecognisedPlatform;
		}
		
		/// <summary>
		/// Service identifiers, separate from the platform ids above; the mobile service reuses the
		/// mobile group's string.
		/// </summary>
		public const string SteamPlatformService = "steam";
		public const string EpicPlatformService = "egs";
		public const string PsnPlatformService = "psn";
		public const string MobilePlatformService = "ports3";
		public const string XblPlatformService = "xbl";
		public const string NintendoPlatformService = "nintendo";
		
		/// <summary>
		/// Credential type ids, kept alongside the platform constants.
		/// </summary>
		public const string EosCredentialTypeId    = "EosSignIn";
		public const string SteamCredentialTypeId    = "SteamSignIn";
		public const string PsnCredentialTypeId    = "PsnSignIn";
		public const string SwitchCredentialTypeId = "SwitchSignIn";
		public const string XboxCredentialTypeId   = "XboxLiveSignIn";

		/// <summary>
		/// Switch, Playstation and Xbox ids read their own field; desktop, mobile and unrecognised
		/// ids all fall back to the EOS field.
		/// </summary>
		public static string SelectPlatformName(PlatformNameDto platformNameDto, string playerPlatformAsString)
		{
			if (IsDesktopPlatformGroup(playerPlatformAsString))
			{
				return platformNameDto.EOS;
			}
			else if(IsSwitchPlatformGroup(playerPlatformAsString))
			{
				return platformNameDto.Switch;
			}
			else if (IsPlaystationPlatformGroup(playerPlatformAsString))
			{
				return platformNameDto.PlayStation;
			}
			else if (IsXboxPlatformGroup(playerPlatformAsString))
			{
				return platformNameDto.Xbox;
			}

			else if(IsMobilePlatformGroup(playerPlatformAsString))
			{
				return platformNameDto.EOS;
			}
			// return default
			return platformNameDto.EOS;
		}

		/// <summary>
		/// Prefixes a rich-text sprite tag and a space, so sprite "x" with name "Name" gives
		/// &lt;sprite name="x"&gt; Name. A null or empty sprite name returns the name unchanged.
		/// </summary>
		public static string PrependPlatformSpriteToPlayerNameIfNecessary(string playerName, string platformId,
			bool isCrossplayMatchmakingEnabled)
		{
			var platformSpriteName = SpriteManager.Instance.GetPlatformIconSpriteNameForTmpAtlas(platformId, isCrossplayMatchmakingEnabled);

			if (string.IsNullOrEmpty(platformSpriteName))
			{
				return playerName;
			}

			return "<sprite name=\"" + platformSpriteName + "\"> " + playerName;
		}
	}
}
