/*
 * Binds one reward for display. From reward contents or a reward wrapper, it picks a single
 * representative item, looks up that item's definition, and exposes the quantity text and its
 * visibility. Each SetReward call clears the previous state first and raises notifications
 * afterwards, so an invalid reward leaves every property empty.
 */
using FG.Common.CMS;
using Rennelor.Tools.MVVM;
using UnityEngine;
using BrisaRa.Challenges;
using Localisation;

namespace BrisaRa
{
    public class RewardViewModel : ViewModel
    {
		private global::IItemDefinition _itemDefinition;
		public global::IItemDefinition ItemDefinition
		{
			get => _itemDefinition;
			private set
			{
				_itemDefinition = value;
				// Uses the deferred raise, unlike the other properties, which are raised directly
				// in SetReward.
				RaisePropertyChangedDeferred(nameof(ItemDefinition));
			}
		}

		/// <summary>
		/// Visible when the quantity is above 1, or for any progression item; a single
		/// non-progression item hides it.
		/// </summary>
		public bool QuantityTextIsVisible	{ get {
				if (RewardItemData == null)
				{
					return false;
				}
				return RewardItemData.Quantity > 1 || RewardItemData.GroupId == RewardItem.RewardItemGroup.progression;
		}}
		/// <summary>
		/// Empty when no item is set.
		/// </summary>
		public string QuantityText			{ get { return RewardItemData?.Quantity.ToLocalizedCultureString() ?? string.Empty;  } }

		public FG.Common.CMS.RewardContents RewardContents { get; private set; }
		public FG.Common.CMS.RewardItem RewardItemData { get; private set; }

		public override void SetData(object data)
        {
            base.SetData(data);
			// Any other data type leaves the current reward unchanged.
			if (data is FG.Common.CMS.RewardContents)
			{
				SetReward(data as FG.Common.CMS.RewardContents);
			}
			else if (data is FG.Common.CMS.Reward)
			{
				SetReward((data as FG.Common.CMS.Reward).Contents);
			}
        }

		public void SetReward(FG.Common.CMS.RewardContents reward)
		{
			ClearState();

			if (IsRewardValid(reward))
			{
				SetRewardInternal(reward);
			}
			
			RaisePropertyChanged(nameof(RewardContents));
			RaisePropertyChanged(nameof(RewardItemData));
			RaisePropertyChanged(nameof(QuantityText));
			RaisePropertyChanged(nameof(QuantityTextIsVisible));
		}

		public void SetRewardIfNeeded(FG.Common.CMS.RewardContents reward)
		{
			var rewardItem = GetRewardItem(reward);
			// Skips the reset only when the id, quantity, group and colour all match the current
			// item.
			if (RewardItemData != null && rewardItem.ItemId == RewardItemData.ItemId && rewardItem.Quantity == RewardItemData.Quantity && rewardItem.GroupId == RewardItemData.GroupId && rewardItem.CMSColour == RewardItemData.CMSColour)
			{
				return;
			}
			SetReward(reward);
		}

		/// <summary>
		/// A Direct reward needs a non-null first item, and a Fame reward needs a Fame entry; a
		/// null reward or any other type is invalid.
		/// </summary>
		private bool IsRewardValid(RewardContents reward)
		{
			if (reward != null)
			{
				switch (reward.Type)
				{
					case RewardContents.RewardType.Direct:
						return reward.Items != null && reward.Items.Length > 0 && reward.Items[0] != null;
					case RewardContents.RewardType.Fame:
						return reward.Fame != null;
				}
			}

			return false;
		}

		protected virtual void SetRewardInternal(FG.Common.CMS.RewardContents reward)
		{
			RewardContents = reward;
			// Derived from the contents through GetRewardItem, so its rules decide which single
			// item is displayed.
			RewardItemData = GetRewardItem(RewardContents);

			// -- ATTEMPT TO FIND TIED ASSET -- //
			if (RewardItemData != null)
			{
				ItemDefinition = FG.Common.CMSDatabaseSO.GetAssetWithId(RewardItemData.GroupIdString, RewardItemData.ItemId);
			}
			if(ItemDefinition == null)
			{
				Debug.LogError("Can't find " + RewardItemData.GroupIdString + "." + RewardItemData.ItemId + " on CommonConfig!");
			}
		}

		protected RewardItem GetRewardItem(RewardContents rewardContents)
		{
			switch (rewardContents.Type)
			{
				case RewardContents.RewardType.Direct:
					return rewardContents.Items[0];
				case RewardContents.RewardType.Fame:
					// When the fame fallback is in use, the fallback item is shown instead of the
					// converted fame item.
					if (ChallengesManager.UseFameFallback())
					{
						return rewardContents.Fame.FallBackItem;
					}
					return rewardContents.Fame.ToRewardItem();
			}
			return null;
		}

		/// <summary>
		/// Virtual so subclasses can reset their own state along with these three properties.
		/// </summary>
		protected virtual void ClearState()
		{
			RewardContents = null;
			RewardItemData = null;
			ItemDefinition = null;
		}
	}
}
