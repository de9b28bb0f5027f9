/*
 * A dictionary of credits role string groups keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class CMSCreditsStringsRolesData : Dictionary<string, CMSCreditsStringsRoleSchema>
    {
    }
}
