/*
 * Declares the credits_strings_departments group, which holds one string field, department_name,
 * that other credits schemas reference.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("credits_strings_departments", false)]
    public class CMSCreditsStringsDepartmentSchema : CMSDataGroup
    {
        [CMSField("department_name")]
        public string DepartmentName { get; private set; }
    }
}
