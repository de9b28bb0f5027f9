/*
 * Declares the credits_departments group. Its department_names field holds an array of items, and
 * each item carries one department_name field typed as the credits department string schema.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("credits_departments", false)]
    public class CMSCreditsDepartmentsSchema : CMSDataGroup
    {
        [CMSField("department_names")]
        public CreditsDepartments_DepartmentName_Item[] DepartmentNames { get; private set; }
    }

    public class CreditsDepartments_DepartmentName_Item : CMSDataCollection
    {
        [CMSField("department_name")]
        [CMSReference]
        public CMSCreditsStringsDepartmentSchema DepartmentName { get; private set; }
    }
}
