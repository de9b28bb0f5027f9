/*
 * Holds one credits department's text: its name, a roles column, a names column, extra text, and
 * whether the extra text is justified. The constructor sets all five fields.
 */
using UnityEngine;

namespace BrisaRa
{
    public struct CreditsDepartmentData
    {
        public string DepartmentName;
        public string Roles;
        public string PeopleNames;
        public string ExtraStrings;
        public bool JustifyExtraStrings;
        
        public CreditsDepartmentData(string departmentName, string roles, string peopleNames, string extraStrings, bool justifyExtraStrings)
        {
            DepartmentName = departmentName;
            Roles = roles;
            PeopleNames = peopleNames;
            ExtraStrings = extraStrings; 
            JustifyExtraStrings = justifyExtraStrings;
        }
    }
}
