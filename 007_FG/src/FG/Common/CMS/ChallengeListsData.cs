using System.Collections.Generic;

// DO NOT CHANGE NAMESPACE
namespace FG.Common.CMS
{
    /// <summary>
    /// Maps content ids to challenge lists. The type and namespace are relied on by name, so keep
    /// both.
    /// </summary>
    public class ChallengeListsData : Dictionary<string, ChallengeList>
    {
    }
}
