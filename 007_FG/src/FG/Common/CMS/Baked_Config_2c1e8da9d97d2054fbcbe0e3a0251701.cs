/*
 * Describes the settings_localisation CMS group as a string-keyed dictionary of entries, each
 * holding one player name filter. The filter carries an on/off flag, a replacement string and an
 * array of Unicode ranges. Each range has its own flag and from/to bounds. Only the filter's flag
 * and replacement declare CMSDefault values, false and an empty string.
 */
using System.Collections.Generic;
using FG.Common;
using FG.Common.CMS;
using BrisaRa;
using Rennelor.Tools.ParsingUtils;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace FG.Common.CMS
{
    public class SettingsLocalisationData : Dictionary<string, SettingsLocalisationSchema>{}

    [CMSGroup("settings_localisation")]
    public class SettingsLocalisationSchema : CMSDataGroup
    {
        [CMSField("player_name_filter")] public PlayerNameFilterSchema PlayerNameFilter { get; private set; }
        
        public class PlayerNameFilterSchema : CMSDataCollection
        {
            [CMSField("enabled")] 
            [CMSDefault(false)]
            public bool Enabled { get; private set; }

            [CMSField("replacement")] 
            [CMSDefault("")]
            public string Replacement { get; private set; }

            [CMSField("allow_unicode_ranges")]
            public UnicodeRangeSchema[] AllowUnicodeRanges { get; private set; }
        }

        public class UnicodeRangeSchema : CMSDataCollection
        {
            [CMSField("enabled")]
            public bool Enabled { get; private set; }
            
            [CMSField("from")]
            public string From { get; private set; }
            
            [CMSField("to")]
            public string To { get; private set; }
        }
    }
}
