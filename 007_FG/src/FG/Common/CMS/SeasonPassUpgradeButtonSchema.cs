/*
 * Maps ids to upgrade-button content: two header strings and an image, all resolved as CMS
 * references.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
	public class SeasonPassUpgradeButtonData : Dictionary<string, SeasonPassUpgradeButtonSchema>
	{
	}

	[CMSGroup("season_pass_upgrade_button", false)]
	public class SeasonPassUpgradeButtonSchema : CMSDataGroup
	{
		/// <summary>
		/// Unlike the neighbouring popup and button schemas, none of these fields carries a
		/// CMSDefault attribute.
		/// </summary>
		[CMSField("main_header")]
		[CMSReference]
		public LocalisedString MainHeader { get; private set; }
		
		[CMSField("sub_header")]
		[CMSReference]
		public LocalisedString SubHeader { get; private set; }
		
		[CMSField("image")]
		[CMSReference]
		public DlcImagesSchema Image  { get; private set; }
	}
}
