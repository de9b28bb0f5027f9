/*
 * Declares the fraggle_rejected_pairs group, in which each entry pairs a referenced adjective with
 * a referenced noun, both localised strings.
 */
using Rennelor.Tools.ParsingUtils;
using System;

namespace FG.Common.CMS
{
    [Serializable]
    [CMSGroup("fraggle_rejected_pairs", false)]
    public class CMSFraggleRejectedLevelNamePairs : CMSDataGroup
    {
        /// <summary>
        /// A fixed read-only copy of the group name given in the CMSGroup attribute.
        /// </summary>
        public string GroupId { get; } = "fraggle_rejected_pairs";

        [CMSField("adjective")]
        [CMSReference]
        public LocalisedString Adjective { get; protected set; }

        [CMSField("noun")]
        [CMSReference]
        public LocalisedString Noun { get; protected set; }
    }
}
