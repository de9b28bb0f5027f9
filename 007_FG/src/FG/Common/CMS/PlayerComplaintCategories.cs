/*
 * Complaint category record: a complaint type string plus a reference to the localised text naming
 * it.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
	[CMSGroup("player_complaint_categories", false)]
	public class PlayerComplaintCategories : CMSDataGroup
	{
		[CMSField("complaint_type")]
		public string ComplaintType { get; private set; }
		
		[CMSField("name_localised_string")]
		[CMSReference]
		public LocalisedString ComplaintCategoryTextId { get; private set; }
	}
}
