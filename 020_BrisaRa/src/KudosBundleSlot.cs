/*
 * View model for one Kudos bundle slot, filled from a StoreBundleDto. CMS bundle data supplies the
 * name, rarity and bonus percentage, the DTO reward supplies the granted quantity, and the slot's
 * sibling position picks its sprite. Properties keep their earlier values where data is missing,
 * and all bindings are refreshed once at the end.
 */
using System.Linq;
using FallGuys.Store.Protocol.Client.Dtos;
using FG.Common.CMS;
using Rennelor.Tools.MVVM;
using UnityEngine;

public class KudosBundleSlot : ViewModel
{
    public string BundleName { get; private set; } = "Bundle Name";

	public int Rarity { get; private set; } = 0;

	public int Quantity { get; private set; } = 100000;

	[Header("Art references")]
	public Sprite[] sprites;

	public string QuantityText => Quantity.ToString();

	public int BonusPercentage { get; private set; } = 10;

	public bool ShouldShowBonusPercentage => BonusPercentage > 0;

	public string BonusPercentageText => $"+{BonusPercentage}%";

	public Sprite BundleSprite { get; private set; }

	public override void SetData(object data)
	{
		base.SetData(data);

		if (data is StoreBundleDto storeBundleDto)
		{
			SetStoreBundle(storeBundleDto);
		}
	}

	private void SetStoreBundle(StoreBundleDto storeBundleDto)
	{
		SetBundleInfo(storeBundleDto);

		SetRewardData(storeBundleDto);

		// The sprite follows the slot's position under its parent; past the end of sprites, the
		// previous BundleSprite stays.
		int index = transform.GetSiblingIndex();

		if (sprites.Length > index)
		{
			BundleSprite = sprites[index];
		}

		RaiseAllPropertiesChanged();
	}

	private void SetRewardData(StoreBundleDto storeBundle)
	{
		StoreBundleRewardDto storeBundleReward = storeBundle.Reward;

		// Without a reward, quantity and bonus keep their earlier values.
		if (storeBundleReward == null)
		{
			return;
		}

		Quantity = RewardDtoUtils.GetGrantedKudos(storeBundleReward);

		// In case there may not be a bonus
		BonusPercentage = 0;

		if (CMSLoader.Instance != null && 
			CMSLoader.Instance.CMSData != null && 
			CMSLoader.Instance.CMSData.StoreBundles.TryGetValue(storeBundle.Id, out CMSStoreBundlesSchema bundleSchema))
		{
			// Only the first reward item's bonus counts; no items, or a null bonus, leaves 0.
			CMSStoreBundlesSchema.StoreBundleRewardItem firstRewardItem = bundleSchema.Reward.Items.FirstOrDefault();

			BonusPercentage = firstRewardItem?.Bonus ?? 0;
		}
	}

	private void SetBundleInfo(StoreBundleDto storeBundle)
	{
		// Without loaded CMS data, name and rarity keep their earlier values.
		if (CMSLoader.Instance == null || CMSLoader.Instance.CMSData == null)
		{
			return;
		}

		if (CMSLoader.Instance.CMSData.StoreBundles.TryGetValue(storeBundle.Id, out CMSStoreBundlesSchema bundleSchema))
		{
			BundleName = bundleSchema.DisplayName;

			Rarity = bundleSchema.ItemRarity?.RarityLevel ?? 0;
		}
	}
}
