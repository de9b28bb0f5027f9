/*
 * What DevMenuManager hands to the developer menu prefab: the row list, the matchmaking bucket ids
 * and the callbacks it passes through.
 */
using FG.Common.CMS;
using System.Collections.Generic;

namespace BrisaRa
{
	public class Prefab_UI_DevMenuData
	{
		public List<EpisodeListRawItemData> EpisodeList;
		public List<string> MatchmakingBucketIdList;

		public System.Action ForceGameStarter;
		public System.Action<bool, bool,byte, byte, bool> ApplyMirrorClientSettings;
		public System.Action<bool> RequestServerProfiler;
		public System.Action<bool> RequestToggleBotPadding;
		public System.Action<bool> RequestSetBlockInstantQualifications;
	}
}
