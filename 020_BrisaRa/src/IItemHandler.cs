/*
 * Contract for a handler that owns items of certain content types. CanHandleItem filters by type
 * and id, and the Try methods report success as a bool. TryGetQuantity returns the count through
 * an out parameter.
 */
using Catapult.Modules.Items.Protocol.Dtos;
using System;

public interface IItemHandler
{
    event ItemAddedEventHandler OnItemAdded;

    DateTime LastUpdate { get; }

    bool CanHandleItem(string contentType, string contentId);

    bool TryAddItem(ItemAddedDto itemAdded);

    bool TrySetItem(ItemDto itemDto);

    bool TryRemoveItem(ItemRemovedDto itemRemoved);

    bool TryGetQuantity(string contentType, string contentId, out int quantity);
}
