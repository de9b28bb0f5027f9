/*
 * Declares settings_audio entries: a string-keyed dictionary whose entries each hold one string
 * value.
 */
using System.Collections.Generic;
using FG.Common;
using FG.Common.CMS;
using BrisaRa;
using Rennelor.Tools;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;
using UnityEngine.UI;

namespace FG.Common.CMS
{
    public class SettingsAudioData : Dictionary<string, SettingsAudio>
    {
    }

    [CMSGroup("settings_audio")]
    public class SettingsAudio : CMSDataGroup
    {
        [CMSField("value")]
        public string Value { get; private set; }
    }
}
