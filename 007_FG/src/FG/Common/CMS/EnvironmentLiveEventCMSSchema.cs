/*
 * Data group for environment_live_events that pairs an active flag with an array of phases. Phases
 * defaults to null rather than an empty array when the data lists none.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    #region CMS GROUP SCHEMA ---------------------------------------------------

    [CMSGroup("environment_live_events", false)]
    public class EnvironmentLiveEventCMSSchema : CMSDataGroup
    {
        [CMSField("active")]
        public bool Active { get; private set; }

        [CMSField("phases")]
        [CMSDefault(null)]
        public EnvironmentLiveEventCMSPhase[] Phases { get; private set; }
    }

    #endregion CMS GROUP SCHEMA ------------------------------------------------
}
