/*
 * ScriptableObject holding the SettingsData given to Init; the property is null until then and is
 * set only here.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/SettingSO")]
    public class SettingsSO : ScriptableObject
    {
        public SettingsData SettingsData { get; private set; }
        public void Init(SettingsData settingsData)
        {
            SettingsData = settingsData;
        }
    }
}
