/*
 * Declares settings_character_modifiers entries, each holding one float, MaxSpeedBoostMultiplier.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
    public class SettingsCharacterModifiersData : Dictionary<string, SettingsCharacterModifiers>
    {
        /// <summary>
        /// Exposes the string character_modifiers_config as a public constant, and nothing in this
        /// class reads it.
        /// </summary>
        public const string SettingsCharacterModifiersCMSID = "character_modifiers_config";
    }
    
    
    [CMSGroup("settings_character_modifiers")]
    public class SettingsCharacterModifiers : CMSDataGroup
    {
        [CMSField("max_speed_boost_multiplier")]
        public float MaxSpeedBoostMultiplier {get; private set;}
    }
}
