/*
 * Links each season pass to its store data and its UI content: store, storefront, section,
 * tier-skip section and bundle schemas, plus the upsell popup, upgrade button, confirmation popup,
 * and tier-skip popup and button schemas. Every field is a CMS reference defaulting to null, so a
 * pass may lack any of them. Season.SeasonPass and PassReward.SeasonPassId resolve to this type.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
	public class SeasonPassesData : Dictionary<string, SeasonPassSchema>
	{
	}
	
	[CMSGroup("season_passes", false)]
	public class SeasonPassSchema : CMSDataGroup
	{
		[CMSField("data_symphony_store")]
		[CMSReference]
		[CMSDefault(null)]
		public CMSStoreSymphonyStoresSchema Store { get; private set; }
		
		[CMSField("data_symphony_store_front_data")]
		[CMSReference]
		[CMSDefault(null)]
		public CMSStoreSymphonyStorefrontsSchema StoreFront { get; private set; }
		
		[CMSField("data_symphony_store_section_data")]
		[CMSReference]
		[CMSDefault(null)]
		public CMSStoreSymphonySectionsSchema StoreSection { get; private set; }
		
		/// <summary>
		/// Uses the same section schema type as StoreSection but a separate CMS key, so tier skips
		/// can point at a different section.
		/// </summary>
		[CMSField("data_symphony_tier_skip_section_data")]
		[CMSReference]
		[CMSDefault(null)]
		public CMSStoreSymphonySectionsSchema TierSkipSection { get; private set; }
		
		[CMSField("data_symphony_store_bundle_data")]
		[CMSReference]
		[CMSDefault(null)]
		public CMSStoreSymphonyBundlesSchema Bundle { get; private set; }
		
		/// <summary>
		/// The UI fields point by CMS reference at the popup and button schemas, each of which is
		/// also keyed by id in its own dictionary type.
		/// </summary>
		[CMSField("ui_season_pass_upsell_popup")]
		[CMSReference]
		[CMSDefault(null)]
		public SeasonPassUpsellPopupSchema SeasonPassUpsellPopup { get; private set; }
		
		[CMSField("ui_season_pass_upgrade_button")]
		[CMSReference]
		[CMSDefault(null)]
		public SeasonPassUpgradeButtonSchema SeasonPassUpgradeButton { get; private set; }
		
		[CMSField("ui_season_pass_confirmation_popup")]
		[CMSReference]
		[CMSDefault(null)]
		public SeasonPassConfirmationPopupSchema SeasonPassConfirmationPopup { get; private set; }
		
		[CMSField("ui_season_pass_tier_skip_confirmation_popup")]
		[CMSReference]
		[CMSDefault(null)]
		public SeasonPassTierSkipConfirmationPopupSchema TierSkipConfirmationPopup { get; private set; }

		[CMSField("ui_season_pass_tier_skip_button")]
		[CMSReference]
		[CMSDefault(null)]
		public SeasonPassTierSkipButtonSchema TierSkipButton { get; private set; }
	}
}
