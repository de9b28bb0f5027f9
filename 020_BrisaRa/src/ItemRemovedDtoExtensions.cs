/*
 * Mirrors the item-added helpers for removal records, reusing the shared change summing from
 * ItemAddedDtoExtensions.
 */
using Catapult.Modules.Items.Protocol.Dtos;

public static class ItemRemovedDtoExtensions
{
    /// <summary>
    /// Sums the GivenQty of changes matching the record's own type and id, with negatives included.
    /// Null Changes give 0.
    /// </summary>
    public static int GetItemRemovedQuantity(this ItemRemovedDto itemRemoved)
    {
        int totalQuantityChange = 0;

        if (itemRemoved.Changes != null)
        {
            totalQuantityChange += ItemAddedDtoExtensions.GetQuantityChange(itemRemoved.Changes, itemRemoved.ContentType, itemRemoved.ContentId);
        }

        return totalQuantityChange;
    }

    /// <summary>
    /// Returns the item id of the first change whose item matches the record's type and id, or null
    /// when none matches.
    /// </summary>
    public static string GetItemId(this ItemRemovedDto itemRemoved)
    {
        if (itemRemoved.Changes != null && itemRemoved.Changes.Count > 0)
        {
            foreach (ItemChangedDto itemChange in itemRemoved.Changes)
            {
                if (itemChange.Item != null && itemChange.Item.ContentId == itemRemoved.ContentId && itemChange.Item.ContentType == itemRemoved.ContentType)
                {
                    return itemChange.Item.Id;
                }
            }
        }

        return null;
    }
}
