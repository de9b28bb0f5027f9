/*
 * Item definition for cosmetics_emotes, whose GroupId repeats the CMSGroup key.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("cosmetics_emotes", false)]
    public class CustomiserEmote : CMSItemDefinition
    {
        public override string GroupId { get { return "cosmetics_emotes"; } }

    }
}
