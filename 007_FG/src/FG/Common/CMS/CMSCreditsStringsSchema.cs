/*
 * Declares the credits_strings group, one block of credits. It holds a referenced department name,
 * an array of people and a free-text extra_strings field with a flag, defaulting to false, for
 * justifying that text.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("credits_strings", false)]
    public class CMSCreditsStringsSchema : CMSDataGroup
    {
        [CMSField("department_name")]
        [CMSReference]
        public CMSCreditsStringsDepartmentSchema DepartmentName { get; private set; }

        [CMSField("people")]
        public CreditsString_DepartmentPerson_Item[] DepartmentPeople { get; private set; }

        [CMSField("extra_strings")]
        public string ExtraStrings { get; private set; }

        [CMSField("justify_extra_strings")]
        [CMSDefault(false)]
        public bool JustifyExtraStrings { get; private set; }
    }

    /// <summary>
    /// A person row. The role is a referenced schema group, while the name is stored inline as
    /// plain text.
    /// </summary>
    public class CreditsString_DepartmentPerson_Item : CMSDataCollection
    {
        [CMSField("person_role")]
        [CMSReference]
        public CMSCreditsStringsRoleSchema PersonRole { get; private set; }

        [CMSField("person_name")]
        public string PersonName { get; private set; }
    }
}
