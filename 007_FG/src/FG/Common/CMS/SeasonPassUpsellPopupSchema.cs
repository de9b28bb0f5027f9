/*
 * Holds the texts and images of the season pass upsell popup, read from the CMS group
 * season_pass_upsell_popup and keyed by id in SeasonPassUpsellPopupData. Every field is an
 * optional CMS reference defaulting to null, so any text or image may be missing and readers must
 * allow for null.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
	public class SeasonPassUpsellPopupData : Dictionary<string, SeasonPassUpsellPopupSchema>
	{
	}

	[CMSGroup("season_pass_upsell_popup", false)]
	public class SeasonPassUpsellPopupSchema : CMSDataGroup
	{
		[CMSField("season_end_text")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString SeasonEndText { get; private set; }
		
		/// <summary>
		/// A title, a subtitle and four lines cover the plain season pass; the bundle fields
		/// further down repeat the same layout for the bundle.
		/// </summary>
		[CMSField("season_pass_title")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString SeasonPassTitle { get; private set; }
		
		[CMSField("season_pass_subtitle")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString SeasonPassSubtitle { get; private set; }
		
		/// <summary>
		/// There are four fixed line fields rather than an array, so a fifth line would need both a
		/// new property and a new CMS key.
		/// </summary>
		[CMSField("season_pass_line1")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString SeasonPassLine1 { get; private set; }

		[CMSField("season_pass_line2")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString SeasonPassLine2 { get; private set; }
		
		[CMSField("season_pass_line3")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString SeasonPassLine3 { get; private set; }
		
		[CMSField("season_pass_line4")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString SeasonPassLine4 { get; private set; }

		/// <summary>
		/// The bundle fields mirror the pass fields one for one, under a season_pass_bundle_ key
		/// prefix.
		/// </summary>
		[CMSField("season_pass_bundle_title")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString SeasonPassBundleTitle { get; private set; }
		
		[CMSField("season_pass_bundle_subtitle")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString SeasonPassBundleSubtitle { get; private set; }
		
		[CMSField("season_pass_bundle_line1")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString SeasonPassBundleLine1 { get; private set; }
		
		[CMSField("season_pass_bundle_line2")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString SeasonPassBundleLine2 { get; private set; }
		
		[CMSField("season_pass_bundle_line3")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString SeasonPassBundleLine3 { get; private set; }
		
		[CMSField("season_pass_bundle_line4")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString SeasonPassBundleLine4 { get; private set; }
		
		[CMSField("footnote")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString Footnote { get; private set; }
		
		/// <summary>
		/// Both images are DlcImagesSchema references, the same type the upgrade button schema
		/// uses.
		/// </summary>
		[CMSField("bg_image")]
		[CMSReference]
		[CMSDefault(null)]
		public DlcImagesSchema BgImage { get; private set; }
		
		[CMSField("characters_image")]
		[CMSReference]
		[CMSDefault(null)]
		public DlcImagesSchema CharactersImage  { get; private set; }
	}
}
