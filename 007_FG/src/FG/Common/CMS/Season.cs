/*
 * Models a season read from the CMS seasons group: its time window, an optional season pass, and
 * an ordered array of fame tiers, each with an optional base reward and an array of pass rewards.
 * The reward helpers index into FameTiers and fall back from a tier's base reward to the first
 * entry of its Rewards array. Tier order and array order therefore decide which reward is shown
 * and whether it counts as premium.
 */
using System;
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
	public class SeasonsData : Dictionary<string, Season>{}
	
	[CMSGroup("seasons", false)]
	public class Season : CMSDataGroup
	{
		[CMSField("season_pass")]
		[CMSDefault(null)]
		[CMSReference]
		public SeasonPassSchema SeasonPass { get; private set; }

		[CMSField("name")]
		[CMSReference]
		public LocalisedString Name { get; private set; }

		[CMSField("start_time")]
		public DateTime StartTime { get; private set; }

		[CMSField("end_time")]
		public DateTime EndTime { get; private set; }

		[CMSField("reveal_time")]
		[CMSDefault(null)]
		public DateTime RevealTime { get; private set; }

		[CMSField("show_timer_approx_prefix")]
		public bool ShowTimerApproxPrefix { get; private set; }

		[CMSField("season_passes_disabled")]
		public bool PremiumPassesDisabled { get; private set; }

		[CMSField("fame_tiers")]
		public SeasonFameTier[] FameTiers { get; private set; }

		/// <summary>
		/// Only the end time is checked: a time before StartTime still counts as active, and a
		/// utcTime equal to EndTime does too.
		/// </summary>
		public bool SeasonIsActive(DateTime utcTime)
		{
			return (EndTime >= utcTime);
		}

		/// <summary>
		/// With a null FameTiers the lifted comparison is false, so the result is null. Otherwise,
		/// for index 2 the contents of tier 2's base reward win; if that tier has no base reward or
		/// its contents are null, the contents of its first pass reward are used, and failing that
		/// the result is null.
		/// </summary>
		public RewardContents GetRewardData(int index)
		{
			return index < FameTiers?.Length ? FameTiers[index].Reward?.Contents ?? GetFameTierPassRewardData(index)?.Reward?.Contents : null;
		}

		/// <summary>
		/// Returns Rewards[0] of the tier at index, or null when FameTiers is null, index is past
		/// the end, or that tier's Rewards is null or empty.
		/// </summary>
		public PassReward GetFameTierPassRewardData(int index)
		{
			if (FameTiers != null && index < FameTiers.Length)
			{
				if (FameTiers[index].Rewards != null && FameTiers[index].Rewards.Length > 0)
				{
					PassReward[] passRewards = FameTiers[index].Rewards;
					for (int i = 0; i < passRewards.Length; i++)
					{
						return FameTiers[index].Rewards[0];
					}
				}
			}

			return null;
		}
		
		/// <summary>
		/// True only when the tier has no base reward and its first pass reward names a season
		/// pass; a tier that has a base reward is never reported as premium here.
		/// </summary>
		public bool CheckIsRewardPremium(int index)
		{
			if (FameTiers != null && index < FameTiers.Length)
			{
				// base reward
				if (FameTiers[index].Reward == null)
				{
					// premium reward
					return GetFameTierPassRewardData(index)?.SeasonPassId != null;
				}
			}
			return false;
		}
		
		/// <summary>
		/// The end date is formatted first from EndTime's day, month and year, and then passed as
		/// the single argument of the disclaimer string.
		/// </summary>
		public string GetEndSeasonString(LocalisedStrings localizedStrings)
		{
			string displayString = localizedStrings.GetString("famepass_end_date", this.EndTime.Day, this.EndTime.Month, this.EndTime.Year);
			return localizedStrings.GetString("fame_purchase_disclaimer", displayString);
		}

		// Debug only
		public void DebugSetEndTime(DateTime endTime)
		{
			this.EndTime = endTime;
		}

		/// <summary>
		/// Tiers are scanned in order and the first match wins: matching a tier's base reward
		/// returns null, while matching one of its pass rewards returns that reward's SeasonPassId.
		/// </summary>
		public SeasonPassSchema GetSeasonPassSchemaFromReward(RewardContents rewardContents)
		{
			// check base reward
			foreach (SeasonFameTier seasonFameTier in FameTiers)
			{
				if (seasonFameTier.Reward != null && seasonFameTier.Reward.Contents == rewardContents)
				{
					return null;
				}
				
				// check premium reward
				foreach (PassReward reward in seasonFameTier.Rewards)
				{
					if (reward.Reward.Contents == rewardContents)
					{
						return reward.SeasonPassId;
					}
				}

			}
			return null;
		}
	}

	public class SeasonFameTier : CMSDataCollection
	{
		[CMSField("unlocks_at")]
		public int UnlocksAt { get; private set; }

		[CMSField("reward")]
		[CMSEmbeddedReference]
		public Reward Reward { get; private set; }
		
		[CMSField("rewards")]
		public PassReward[] Rewards { get; private set; }
	}
}
