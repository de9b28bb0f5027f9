/*
 * Named dictionary type from string keys to CMSBadgeSchema entries; it adds no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class BadgesData : Dictionary<string, CMSBadgeSchema>
    {
    }
}
