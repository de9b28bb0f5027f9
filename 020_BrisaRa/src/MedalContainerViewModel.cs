/*
 * Fills one medal entry from a round's bonus data. SetData takes a MedalContainerData holding the
 * CommonBonusData and a level badge name, and sets the title and formatted description. When a
 * BadgeArtDataSO is assigned, it also looks up the level icon, the backing sprite and the title
 * backing color by badge id. Each property is raised by name after being set so the view re-reads
 * it.
 */
using static FG.Common.CMS.RoundBonus;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using Rennelor.Tools;
using Rennelor.Tools.MVVM;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using UnityEngine.Events;
using UnityEngine.Playables;

public class MedalContainerData
{
    public CommonBonusData BonusData;
    public string levelBadgeName;

    public MedalContainerData(CommonBonusData bonusData, string levelBadgeName)
    {
        BonusData = bonusData;
        this.levelBadgeName = levelBadgeName;
    }
}

public class MedalContainerViewModel : Rennelor.Tools.MVVM.ViewModel
{
    /// <summary>
    /// Optional art lookup. When it is unassigned, the three art properties keep their old values
    /// and no change is raised for them.
    /// </summary>
    [SerializeField] private BadgeArtDataSO _badgeArtData = null;
    
    public string Title { get; private set; }
    public string Description { get; private set; }
    public Sprite LevelBadge { get; private set; }
    public Sprite BadgeBacking { get; private set; }
    public Color TitleBackingColor { get; private set; }

    public override void SetData(object data)
    {
        // Data of any other type is ignored without a log.
        if (data != null && data is MedalContainerData medalData)
        {
            if (medalData.BonusData != null)
            {
                Title = medalData.BonusData.Badge?.Name;
                // The description text is a format string with MedalValue as {0}. For example,
                // "Finish {0} times" with 3 gives "Finish 3 times". A missing description yields
                // an empty string.
                Description = string.Format(medalData.BonusData.MedalDescription?.Text ?? string.Empty, medalData.BonusData.MedalValue);

                if(_badgeArtData != null)
                {
                    LevelBadge = _badgeArtData.GetLevelIconSprite(medalData.levelBadgeName);
                    // The badge id may be null here, since Badge is null-checked, and it is passed
                    // to the lookups as it is.
                    BadgeBacking = _badgeArtData.GetBackingSprite(medalData.BonusData.Badge?.Id);
                    TitleBackingColor = _badgeArtData.GetIconShadowColor(medalData.BonusData.Badge?.Id);
                    this.RaisePropertyChanged(propertyName: "LevelBadge");
                    this.RaisePropertyChanged(propertyName: "BadgeBacking");
                    this.RaisePropertyChanged(propertyName: "TitleBackingColor");
                }

                this.RaisePropertyChanged(propertyName: "Title");
                this.RaisePropertyChanged(propertyName: "Description");
            }
            else
            {
                // Missing bonus data only logs an error, and the values shown before stay in
                // place.
                GDbg.DebugLogError($"[MedalContainerViewModel] Bonus data is null!");
            }
        }
    }
}
