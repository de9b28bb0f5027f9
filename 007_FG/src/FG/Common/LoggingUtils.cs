using System;
using MIVAREX.Utility;

namespace FG.Common
{
	public static class LoggingUtils
	{
		[Obsolete("These functions have been removed and now just return '...', anything that was using them should not be logged really (player names/ids)")]
		public static string GetPrintablePlayerName(string playerName, string platformId)
		{
			return StringUtils.Obfuscate(playerName) + " (" + platformId + ")";
		}

		[Obsolete("These functions have been removed and now just return '...', anything that was using them should not be logged really (player names/ids)")]
		public static string GetPrintablePlayerName(string platformAccountName, string playerGeneratedName, string platformId)
		{
			// Console ids use the platform account name; every other id, including unknown ones,
			// uses the player-generated name.
			if (PlatformUtils.IsConsolePlatformGroup(platformId))
				return StringUtils.Obfuscate(platformAccountName) + " (" + platformId + ")";
			return StringUtils.Obfuscate(playerGeneratedName) + " (" + platformId + ")";
		}

		public static void LogError(string callerClassName, string error)
		{
			// The caller's class name is bracketed ahead of the message, so the same line appears
			// locally and in the report.
			string errorLine = $"[{callerClassName}] {error}";
			GDbg.DebugLogError( errorLine );
			FGReporting.SendReport(errorLine);
		}
	}
}
