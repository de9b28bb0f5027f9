using System.Collections.Generic;

// DO NOT CHANGE NAMESPACE
namespace FG.Common.CMS
{
    /// <summary>
    /// Maps content ids to challenge list display data. Keep the type name and namespace unchanged.
    /// </summary>
    public class ChallengeListsUIData : Dictionary<string, ChallengeListUI>
    {
    }
}
