/*
 * Derives quantities from the per-item change lists carried by item records. GetQuantityChange
 * sums GivenQty over the changes whose item matches a content type and id.
 * TryGetQuantityAfterChanges reads QtyAfterChange from the last such change. The other methods
 * choose which type and id to match and wrap one of these two, and an empty type or id logs a
 * warning and yields 0 or false.
 */
using System;
using System.Collections.Generic;
using Catapult.Logging;
using Catapult.Modules.Items.Protocol.Dtos;


public static class ItemAddedDtoExtensions
{
    /// <summary>
    /// Example: matching changes of +3, -1 and +2 sum to 4, or to 5 when includeNegativeQuantities
    /// is false. That flag also drops changes of exactly 0.
    /// </summary>
    public static int GetQuantityChange(List<ItemChangedDto> changes, string contentType, string contentId, bool includeNegativeQuantities = true)
    {
        if (string.IsNullOrEmpty(contentType) || string.IsNullOrEmpty(contentId))
        {
            NetworkLogger.Warning("Unable to get quantity change for invalid type/id: {Type:l}.{Id:l}", contentType, contentId);
            return 0;
        }

        int totalQuantityChange = 0;

        if (changes != null)
        {
            for (int i = 0; i < changes.Count; ++i)
            {
                var change = changes[i];
                if (change.Item.ContentType == contentType && change.Item.ContentId == contentId)
                {
                    if (includeNegativeQuantities == false && change.GivenQty <= 0)
                    {
                        continue;
                    }
                    totalQuantityChange += change.GivenQty;
                }
            }
        }

        return totalQuantityChange;
    }

    /// <summary>
    /// Returns 0 for a null record or null Changes. Otherwise it matches the record's own content
    /// type and id.
    /// </summary>
    public static int GetItemAddedQuantity(this ItemAddedDto itemAdded)
    {
        if (itemAdded == null)
        {
            return 0;
        }

        int totalQuantityChange = 0;

        if (itemAdded.Changes != null)
        {
            totalQuantityChange += GetQuantityChange(itemAdded.Changes, itemAdded.ContentType, itemAdded.ContentId);
        }

        return totalQuantityChange;
    }

    /// <summary>
    /// Matches the record's content type but the given content id, so a record can report changes
    /// to a different item of the same type listed among its changes.
    /// </summary>
    public static int GetItemAddedQuantity(this ItemAddedDto itemAdded, string rewardContentId, bool includeNegativeQuantities = true)
    {
        if (itemAdded == null)
        {
            return 0;
        }

        int totalQuantityChange = 0;

        if (itemAdded.Changes != null)
        {
            totalQuantityChange += GetQuantityChange(itemAdded.Changes, itemAdded.ContentType, rewardContentId, includeNegativeQuantities);
        }

        return totalQuantityChange;
    }

    /// <summary>
    /// The success flag is dropped, so a missing match and an actual total of 0 both return 0.
    /// </summary>
    public static int GetQuantityAfterChanges(this ItemAddedDto itemAdded)
    {
        TryGetQuantityAfterChanges(itemAdded.Changes, itemAdded.ContentType, itemAdded.ContentId, out int qtyAfterChanges);
        return qtyAfterChanges;
    }

    public static int GetQuantityAfterChangesForItemsConverted(this ItemAddedDto itemAdded, string convertedContentId)
    {
        TryGetQuantityAfterChanges(itemAdded.Changes, itemAdded.ContentType, convertedContentId, out int qtyAfterChanges);
        return qtyAfterChanges;
    }

    public static bool TryGetQuantityAfterChanges(this ItemAddedDto itemAdded, out int result)
    {
        return TryGetQuantityAfterChanges(itemAdded.Changes, itemAdded.ContentType, itemAdded.ContentId, out result);
    }

    /// <summary>
    /// Every match overwrites the output, so the last matching change decides the result. Changes
    /// ending at 5 and then 8 give 8 and true.
    /// </summary>
    public static bool TryGetQuantityAfterChanges(List<ItemChangedDto> changes, string contentType, string contentId, out int qtyAfterChanges)
    {
        qtyAfterChanges = 0;

        if (string.IsNullOrEmpty(contentType) || string.IsNullOrEmpty(contentId))
        {
            NetworkLogger.Warning("Unable to get quantity change for invalid type/id: {Type:l}.{Id:l}", contentType, contentId);
            return false;
        }

        bool retValue = false;

        if (changes != null)
        {
            for (int i = 0; i < changes.Count; ++i)
            {
                var change = changes[i];
                if (change.Item.ContentType == contentType && change.Item.ContentId == contentId)
                {
                    qtyAfterChanges = change.QtyAfterChange;
                    retValue = true;
                }
            }
        }

        return retValue;
    }

    /// <summary>
    /// Returns the instance id of the first change whose item matches the record's own content type
    /// and id, or null when none does.
    /// </summary>
    public static string GetItemId(this ItemAddedDto itemAdded)
    {
        if(itemAdded.Changes != null && itemAdded.Changes.Count > 0)
        {
            foreach(ItemChangedDto itemChange in itemAdded.Changes)
            {
                if (itemChange.Item != null && itemChange.Item.ContentId == itemAdded.ContentId && itemChange.Item.ContentType == itemAdded.ContentType)
                {
                    return itemChange.Item.Id;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// A record counts as new only when it has a single change whose given quantity equals the
    /// quantity after it. Given 1 with 1 after is new; given 1 with 3 after is not.
    /// </summary>
    public static bool IsItemAddedNew(this ItemAddedDto itemAdded)
    {
        List<ItemChangedDto> itemChanges = itemAdded.Changes;

        if (itemChanges.Count == 1)
        {
            return ((itemChanges[0].GivenQty == itemChanges[0].QtyAfterChange));
        }

        //more than 1 so return false
        return false;
    }

    /// <summary>
    /// Wraps one change in a record holding that change alone, taking content type and id from the
    /// changed item.
    /// </summary>
    public static ItemAddedDto ToItemAddedDto(this ItemChangedDto itemChanged)
    {
        var dto = new ItemAddedDto
        {
            ContentId = itemChanged.Item.ContentId,
            ContentType = itemChanged.Item.ContentType,
            Changes = new List<ItemChangedDto>()
        };
        dto.Changes.Add(itemChanged);

        return dto;
    }

    /// <summary>
    /// The item list returned is for convenience of referring to commonly used values in the Server API.
    /// These values will never contain item instance data.
    /// </summary>
    public static List<ItemDto> GetItemDtoList(this ItemAddedDto itemAdded)
    {
        List<ItemDto> items = new List<ItemDto>();
        foreach (ItemChangedDto itemChanged in itemAdded.Changes)
        {
            string itemId = itemChanged.Item.Id;
            string contentType = itemChanged.Item.ContentType;
            string contentId = itemChanged.Item.ContentId;
            // Each content type and id pair appears once, so later changes for a pair already
            // listed are skipped.
            if (items.Find(x => x.ContentType.Equals(contentType) && x.ContentId.Equals(contentId)) != null)
            {
                continue;
            }

            // The quantity is the pair's last QtyAfterChange, while the id comes from the first
            // change seen. Two changes with after-quantities 2 then 4 produce one entry with
            // quantity 4.
            if (TryGetQuantityAfterChanges(itemAdded.Changes, contentType, contentId, out int totalQuantity))
            {
                    ItemDto itemDto = new ItemDto
                    {
                        Id = itemId,
                        ContentType = contentType,
                        ContentId = contentId,
                        Quantity = totalQuantity
                    };

                    items.Add(itemDto);
                }
        }

        return items;
    }
}
