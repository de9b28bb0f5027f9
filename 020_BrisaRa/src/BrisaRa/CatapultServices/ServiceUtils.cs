/*
 * Builds a new item handler on every call that combines the player cosmetics and wallet services
 * of the shared CatapultServices instance.
 */
using FallGuys.Player.Protocol.Client.Models.ItemHandlers;

namespace BrisaRa.CatapultServices
{
    public static class ServiceUtils
    {
        public static IItemHandler GetGenericItemHandler()
        {
            return new CompoundItemHandler(
                CatapultServices.Instance.PlayerCosmeticsService,
                CatapultServices.Instance.PlayerWalletService);
        }
    }
}
