/*
 * One player level entry: the count at which it unlocks, a milestone flag defaulting to false, and
 * its embedded reward.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
	public class PlayerLevelCollection : CMSDataCollection
	{
		[CMSField("unlocks_at")]
		public int UnlocksAt { get; private set; }

		[CMSField("is_milestone")]
		[CMSDefault(false)]
		public bool IsMilestone { get; private set; }
		
		[CMSField("reward")]
		[CMSEmbeddedReference]
		public Reward Reward { get; private set; }
	}
}
