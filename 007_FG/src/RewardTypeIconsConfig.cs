using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The icon shown for each kind of reward, keyed by the item's CMS group id.
/// </summary>
[CreateAssetMenu]
public class RewardTypeIconsConfig : ScriptableObject
{
    [Serializable]
    public class RewardTypeIcon
    {
        public string CMSGroupID;
        public Sprite Icon;
    }

    [SerializeField] private List<RewardTypeIcon> _icons = new List<RewardTypeIcon>();

    /// <summary>
    /// Null when no icon is set up for the group.
    /// </summary>
    public Sprite GetRewardTypeIcon(string cmsGroupId)
    {
        foreach (var icon in _icons)
        {
            if (icon.CMSGroupID == cmsGroupId)
            {
                return icon.Icon;
            }
        }
        return null;
    }
}
