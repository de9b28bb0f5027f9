/*
 * Maps ids to parsed schedule entries, each pairing an item reference (group id and item id) with
 * its ScheduleConfigContent timing. ScheduleContent exposes both nested collections through
 * read-only interface properties, so schedule logic can work against IScheduleContent alone.
 */
using System.Collections.Generic;
using FallGuys.Scheduling.Config.Content;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
	public class ScheduleContentData : Dictionary<string, ScheduleContent>
	{
	}
	
	[CMSGroup("schedule_items", true)]
	public class ScheduleContent : CMSDataGroup, IScheduleContent
	{
		[CMSField("item")]
		[CMSDefault(null)]
		public ScheduleItemContent ScheduleItem { get; private set; }
		public IScheduleItemContent Item => ScheduleItem;

		[CMSField("config")]
		[CMSDefault(null)]
		public ScheduleConfigContent ScheduleConfig { get; private set; }
		public IScheduleConfigContent Config => ScheduleConfig;

		/// <summary>
		/// Explicit interface implementation that forwards IScheduleContent.Id to the Id inherited
		/// from CMSDataGroup.
		/// </summary>
		string IScheduleContent.Id => base.Id;
	}

	public class ScheduleItemContent : CMSDataCollection, IScheduleItemContent
	{
		[CMSField("group_id")]
		[CMSDefault(null)]
		public string GroupId { get; set; }

		[CMSField("item_id")]
		[CMSDefault(null)]
		public string ItemId { get; set; }
	}
}
