/*
 * Reads global settings by key, filters them by platform, and converts the stored MixedDataType to
 * a string, int, float or bool. Every typed getter goes through GetValue and returns its
 * defaultValue only when the key is absent or the platform is filtered out. When a value is
 * present, MixedDataType converts it whatever kind it was stored as.
 */
using System.Collections.Generic;
using System.Linq;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
	public class SettingsData : Dictionary<string, Settings>
	{
		public string GetString(string platform, string key, string defaultValue = null)
		{
			MixedDataType value = GetValue(platform, key);
			return value != null ? value.StringValue : defaultValue;
		}
		
		public int GetInt(string platform, string key, int defaultValue = 0)
		{
			MixedDataType value = GetValue(platform, key);
			return value != null ? value.IntValue : defaultValue;
		}
		
		public float GetFloat(string platform, string key, float defaultValue = 0.0f)
		{
			MixedDataType value = GetValue(platform, key);
			return value != null ? value.FloatValue : defaultValue;
		}
		
		public bool GetBool(string platform, string key, bool defaultValue = false)
		{
			MixedDataType value = GetValue(platform, key);
			return value != null ? value.BoolValue : defaultValue;
		}

		/// <summary>
		/// A setting with a null or empty whitelist applies to every platform; otherwise platform
		/// must be listed, or the list must contain "any". For example, a whitelist of {"pc"}
		/// returns the value for "pc" and null for any other platform.
		/// </summary>
		private MixedDataType GetValue(string platform, string key)
		{
			if (TryGetValue(key, out Settings settings))
			{
				if (settings.PlatformsWhitelist == null || settings.PlatformsWhitelist.Count == 0 || settings.PlatformsWhitelist.Contains(platform) || settings.PlatformsWhitelist.Contains("any"))
				{
					return settings.Value;
				}
			}
			return null;
		}
	}
	
	[CMSGroup("settings_global", false)]
	public class Settings : CMSDataGroup
	{
		public const string AnyPlatformId = "any";
		[CMSField("value")]
		public MixedDataType Value { get; private set; }
		
		[CMSField("platforms_whitelist")]
		[CMSDefault(null)]
		public HashSet<string> PlatformsWhitelist { get; private set; }
	}
}
