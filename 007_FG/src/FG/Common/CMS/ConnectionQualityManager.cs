/*
 * CMS group whose entries each point by reference to one ConnectionQualitySettings entry, which is
 * null by default.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("connection_quality_manager", false)]
    public class ConnectionQualityManager : CMSDataGroup
    {
        [CMSField("active_settings")]
        [CMSReference]
        [CMSDefault(null)]
        public ConnectionQualitySettings ActiveSettings { get; private set; }
    }
}
