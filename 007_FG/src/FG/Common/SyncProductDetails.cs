/*
 * Plain mutable holder of string identifiers and a currency code describing a store product, with
 * no logic of its own.
 */
namespace FG.Common
{
    public class SyncProductDetails
    {
        public string ISOCurrencyCode { get; set; }
        public string StoreId { get; set; }
        public string StoreBundleId { get; set; }
        public string StorefrontId { get; set; }
        public string SectionId { get; set; }
        public string IapId { get; set; }
        public string StoreSessionId { get; set; }
    }
}
