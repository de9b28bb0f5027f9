/*
 * Maps ids to the texts of the tier-skip confirmation popup read from
 * season_pass_tier_skip_confirmation_popup; every field is an optional reference defaulting to
 * null.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
	public class SeasonPassTierSkipConfirmationPopupData : Dictionary<string, SeasonPassTierSkipConfirmationPopupSchema>
	{
	}

	[CMSGroup("season_pass_tier_skip_confirmation_popup", false)]
	public class SeasonPassTierSkipConfirmationPopupSchema : CMSDataGroup
	{
		/// <summary>
		/// The single-tier and multiple-tier wordings are stored as separate strings rather than
		/// one shared template.
		/// </summary>
		[CMSField("tier_skip_quantity_skip_single")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString TierSkipQuantitySkipSingle { get; private set; }
		
		[CMSField("tier_skip_quantity_skip_multiple")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString TierSkipQuantitySkipMultiple { get; private set; }
		
		[CMSField("tier_skip_to")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString TierSkipTo { get; private set; }
	}
}
