/*
 * Defines a list entry for one phase of an environment live event: a key, start and end times, an
 * optional array of valid show strings and optional string-pair metadata. Both arrays default to
 * null rather than empty, so readers must null-check them before iterating.
 */
using System;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    #region CMS LIST SCHEMA -----------------------------------------------------

    public class EnvironmentLiveEventCMSPhase : CMSDataCollection
    {
        [CMSDefault("")]
        [CMSField("key")]
        public string Key { get; private set; }

        [CMSField("starts_at")]
        public DateTime StartsAt { get; private set; }

        [CMSField("ends_at")]
        public DateTime EndsAt { get; private set; }

        [CMSField("valid_shows")]
        [CMSDefault(null)]
        public string[] ValidShows { get; private set; }

        [CMSDefault(null)]
        [CMSField("metadata")]
        public CMSStringPairs[] MetaData { get; private set; }
    }

    #endregion CMS LIST SCHEMA --------------------------------------------------
}
