/*
 * Named dictionary type from string keys to CMSBotsCustomisationPoolsSchema entries; it adds no
 * members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class BotsCustomisationPoolsData : Dictionary<string, CMSBotsCustomisationPoolsSchema>
    {
    }
}
