/*
 * Converts between platform bucket ids, player platform strings, a numeric platform code and the
 * MatchPlatform enum. The two string converters produce codes 1 to 11, and ToMatchPlatform turns
 * those codes into enum values. For example, "xplay" becomes 3, which becomes Crossplay. Any
 * unmatched input becomes 0, which ToMatchPlatform maps to Unknown through its default case, and
 * ToCustomString prints that as "(unknown)".
 */
using MIVAREX.Utility;

namespace FG.Common
{
	public static class MatchPlatformExtensions
	{
		public static string ToCustomString(this MatchPlatform matchPlatform)
		{
			if (matchPlatform == MatchPlatform.Unknown)
			{
				return "(unknown)";
			}

			return matchPlatform.ToString();
		}

		public static MatchPlatform ToMatchPlatform(this double platformAsDouble)
		{
			// The double is compared exactly against each case, so a value such as 2.5 falls
			// through to Unknown.
			switch (platformAsDouble)
			{
				case 1:
					return MatchPlatform.PS4;
				case 2:
					return MatchPlatform.PC;
				case 3:
					return MatchPlatform.Crossplay;
				case 4:
					return MatchPlatform.PS5;
				case 5:
					return MatchPlatform.XB1;
				case 6:
					return MatchPlatform.XSX;
				case 7:
					return MatchPlatform.Switch;
				case 8:
					return MatchPlatform.Playstation;
				case 9:
					return MatchPlatform.Xbox;
				case 10:
					return MatchPlatform.Nintendo;
				case 11:
					return MatchPlatform.Ports3;
				default:
					return MatchPlatform.Unknown;
			}
		}
		public static double ToDoublePlatformFromBucketId(this string platformAsString)
		{
			// String matching is case-sensitive, so "PC" returns 0, and a null string also reaches
			// the default.
			switch (platformAsString)
			{
				case "ps4":
					return 1;
				case "pc":
					return 2;
				case "xplay":
					return 3;
				case "ps5":
					return 4;
				case "xb1":
					return 5;
				case "xsx":
					return 6;
				case "switch":
					return 7;
				case "playstation":
					return 8;
				case "xbox":
					return 9;
				case "nintendo":
					return 10;
				case "ports3":
					return 11;
				default:
					return 0;
			}
		}

		public static double ToDoublePlatformFromPlayerPlatform(this string playerPlatformAsString)
		{
			// The first group that matches wins, so the order of these checks decides the result
			// for a string in more than one group. Each group maps to an umbrella code: desktop to
			// PC (2), then Playstation (8), Xbox (9), Nintendo (10) and Ports3 (11).
			if (PlatformUtils.IsDesktopPlatformGroup(playerPlatformAsString))
			{
				return 2;
			}

			if (PlatformUtils.IsPlaystationPlatformGroup(playerPlatformAsString))
			{
				return 8;
			}

			if (PlatformUtils.IsXboxPlatformGroup(playerPlatformAsString))
			{
				return 9;
			}

			if (PlatformUtils.IsSwitchPlatformGroup(playerPlatformAsString))
			{
				return 10;
			}

			if (PlatformUtils.IsMobilePlatformGroup(playerPlatformAsString))
			{
				return 11;
			}

			return 0;
		}
	}
}
