/*
 * Declares settings_economy entries: a string-keyed dictionary whose entries each hold one float
 * value.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
    public class SettingsEconomyData : Dictionary<string, SettingsEconomy>{}
    
    [CMSGroup("settings_economy")]
    public class SettingsEconomy : CMSDataGroup
    {
        [CMSField("value")]
        public float Value { get; private set; }
    }
}
