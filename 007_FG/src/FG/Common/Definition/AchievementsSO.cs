/*
 * ScriptableObject holding the AchievementsData passed to Init; Achievements stays null until Init
 * runs, and only this class can set it.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/AchievementsSO")]
    public class AchievementsSO : ScriptableObject
    {
        public AchievementsData Achievements { get; private set; }

        public void Init(AchievementsData achievements)
        {
            Achievements = achievements;
        }
    }
}
