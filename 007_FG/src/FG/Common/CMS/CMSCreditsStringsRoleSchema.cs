/*
 * Declares the credits_strings_roles group, which holds one string field, role, referenced by
 * credits person entries.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("credits_strings_roles", false)]
    public class CMSCreditsStringsRoleSchema : CMSDataGroup
    {
        [CMSField("role")]
        public string Role { get; private set; }
    }
}
