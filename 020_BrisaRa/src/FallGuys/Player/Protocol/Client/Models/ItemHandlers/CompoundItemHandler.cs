/*
 * Puts several item handlers behind one IItemHandler. Each operation asks the handlers in array
 * order and stops at the first that reports success, so order decides which handler wins an item
 * that more than one could take. Subscriptions to OnItemAdded are forwarded to every handler, and
 * LastUpdate is the latest of theirs.
 */
using System;
using Catapult.Modules.Items.Protocol.Dtos;

namespace FallGuys.Player.Protocol.Client.Models.ItemHandlers
{
    /// <summary>
    /// Hands each item to the first of its handlers that takes it, so one handler can stand for
    /// several item families (e.g. cosmetics and currencies).
    /// </summary>
    public class CompoundItemHandler : IItemHandler
    {
        private readonly IItemHandler[] _handlers;

        public CompoundItemHandler(params IItemHandler[] handlers)
        {
            // The array is kept as given, so handler priority is the order of the constructor's
            // arguments.
            _handlers = handlers;
        }

        public event ItemAddedEventHandler OnItemAdded
        {
            add
            {
                // Each subscriber is attached to every handler, so it hears additions from any of
                // them.
                foreach (IItemHandler handler in _handlers)
                    handler.OnItemAdded += value;
            }
            remove
            {
                foreach (IItemHandler handler in _handlers)
                    handler.OnItemAdded -= value;
            }
        }

        public DateTime LastUpdate
        {
            get
            {
                // With no handlers, or none updated after DateTime.MinValue, the result stays
                // DateTime.MinValue.
                DateTime lastUpdate = DateTime.MinValue;
                foreach (IItemHandler handler in _handlers)
                {
                    if (handler.LastUpdate > lastUpdate)
                        lastUpdate = handler.LastUpdate;
                }
                return lastUpdate;
            }
        }

        public bool CanHandleItem(string contentType, string contentId)
        {
            return Array.Exists(_handlers, handler => handler.CanHandleItem(contentType, contentId));
        }

        public bool TryAddItem(ItemAddedDto itemAdded)
        {
            // Array.Exists stops at the first true, so later handlers are not tried once one
            // accepts the item.
            return Array.Exists(_handlers, handler => handler.TryAddItem(itemAdded));
        }

        public bool TrySetItem(ItemDto itemDto)
        {
            return Array.Exists(_handlers, handler => handler.TrySetItem(itemDto));
        }

        public bool TryRemoveItem(ItemRemovedDto itemRemoved)
        {
            return Array.Exists(_handlers, handler => handler.TryRemoveItem(itemRemoved));
        }

        public bool TryGetQuantity(string contentType, string contentId, out int quantity)
        {
            foreach (IItemHandler handler in _handlers)
            {
                if (handler.TryGetQuantity(contentType, contentId, out quantity))
                    return true;
            }
            // When no handler knows the item, quantity is 0 and the call reports false.
            quantity = 0;
            return false;
        }
    }
}
