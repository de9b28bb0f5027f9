/*
 * Describes a matchmaking bucket as an integer threshold range from ThresholdMin to ThresholdMax,
 * plus a referenced bots padding schema.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
	[CMSGroup("matchmaking_buckets", false)]
	public class MatchmakingBucket : CMSDataGroup
	{
		[CMSField("threshold_min")]
		public int ThresholdMin { get; private set; }

		[CMSField("threshold_max")]
		public int ThresholdMax { get; private set; }

		[CMSField("toms_padding_rules")]
		[CMSReference]
		public CMSBotsPaddingSchema BotsPaddingRules { get; private set; }
	}
}
