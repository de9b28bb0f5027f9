/*
 * Declares settings_autodetect entries, each holding two arrays of string and integer quality
 * score pairs, one for device models and one for graphics device names.
 */
using System.Collections.Generic;
using BrisaRa;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
    public class SettingsAutoDetectData : Dictionary<string, SettingsAutoDetect>{}
    [CMSGroup("settings_autodetect")]
    public class SettingsAutoDetect : CMSDataGroup
    {
        [CMSField("device_models")]
        public DeviceQualityCollection[] ModelNames { get; private set; }
        [CMSField("graphic_device_names")]
        public DeviceQualityCollection[] GraphicDevices { get; private set; }
    }

    public class DeviceQualityCollection : CMSDataCollection
    {
        /// <summary>
        /// The key string_id maps to the property named String.
        /// </summary>
        [CMSField("string_id")]
        public string String { get; private set; }
        [CMSField("quality_score")]
        public int QualityScore { get; private set; }
    }
}
