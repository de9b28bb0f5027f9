/*
 * Maps ids to confirmation popups parsed from the CMS group season_pass_confirmation_popup, each
 * holding only an optional referenced localised title.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
	public class SeasonPassConfirmationPopupData : Dictionary<string, SeasonPassConfirmationPopupSchema>
	{
	}

	[CMSGroup("season_pass_confirmation_popup", false)]
	public class SeasonPassConfirmationPopupSchema : CMSDataGroup
	{
		[CMSField("title")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString Title { get; private set; }
	}
}
