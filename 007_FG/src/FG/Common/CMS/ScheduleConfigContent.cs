/*
 * Holds, as CMS-parsed fields, where a schedule sits in time: absolute start and end times
 * alongside parent-relative fields (parent id, anchor points, a length unit with a multiplier, and
 * an offset). ScheduleConfigContent exposes its nested RelativeScheduleOffsetConfigContent through
 * the IRelativeScheduleOffsetConfigContent interface, so code using IScheduleConfigContent never
 * handles the concrete CMS type.
 */
using System;
using FallGuys.Scheduling.Config.Content;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
	public class ScheduleConfigContent : CMSDataCollection, IScheduleConfigContent
	{
		[CMSField("type")]
		public string Type { get; set; }

		[CMSField("starts_at")]
		[CMSDefault(null)]
		public DateTime StartsAt { get; private set; }

		[CMSField("parent_schedule_id")]
		[CMSDefault(null)]
		public string ParentId { get; private set; }

		[CMSField("schedule_anchor_point")]
		[CMSDefault(null)]
		public string AnchorPoint { get; private set; }

		[CMSField("parent_schedule_anchor_point")]
		[CMSDefault(null)]
		public string ParentAnchorPoint { get; private set; }

		[CMSField("schedule_length_unit")]
		[CMSDefault(null)]
		public string ScheduleLengthUnit { get; private set; }

		[CMSField("schedule_length_unit_multiplier")]
		[CMSDefault(null)]
		public int ScheduleLengthMultiplier { get; private set; }

		[CMSField("offset")]
		[CMSDefault(null)]
		public RelativeScheduleOffsetConfigContent OffsetConfig { get; private set; }
		/// <summary>
		/// Returns the same object as OffsetConfig, so it is null whenever OffsetConfig is null.
		/// </summary>
		public IRelativeScheduleOffsetConfigContent Offset => OffsetConfig;

		/// <summary>
		/// The initializer gives DateTime.MaxValue rather than the default DateTime, so until an
		/// end time is assigned, comparisons against any real time treat the schedule as not yet
		/// ended.
		/// </summary>
		[CMSField("ends_at")]
		[CMSDefault(null)]
		public DateTime EndsAt { get; private set; } = DateTime.MaxValue;
	}

	/// <summary>
	/// Unit and UnitMultiplier are read as a pair, in the same way as the unit and multiplier
	/// fields of the schedule length.
	/// </summary>
	public class RelativeScheduleOffsetConfigContent : CMSDataCollection, IRelativeScheduleOffsetConfigContent
	{
		[CMSField("unit")]
		[CMSDefault(null)]
		public string Unit { get; private set; }

		[CMSField("unit_multiplier")]
		[CMSDefault(null)]
		public int UnitMultiplier { get; private set; }
	}
}
