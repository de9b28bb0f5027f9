/*
 * Maps ids to tier-skip button texts read from the CMS group season_pass_tier_skip_button. The
 * title and body text are both referenced localised strings that default to null when absent.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
	public class SeasonPassTierSkipButtonData : Dictionary<string, SeasonPassTierSkipButtonSchema>
	{
	}

	[CMSGroup("season_pass_tier_skip_button", false)]
	public class SeasonPassTierSkipButtonSchema : CMSDataGroup
	{
		[CMSField("tier_skip_title")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString TierSkipTitle { get; private set; }
		
		[CMSField("tier_skip_body_text")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString TierSkipBodyText { get; private set; }
	}
}
