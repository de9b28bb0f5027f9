/*
 * Builds UGC show instances from template shows held in the CMS data and caches them by UGC ID.
 * CreateAndCache picks the template for the show type and stores the new instance. CleanCache
 * calls RemoveUGCInstance on every cached show before emptying the cache. CMSLoader's data must be
 * loaded before CreateAndCache or TryGetTemplateFromShowType is called.
 */
using FG.Common.CMS;
using FG.Common.Utils;

namespace FG.Common
{
	public class UGCTemplateManager
	{
		public enum ShowType
		{
			Default,
			Validation
		}

		public const string UGCCMSEntryPrefix = "ugc-";
		private const string DefaultShowTemplateID = "wle_lobby_template";
		private const string ValidationShowTemplateID = "wle_lobby_template_validation";

		public void CreateAndCache(LevelInfoDto levelInfoDto, ShowType showType = ShowType.Default)
		{
			if (TryGetTemplateFromShowType(showType, out Show template))
			{
				// The indexer replaces any earlier instance cached for the same share code.
				_ugcShows[GetIDFromLevelInfo(levelInfoDto)] =
					Show.CreateInstanceForUGC(levelInfoDto, template, showType, true);
			}
			else
			{
				UnityEngine.Debug.LogError(
					"[UGCTemplateManager] Couldn't find template for the desired type of show on the CMS");
			}
		}

		public void CleanCache()
		{
			foreach (Show show in _ugcShows.Values)
			{
				show.RemoveUGCInstance();
			}

			_ugcShows.Clear();
		}

		private ShowsData _ugcShows = new ShowsData();

		public static string GetIDFromLevelInfo(LevelInfoDto levelInfoDto)
		{
			// A level whose share code is "X" gets the ID "ugc-X".
			return UGCCMSEntryPrefix + levelInfoDto.ShareCode;
		}

		public static bool TryGetTemplateFromShowType(ShowType showType, out Show template)
		{
			var templateItemId = string.Empty;

			switch (showType)
			{
				case ShowType.Default:
					templateItemId = DefaultShowTemplateID;
					break;
				case ShowType.Validation:
					templateItemId = ValidationShowTemplateID;
					break;
			}

			// The return value only reports whether the CMS shows contain the chosen template ID.
			// On false, template is left at its default.
			return CMSLoader.Instance.CMSData.Shows.TryGetValue(templateItemId, out template);
		}
	}
}
