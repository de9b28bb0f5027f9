using System.Collections.Generic;
using FG.Common.CMS;
using FG.Common.Requirements;
using UnityEngine;

namespace BrisaRa.Requirements
{
    /// <summary>
    /// Requirements by id, built on first use from the CMS requirement records. A comparison record
    /// becomes a RequirementsComparison over this manager; a record of a type with no check in the
    /// client stays unfulfilled.
    /// </summary>
    public class RequirementsManager : ScriptableObject
    {
        private readonly Dictionary<string, IRequirement> _requirements = new Dictionary<string, IRequirement>();

        public bool TryGetRequirement(string id, out IRequirement requirement)
        {
            if (_requirements.TryGetValue(id, out requirement))
            {
                return true;
            }

            var records = CMSLoader.Instance?.CMSData?.Requirements;
            if (records == null || !records.TryGetValue(id, out var record) || record.Data == null)
            {
                return false;
            }

            requirement = record.Data.Type == RequirementType.requirement
                ? new RequirementsComparison(record.Data, this)
                : new UnfulfilledRequirement();
            _requirements[id] = requirement;
            return true;
        }
    }
}
