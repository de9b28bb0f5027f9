/*
 * Item handler that can also look up an owned cosmetic by content type and id.
 */
using FallGuys.Player.Protocol.Client.Cosmetics;

public interface IOwnedCosmeticItemHandler : IItemHandler
{
	IOwnedCosmeticDto FindOwnedCosmetic(string contentType, string contentId);
}
