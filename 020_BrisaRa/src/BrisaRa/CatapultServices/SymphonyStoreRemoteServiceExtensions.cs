/*
 * Fills an entitlements sync command with placeholder store fields when no product details exist,
 * and attaches the current store session id.
 */
using FallGuys.Gateway.Protocol.Client.Entitlements;
using FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos;

namespace BrisaRa.CatapultServices
{
    public static class SymphonyStoreRemoteServiceExtensions
    {
       
        public static void ApplyDefaultValues(this ISyncEntitlementsCommand command)
        {
            // Chained assignment gives all five fields the same marker string.
            command.StoreId = command.CurrencyCode = command.StorefrontId = command.SectionId = command.IapId = "no_product_details";
            command.StoreSessionId = AnalyticsUtilsClient.StoreSessionId;
        }
    }
}
