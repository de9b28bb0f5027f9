/*
 * Named dictionary type from string keys to CMSBotsPaddingSchema entries; it adds no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class BotsPaddingRulesData : Dictionary<string, CMSBotsPaddingSchema>
    {
    }
}
