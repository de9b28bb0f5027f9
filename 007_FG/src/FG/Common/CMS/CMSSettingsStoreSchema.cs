/*
 * Declares the settings_store group with three float timings: store jitter time and minimum time
 * between requests, both defaulting to 0, and purchase hold duration, defaulting to 3.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("settings_store", false)]
    public class CMSSettingsStoreSchema : CMSDataGroup
    {
        [CMSField("store_jitter_time")]
        [CMSDefault(0)]
        public float StoreJitterTime { get; private set; }

        [CMSField("min_time_between_requests")]
        [CMSDefault(0)]
        public float MinTimeBetweenRequests { get; private set; }

        [CMSField("purchase_hold_duration")]
        [CMSDefault(3)]
        public float PurchaseHoldDuration { get; private set; }
    }
}
