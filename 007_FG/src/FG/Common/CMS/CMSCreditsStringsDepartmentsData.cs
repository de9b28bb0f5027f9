/*
 * A dictionary of credits department string groups keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class CMSCreditsStringsDepartmentsData : Dictionary<string, CMSCreditsStringsDepartmentSchema>
    {
    }
}
