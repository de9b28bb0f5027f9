// Stand-in for Epic Online Services' Ecom (store) service: offers are listed from the catalog held here, a checkout answers unpaid and no entitlement is owned, unless a test's own call says otherwise.
using System.Collections.Generic;

namespace Epic.OnlineServices.Ecom
{
    public struct CatalogOffer
    {
        public Utf8String Id { get; set; }
        public Utf8String TitleText { get; set; }
        public Utf8String CurrencyCode { get; set; }
        public ulong CurrentPrice64 { get; set; }
        public uint DecimalPoint { get; set; }
    }

    public struct CheckoutEntry
    {
        public Utf8String OfferId { get; set; }
    }

    public struct QueryOffersOptions
    {
        public EpicAccountId LocalUserId { get; set; }
    }

    public struct QueryOffersCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public EpicAccountId LocalUserId { get; set; }
    }

    public struct GetOfferCountOptions
    {
        public EpicAccountId LocalUserId { get; set; }
    }

    public struct CopyOfferByIndexOptions
    {
        public EpicAccountId LocalUserId { get; set; }
        public uint OfferIndex { get; set; }
    }

    public struct CheckoutOptions
    {
        public EpicAccountId LocalUserId { get; set; }
        public CheckoutEntry[] Entries { get; set; }
    }

    public struct CheckoutCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public EpicAccountId LocalUserId { get; set; }
        public Utf8String TransactionId { get; set; }
    }

    public delegate void OnQueryOffersCallback(ref QueryOffersCallbackInfo data);
    public delegate void OnCheckoutCallback(ref CheckoutCallbackInfo data);

    public sealed class EcomInterface
    {
        private readonly List<CatalogOffer> _offers = new List<CatalogOffer>();
        private readonly HashSet<string> _paidOffers = new HashSet<string>();
        private int _transactions;

        /// <summary>Stand-in only: puts an offer in the store's catalog.</summary>
        public void AddOffer(CatalogOffer offer) => _offers.Add(offer);

        /// <summary>Stand-in only: the next checkout of this offer is paid.</summary>
        public void SetOfferPaid(string offerId) => _paidOffers.Add(offerId);

        /// <summary>
        /// The query finishes before it returns. Offers added here are listed whether or not a
        /// query ran. The service fills its offer cache from this query and finishes on a later
        /// tick.
        /// </summary>
        public void QueryOffers(ref QueryOffersOptions options, object clientData, OnQueryOffersCallback completionDelegate)
        {
            var info = new QueryOffersCallbackInfo
            {
                ResultCode = options.LocalUserId == null ? Result.InvalidUser : Result.Success,
                ClientData = clientData,
                LocalUserId = options.LocalUserId,
            };
            completionDelegate?.Invoke(ref info);
        }

        public uint GetOfferCount(ref GetOfferCountOptions options) => options.LocalUserId == null ? 0u : (uint)_offers.Count;

        public Result CopyOfferByIndex(ref CopyOfferByIndexOptions options, out CatalogOffer? outOffer)
        {
            if (options.LocalUserId == null || options.OfferIndex >= _offers.Count)
            {
                outOffer = null;
                return Result.NotFound;
            }
            outOffer = _offers[(int)options.OfferIndex];
            return Result.Success;
        }

        /// <summary>Nobody pays at this till: every checkout is cancelled unless a test set its offer paid.</summary>
        public void Checkout(ref CheckoutOptions options, object clientData, OnCheckoutCallback completionDelegate)
        {
            bool paid = options.LocalUserId != null && options.Entries != null && options.Entries.Length > 0;
            if (paid)
            {
                foreach (CheckoutEntry entry in options.Entries)
                {
                    paid &= _paidOffers.Remove(entry.OfferId);
                }
            }
            var info = new CheckoutCallbackInfo { ResultCode = paid ? Result.Success : Result.Canceled, ClientData = clientData, LocalUserId = options.LocalUserId };
            if (paid)
            {
                info.TransactionId = "transaction-" + (++_transactions);
            }
            completionDelegate?.Invoke(ref info);
        }
    }
}
