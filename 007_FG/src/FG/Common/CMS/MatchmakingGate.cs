/*
 * Matchmaking gate record holding one referenced Show, read from show_id.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
	[CMSGroup("matchmaking_gates", false)]
	public class MatchmakingGate : CMSDataGroup
	{
		[CMSReference]
		[CMSDefault]
		[CMSField("show_id")]
		public Show Show { get; private set; }
	}
}
