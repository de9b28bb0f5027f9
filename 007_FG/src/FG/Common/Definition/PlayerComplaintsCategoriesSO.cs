/*
 * ScriptableObject holding the PlayerComplaintsCategoriesData passed to Init;
 * PlayerComplaintsCategories stays null until Init runs, and each later Init call replaces the
 * stored reference, since the setter is private.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/PlayerComplaintsCategoriesSO")]
    public class PlayerComplaintsCategoriesSO : ScriptableObject
    {
        public PlayerComplaintsCategoriesData PlayerComplaintsCategories { get; private set; }

        public void Init(PlayerComplaintsCategoriesData playerComplaintsCategoriesData)
        {
            PlayerComplaintsCategories = playerComplaintsCategoriesData;
        }
    }
}
