/*
 * Defines player complaint records with a name, a category, and references to localised name and
 * description texts.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
	[CMSGroup("player_complaints", false)]
	public class PlayerComplaint : CMSDataGroup
	{
		[CMSField("complaint_name")]
		public string ComplaintName { get; private set; }
		
		[CMSField("complaint_type")]
		public PlayerComplaintCategoryWrapper ComplaintCategory { get; private set; }
		
		[CMSField("name_localised_string")]
		[CMSReference]
		public LocalisedString ComplaintTextId { get; private set; }
		
		[CMSField("description_localised_string")]
		[CMSReference]
		public LocalisedString ComplaintDescriptionId { get; private set; }
	}

	/// <summary>
	/// Holds the complaint_type field as a data group with no members of its own.
	/// </summary>
	public class PlayerComplaintCategoryWrapper : CMSDataGroup
	{
	}
}
