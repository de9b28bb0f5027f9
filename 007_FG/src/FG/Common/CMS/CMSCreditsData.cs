/*
 * Two named dictionary types keyed by string, one holding CMSCreditsDepartmentsSchema and one
 * holding CMSCreditsStringsSchema; neither adds members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class CMSCreditsDepartmentsData : Dictionary<string, CMSCreditsDepartmentsSchema>
    {
    }

    public class CMSCreditsStringsData : Dictionary<string, CMSCreditsStringsSchema>
    {
    }
}
