/*
 * Delegate that receives an ItemAddedDto, used by IItemHandler.OnItemAdded.
 */
using Catapult.Modules.Items.Protocol.Dtos;

public delegate void ItemAddedEventHandler(ItemAddedDto itemAdded);
