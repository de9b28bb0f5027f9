/*
 * Holds one CMS entry of the "toms_padding_rules" group as three integers, each tagged
 * CMSDefault(0). The property names differ from the keys; for example, MinimumHumanPlayers reads
 * required_number_of_human_players.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("toms_padding_rules")]
    public class CMSBotsPaddingSchema : CMSDataGroup
    {
        [CMSField("required_number_of_human_players"), CMSDefault(0)]
        public int MinimumHumanPlayers { get; set; }

        [CMSField("max_toms_to_queue"), CMSDefault(0)]
        public int MaxBotsToQueue { get; set; }
        
        [CMSField("initial_toms_to_queue"), CMSDefault(0)]
        public int InitialNumBotsToQueue { get; private set; }
    }
}
