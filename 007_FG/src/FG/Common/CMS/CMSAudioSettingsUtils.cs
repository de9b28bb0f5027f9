using UnityEngine;

namespace FG.Common.CMS
{
    /// <summary>
    /// Helpers for accessing Remote Audio Settings from CMS
    /// </summary>
    public static class CMSAudioSettingsUtils
    {
        /// <summary>
        /// Returns null both when settings are not loaded and when the key is absent; only the
        /// first case logs a warning.
        /// </summary>
        public static string GetValue(string key)
        {
            if (CMSLoader.Instance == null || CMSLoader.Instance.CMSData?.SettingsAudio == null)
            {
                Debug.LogWarning("Remote audio settings are not initialized");
                return null;
            }

            if (CMSLoader.Instance.CMSData.SettingsAudio.TryGetValue(key, out SettingsAudio setting))
            {
                return setting.Value;
            }

            return null;
        }
    }

    /// <summary>
    /// Helper class for retrieving string constants for use with CMSAudioSettingsUtils.GetValue()
    /// These must match the keys in FallGuysCMSData.SettingsAudio.
    /// </summary>
    public static class CMSAudioSettingsConstants
    {
        /// <summary>
        /// These fields are mutable statics, so any reassignment changes the key that every later
        /// lookup uses.
        /// </summary>
        public static string MainMenuMusicEvent = "main_menu_music_event";
        public static string MainMenuMusicSoundbank = "main_menu_music_soundbank";
    }
}
