/*
 * CMS group "costumes_evolving" linking a normal and a special variant of both a lower and an
 * upper costume, plus a timer value. Each costume is a reference that is null by default, so any
 * variant may be missing.
 */
using Rennelor.Tools.ParsingUtils;
using FG.Common.CMS;

namespace FG.Common.CMS
{
    [CMSGroup("costumes_evolving", false)]
    public class CustomiserCostumeEvolvingSchema : CMSDataGroup
    {
      
        [CMSField("lower_costume_normal")]
        [CMSReference]
        [CMSDefault(null)]
        public CustomiserCostumeBottom bottomCostumeNormal { get; private set; }

        [CMSField("upper_costume_normal")]
        [CMSReference]
        [CMSDefault(null)]
        public CustomiserCostumeTop topCostumeNormal { get; private set; }

        [CMSField("lower_costume_special")]
        [CMSReference]
        [CMSDefault(null)]
        public CustomiserCostumeBottom bottomCostumeSpecial { get; private set; }

        [CMSField("upper_costume_special")]
        [CMSReference]
        [CMSDefault(null)]
        public CustomiserCostumeTop topCostumeSpecial { get; private set; }


        /// <summary>
        /// Defaults to 0 when omitted; the CMS key is "timer_switch_ui", which differs from the
        /// property name.
        /// </summary>
        [CMSField("timer_switch_ui")]
        [CMSDefault(0.0f)]
        public float timerToSwitch { get; private set; }
    }
}
