/*
 * Models CMS rewards: each Reward holds contents of one type, carrying a list of items or a fame
 * amount. The contents can total item quantities by group and id and check for gems. A fame amount
 * can be turned into a currency item.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
	[CMSGroup("rewards", false)]
	public class Reward : CMSDataGroup
	{
		[CMSField("contents")]
		public RewardContents Contents { get; private set; }
	}

	public class RewardContents : CMSDataCollection
	{
        public enum RewardType
        {
	        Direct,
	        Fame
        }

        [CMSField("type")] public RewardType Type { get; private set; }

		[CMSField("items")]
		[CMSDefault(null)]
		public RewardItem[] Items { get; private set; }

		[CMSField("fame")]
		[CMSDefault(null)]
		public RewardFame Fame { get; private set; }


		/// <summary>
		/// Sums Quantity over every item matching both group and id, skipping null entries. Two
		/// matching gems entries of 50 and 25 give 75, and a null Items array gives 0.
		/// </summary>
		public int GetItemQuantity(RewardItem.RewardItemGroup groupId, string itemId)
		{
			int ret = 0;

			if (Items != null)
			{
				for (int i = 0; i < Items.Length; ++i)
				{
					RewardItem item = Items[i];
					if(item == null || item.GroupId != groupId || item.ItemId != itemId)
						continue;

					ret += item.Quantity;
				}
			}

			return ret;
		}

		/// <summary>
		/// True only when the summed gems currency quantity is above zero, so entries that total
		/// zero or less do not count.
		/// </summary>
		public bool ContainsHardCurrency()
		{
			const RewardItem.RewardItemGroup groupId = RewardItem.RewardItemGroup.currencies;
			const string itemId = "gems";
			return GetItemQuantity(groupId, itemId) > 0;
		}
	}

	public class RewardItem : CMSDataCollection
	{
		public enum RewardItemGroup
		{
			cosmetics_emotes,
			cosmetics_nameplates,
			cosmetics_nicknames,
			cosmetics_punchlines,
			costumes_colour_schemes,
			costumes_faceplates,
			costumes_lower,
			costumes_patterns,
			costumes_upper,
			currencies,
			progression,
			rewards,
		}

		public RewardItem()
		{
		}

		/// <summary>
		/// Both GroupId and GroupIdString map to group_id. This constructor sets the string to the
		/// enum's name, for example currencies, so the two stay consistent.
		/// </summary>
		public RewardItem(RewardItemGroup groupId, string itemId, int quantity, CMSColour cmsColour)
		{
			this.GroupId = groupId;
			this.GroupIdString = groupId.ToString();
			this.ItemId = itemId;
			this.Quantity = quantity;
			this.CMSColour = cmsColour;
		}

		[CMSField("group_id")]
		public RewardItemGroup GroupId { get; private set; }

		[CMSField("group_id")]
		public string GroupIdString { get; private set; }

		[CMSField("item_id")]
		public string ItemId { get; private set; }

		/// <summary>
		/// Defaults to 1 when absent and, unlike the other fields, has a public setter.
		/// </summary>
		[CMSField("quantity")]
		[CMSDefault(1)]
		public int Quantity { get; set; }

		[CMSDefault(null)]
		[CMSReference]
		[CMSField("challenge_ui_detail_colour")]
		public CMSColour CMSColour { get; private set; }
	}

	public class RewardFame : CMSDataCollection
	{
		[CMSField("quantity")]
		[CMSDefault(1)]
		public int Quantity { get; private set; }

		
		[CMSDefault(null)]
		[CMSField("challenge_ui_detail_colour")]
		[CMSReference]
		public CMSColour CMSColour { get; private set; }

		[CMSDefault(null)]
		[CMSField("fallback_item")]
		public RewardItem FallBackItem { get; private set; }

		/// <summary>
		/// Always builds a new currencies item with id fame, carrying this reward's quantity and
		/// colour. FallBackItem is not used here.
		/// </summary>
		public RewardItem ToRewardItem()
		{
			return new RewardItem(RewardItem.RewardItemGroup.currencies, "fame", Quantity, CMSColour);
		}
	}
}
