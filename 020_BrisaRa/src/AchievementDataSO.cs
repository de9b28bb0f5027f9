/*
 * A ScriptableObject asset holding a serialized list of achievement entries, each pairing a key
 * with an icon, a sprite atlas name, title and description label keys, and a Switch skip flag.
 * Both lookups scan the list in order and return the first entry whose key matches exactly, or
 * null when nothing matches or the list is null. GetAchievementDataList returns the list object
 * itself, so callers share and can change the asset's data.
 */
using System.Collections.Generic;
using UnityEngine;

using FG.Common;

[CreateAssetMenu(fileName = "AchievementDataSO", menuName = "Fall Guys/AchievementDataSO", order = 1)]
[System.Serializable]
public class AchievementDataSO : ScriptableObject
{
    [SerializeField]
    private List<AchievementDataEntry> _achievementData = new List<AchievementDataEntry>();

    [System.Serializable]
    public class AchievementDataEntry
    {
        public Sprite achievementIcon;
        public string spriteAtlasName;
        public string key;
        public string titleLocalisedStaticLabel;
        public string descriptionLocalisedStaticLabel;
        /// <summary>
        /// Defaults to false, so an entry stays in unless the asset ticks it.
        /// </summary>
        public bool skipInSwitch = false;
    }

    /// <summary>
    ///  Attempts to fetch the achievement icon for a specific
    /// achievement
    /// </summary>
    /// <param name="key">The achievement id</param>
    /// <returns>The icon for the specific achievement</returns>
    public Sprite GetIcon(string key)
    {
        Sprite result = null;
        if (_achievementData != null)
        {
            // Linear scan with string equality; if two entries share a key, the earlier one wins.
            foreach (var data in _achievementData)
            {
                if (data.key == key)
                {
                    result = data.achievementIcon;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Same scan as GetIcon, but returns the whole entry so callers can read its labels and flags
    /// as well.
    /// </summary>
    public AchievementDataEntry GetAchievementDataFromKey(string key)
    {
        AchievementDataEntry result = null;
        if( _achievementData != null )
        {
            foreach(var data in _achievementData)
            {
                if( data.key == key )
                {
                    result = data;
                    break;
                }
            }
        }

        return result;
    }

    public List<AchievementDataEntry> GetAchievementDataList()
    {
        return _achievementData;
    }
}
