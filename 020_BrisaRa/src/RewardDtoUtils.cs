/*
 * Reads store bundle reward DTOs to total granted quantities and to resolve granted items into CMS
 * item definitions. Quantities are summed only over items whose type and id match directly. Items
 * of type "rewards" point at CMS reward entries, which are looked up in a RewardsSO and resolved
 * through their first contained item via CMSDatabaseSO.
 */
using FallGuys.Store.Protocol.Client.Dtos;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Definition;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class RewardDtoUtils
{
    public static int GetGrantedKudos(this StoreBundleRewardDto storeBundleReward)
    {
        // Kudos are items with content type "currencies" and id "kudos", so a bundle granting 100
        // and 50 of them returns 150.
        return storeBundleReward.GetGrantedQuantity("currencies", "kudos");
    }

    public static int GetGrantedQuantity(this StoreBundleRewardDto storeBundleReward, string contentType, string contentId)
    {

        // A bundle with no item list grants nothing of any type.
        if (storeBundleReward.Items == null)
            return 0;

        var grantedQuantity = 0;

        foreach (var item in storeBundleReward.Items)
            grantedQuantity += item.GetGrantedQuantity(contentType, contentId);

        return grantedQuantity;
    }

    public static int GetGrantedQuantity(this StoreBundleItemDto item, string contentType, string contentId)
    {
        if (item == null) return 0;

        if (item.ContentType == "rewards")
        {
            // Quantities inside CMS rewards are not counted
            return 0;
        }
        else if (item.ContentType == contentType && item.ContentId == contentId)
        {
            return item.Quantity;
        }

        return 0;
    }

    public static List<IItemDefinition> GetItemDefinitions(StoreBundleDto storeBundle, RewardsSO rewards)
    {
        List<IItemDefinition> iItemDefinitions = new List<IItemDefinition>();
        // Every reward item is resolved as a CMS reward id whatever its ContentType, and each
        // failed lookup adds a null entry to the list.
        foreach (var reward in storeBundle?.Reward?.Items ?? new List<StoreBundleItemDto>())
        {
            iItemDefinitions.Add(GetFirstItemDefinitionFromCmsReward(reward.ContentId, rewards));
        }

        // An empty list becomes null, so callers see null when there are no items.
        return iItemDefinitions.Count > 0 ? iItemDefinitions : null;
    }

    // For now we'll just look at the first reward
    public static IItemDefinition GetFirstItemDefinition(this StoreBundleDto storeBundle, RewardsSO rewards)
    {
        var item = storeBundle?.Reward?.Items?.FirstOrDefault();
        if (item == null)
            return null;
        else
            return GetFirstItemDefinition(item, rewards);
    }

    public static IItemDefinition GetFirstItemDefinition(StoreBundleItemDto item, RewardsSO rewards)
    {
        if (item == null)
            return null;

        if (item.ContentType == "rewards")
        {
            return GetFirstItemDefinitionFromCmsReward(item.ContentId, rewards);
        }
        else
        {
            return CMSDatabaseSO.GetAssetWithId(item.ContentType, item.ContentId);
        }
    }

    public static IItemDefinition GetFirstItemDefinitionFromCmsReward(string rewardId, RewardsSO rewards)
    {
        // A missing id logs a warning and yields null; rewards itself must not be null, since its
        // Rewards member is read here.
        if (!rewards.Rewards.TryGetValue(rewardId, out var reward))
        {
            Debug.LogWarning("Can't find reward with id: " + rewardId);
            return null;
        }

        var rewardItem = reward?.Contents?.Items?.FirstOrDefault();
        if (rewardItem == null)
        {
            Debug.LogWarning("No item on reward " + rewardId);
            return null;
        }
        else
            return CMSDatabaseSO.GetAssetWithId(rewardItem.GroupIdString, rewardItem.ItemId);
    }
}
