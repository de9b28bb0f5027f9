/*
 * ScriptableObject holding level theme data from Init; each lookup scans the entries in order and
 * stops at the first match, by CMS Id or by ScriptableObjectID. Lookups before Init throw
 * NullReferenceException from the foreach.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/AudioLevelsThemes")]
    public class AudioLevelsThemesSO : ScriptableObject
    {
        public LevelsThemesData LevelsThemesData { get; private set; }
        public void Init(LevelsThemesData levelsThemesData)
        {
            LevelsThemesData = levelsThemesData;
        }

        /// <summary>
        /// Matches the entry's Id; GetThemeFromScriptableObjectID matches ScriptableObjectID
        /// instead, so the two keys are not interchangeable.
        /// </summary>
        public LevelsThemes GetThemeFromCMSID(string id)
        {
            foreach (var theme in LevelsThemesData)
            {
                if (theme.Value.Id == id)
                {
                    return theme.Value;  
                }
            }
            
            return null;
        }

        public LevelsThemes GetThemeFromScriptableObjectID(string id)
        {
            foreach (var theme in LevelsThemesData)
            {
                if (theme.Value.ScriptableObjectID == id)
                {
                    return theme.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the DefaultMusic event and bank of the first theme with this ScriptableObjectID;
        /// when nothing matches, both outs are null and it returns false.
        /// </summary>
        public bool GetDefaultEventAndBankFromScriptableObjectID(string id, out string defaultMusicEvent,out string defaultMusicBank)
        {
            foreach (var theme in LevelsThemesData)
            {
                if (theme.Value.ScriptableObjectID == id)
                {
                    defaultMusicEvent = theme.Value.DefaultMusic.AudioData.EventName;
                    defaultMusicBank = theme.Value.DefaultMusic.AudioData.BankName;

                    return true;
                }
            }

            // Out parameters must be assigned on every path.
            defaultMusicEvent = null;
            defaultMusicBank = null;
            return false;
        }
    }
}
