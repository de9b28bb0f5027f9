/*
 * Holds analytics batching tuning from the CMS and turns it into TimedAnalyticsBatching.Settings.
 * Each property takes its CMSDefault from the private constants, and CreateFromDefaults builds
 * from the same numbers. ToTimedAnalyticsBatchingSettings maps the loaded values and folds the two
 * frequency enable flags into zero intervals. CreateForPreLogin builds a separate profile that
 * flushes sooner and uses no CMS data at all.
 */
using Catapult.Analytics.Batching;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FG.Common.CMS
{
    /// <summary>
    /// CMS entry (as single element array) for settings_analyticsbatching_settings
    /// </summary>
    public class SettingsAnalyticsBatchingSettings : CMSDataCollection
    {

#region Default settings

        /// <summary>
        /// These constants feed both the CMSDefault attributes and CreateFromDefaults, so changing
        /// one moves the CMS fallback and the hard-coded default together.
        /// </summary>
        private const int DefaultSendAtBatchSize = 30;
        private const bool DefaultSendAtBatchSizeEnabled = true;
        private const float DefaultSendWithFrequencySecs = 20f;
        private const bool DefaultSendWithFrequencyEnabled = true;
        private const int DefaultSendWithFrequencyMinBatchSize = 5;
        private const float DefaultForceSendWithFrequencySecs = 40f;
        private const bool DefaultForceSendWithFrequencyEnabled = true;
        private const float DefaultSendWithFrequencyMinTimeAfterEventAddedSecs = 3f;
        private const float DefaultSendWithFrequencyMaxTotalDelaySecs = 6f;
        private const int DefaultMaxBatchSize = 50;

#endregion

#region Properties

        [CMSDefault(DefaultSendAtBatchSize)]
        [CMSField("send_at_batch_size")]
        public int SendAtBatchSize { get; private set; }

        [CMSField("send_at_batch_size_enabled")]
        [CMSDefault(DefaultSendAtBatchSizeEnabled)]
        public bool SendAtBatchSizeEnabled { get; private set; }

        [CMSDefault(DefaultSendWithFrequencySecs)]
        [CMSField("send_with_frequency_secs")]
        public float SendWithFrequencySecs { get; private set; }

        [CMSDefault(DefaultSendWithFrequencyEnabled)]
        [CMSField("send_with_frequency_enabled")]
        public bool SendWithFrequencyEnabled { get; private set; }

        [CMSDefault(DefaultSendWithFrequencyMinBatchSize)]
        [CMSField("send_with_frequency_min_batch_size")]
        public int SendWithFrequencyMinBatchSize { get; private set; }

        [CMSDefault(DefaultForceSendWithFrequencySecs)]
        [CMSField("force_send_with_frequency_secs")]
        public float ForceSendWithFrequencySecs { get; private set; }

        [CMSField("force_send_with_frequency_enabled")]
        [CMSDefault(DefaultForceSendWithFrequencyEnabled)]
        public bool ForceSendWithFrequencyEnabled { get; private set; }

        [CMSField("send_with_frequency_min_time_after_event_added_secs")]
        [CMSDefault(DefaultSendWithFrequencyMinTimeAfterEventAddedSecs)]
        public float SendWithFrequencyMinTimeAfterEventAddedSecs { get; private set; }

        [CMSField("send_with_frequency_max_total_delay_secs")]
        [CMSDefault(DefaultSendWithFrequencyMaxTotalDelaySecs)]
        public float SendWithFrequencyMaxTotalDelaySecs { get; private set; }

        /// <summary>
        /// SendAtBatchSize and MaxBatchSize are the only values that both factory methods take
        /// unchanged from these defaults.
        /// </summary>
        [CMSField("max_batch_size")]
        [CMSDefault(DefaultMaxBatchSize)]
        public int MaxBatchSize { get; private set; }

#endregion

        /// <summary>
        /// Converts CMS settings to the Timed Analytics Batching equivalent.
        /// </summary>
        /// <returns>
        /// Timed Analytics Batching Settings.
        /// </returns>
        public TimedAnalyticsBatching.Settings ToTimedAnalyticsBatchingSettings()
        {
            // The frequency enable flags are not passed on as flags. A disabled one is encoded as
            // a 0 interval instead: send_with_frequency_enabled false with
            // send_with_frequency_secs 20 yields SendWithFrequencySecs 0. SendAtBatchSizeEnabled,
            // by contrast, is copied across unchanged.
            return new TimedAnalyticsBatching.Settings
            {
                SendAtBatchSize = SendAtBatchSize,
                SendAtBatchSizeEnabled = SendAtBatchSizeEnabled,
                SendWithFrequencySecs = SendWithFrequencyEnabled ? SendWithFrequencySecs : 0f,
                SendWithFrequencyMinBatchSize = SendWithFrequencyMinBatchSize,
                ForceSendWithFrequencySecs = ForceSendWithFrequencyEnabled ? ForceSendWithFrequencySecs : 0f,
                SendWithFrequencyMinTimeAfterEventAddedSecs = SendWithFrequencyMinTimeAfterEventAddedSecs,
                SendWithFrequencyMaxTotalDelaySecs = SendWithFrequencyMaxTotalDelaySecs,
                MaxBatchSize = MaxBatchSize
            };
        }
        
        /// <summary>
        /// Builds settings without CMS data and with shorter timings than the defaults. It uses 3
        /// instead of 20 for the send frequency, 5 instead of 40 for the forced send, a minimum
        /// batch of 1 instead of 5, and delays of 0.5 and 1 instead of 3 and 6.
        /// </summary>
        public static TimedAnalyticsBatching.Settings CreateForPreLogin() =>
            new TimedAnalyticsBatching.Settings
            {
                SendAtBatchSize = DefaultSendAtBatchSize,
                SendAtBatchSizeEnabled = true,
                SendWithFrequencySecs = 3.0f,
                SendWithFrequencyMinBatchSize = 1,
                ForceSendWithFrequencySecs = 5.0f,
                SendWithFrequencyMinTimeAfterEventAddedSecs = 0.5f,
                SendWithFrequencyMaxTotalDelaySecs = 1f,
                MaxBatchSize = DefaultMaxBatchSize,
            };

        /// <summary>
        /// Matches what ToTimedAnalyticsBatchingSettings returns for an instance whose properties
        /// all equal their CMSDefault values, since every enable flag defaults to true and no
        /// interval is zeroed.
        /// </summary>
        public static TimedAnalyticsBatching.Settings CreateFromDefaults() =>
            new TimedAnalyticsBatching.Settings
            {
                SendAtBatchSize = DefaultSendAtBatchSize,
                SendAtBatchSizeEnabled = true,
                SendWithFrequencySecs = DefaultSendWithFrequencySecs,
                SendWithFrequencyMinBatchSize = DefaultSendWithFrequencyMinBatchSize,
                ForceSendWithFrequencySecs = DefaultForceSendWithFrequencySecs,
                SendWithFrequencyMinTimeAfterEventAddedSecs =
                    DefaultSendWithFrequencyMinTimeAfterEventAddedSecs,
                SendWithFrequencyMaxTotalDelaySecs = DefaultSendWithFrequencyMaxTotalDelaySecs,
                MaxBatchSize = DefaultMaxBatchSize
            };
    }
}
