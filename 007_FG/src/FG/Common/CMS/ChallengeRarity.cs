/*
 * Holds one "challenge_rarity" entry: an integer level with no CMSDefault, a localised display
 * name and an optional CMSColour override, both references tagged CMSDefault(null).
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("challenge_rarity")]
    public class ChallengeRarity : CMSDataGroup
    {
        [CMSField("level")] public int Level { get; private set; }

        [CMSField("display_name"),CMSReference, CMSDefault(null)]
        public LocalisedString DisplayName { get; private set; }

        [CMSField("color_override"), CMSDefault(null),CMSReference]
        public CMSColour ColorOverride { get; private set; }
    }
}
