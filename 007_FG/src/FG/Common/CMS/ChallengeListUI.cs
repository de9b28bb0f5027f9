/*
 * Holds one "challenge_list_ui" entry: a localised display name tagged CMSDefault(null) and an
 * integer order priority tagged CMSDefault(0).
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("challenge_list_ui")]
    public class ChallengeListUI : CMSDataGroup
    {
        [CMSField("display_name"), CMSReference, CMSDefault(null)]
        public LocalisedString DisplayName { get; private set; }

        [CMSField("order_priority"), CMSDefault(0)]
        public int OrderPriority { get; private set; }
    }
}
