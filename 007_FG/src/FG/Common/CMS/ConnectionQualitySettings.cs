/*
 * Thresholds and display options for connection quality: three ping levels and three packet-loss
 * levels, a colour and an exclamation flag for each of four levels, and a waiting time, each with
 * a declared default.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("connection_quality_settings", false)]
    public class ConnectionQualitySettings : CMSDataGroup
    {
        /// <summary>
        /// The defaults rise as 50, 100, 200; nothing here checks that values from the CMS stay in
        /// ascending order.
        /// </summary>
        [CMSField("ping_good")]
        [CMSDefault(50)]
        public int PingGood { get; private set; }

        [CMSField("ping_medium")]
        [CMSDefault(100)]
        public int PingMedium { get; private set; }

        [CMSField("ping_high")]
        [CMSDefault(200)]
        public int PingHigh { get; private set; }

        /// <summary>
        /// The packet-loss defaults are 5, 15 and 30, in the same good-to-high order as the ping
        /// values.
        /// </summary>
        [CMSField("pkt_loss_good")]
        [CMSDefault(5)]
        public int PktLossGood { get; private set; }

        [CMSField("pkt_loss_medium")]
        [CMSDefault(15)]
        public int PktLossMedium { get; private set; }

        [CMSField("pkt_loss_high")]
        [CMSDefault(30)]
        public int PktLossHigh { get; private set; }

        /// <summary>
        /// There are four colours but only three thresholds per metric, so the extreme level has a
        /// colour and a flag but no threshold of its own.
        /// </summary>
        [CMSField("colour_good")]
        [CMSReference]
        [CMSDefault(null)]
        public CMSColour ColourGood { get; private set; }

        [CMSField("colour_medium")]
        [CMSReference]
        [CMSDefault(null)]
        public CMSColour ColourMedium { get; private set; }

        [CMSField("colour_high")]
        [CMSReference]
        [CMSDefault(null)]
        public CMSColour ColourHigh { get; private set; }

        [CMSField("colour_extreme")]
        [CMSReference]
        [CMSDefault(null)]
        public CMSColour ColourExtreme { get; private set; }

        /// <summary>
        /// With the defaults, only the extreme level shows the exclamation mark.
        /// </summary>
        [CMSField("show_exclamation_good")]
        [CMSDefault(false)]
        public bool ShowExclamationGood { get; private set; }

        [CMSField("show_exclamation_medium")]
        [CMSDefault(false)]
        public bool ShowExclamationMedium { get; private set; }

        [CMSField("show_exclamation_high")]
        [CMSDefault(false)]
        public bool ShowExclamationHigh { get; private set; }

        [CMSField("show_exclamation_extreme")]
        [CMSDefault(true)]
        public bool ShowExclamationExtreme { get; private set; }

        /// <summary>
        /// The default is written as the integer 3 and stored as the float 3.0.
        /// </summary>
        [CMSField("track_state_waiting_time")]
        [CMSDefault(3)]
        public float TrackStateWaitingTime { get; private set; }
    }
}
