/*
 * Badge row on the reward screen. When the base class receives a completed round, it forwards the
 * round's badge data to a linked badge view model. It also exposes a result-visibility flag and a
 * one-based round number.
 */
using Rennelor.Tools.MVVM;
using BrisaRa;
using MIVAREX.Utility;
using FallGuys.Player.Protocol.Client.Episodes;
using UnityEngine;

public class RewardScreenBadgeViewModel : CompleteRoundDtoViewModel
{
    [Header("References")]
    [SerializeField]
    BadgeDataViewModel _badgeDataViewModel;

    [SerializeField]
    [DefaultToFirstInstance]
    LocalisedStrings _localisedStrings;

    bool _isResultVisible;
    public bool IsResultVisible
    {
        get => _isResultVisible;
        set
        {
            _isResultVisible = value;
            RaisePropertyChanged(nameof(IsResultVisible));
        }
    }

    public string RoundNumberText
    {
        // The number comes from the row's position among its siblings, so the third child shows
        // "3".
        get => (transform.GetSiblingIndex() + 1).ToString();
    }

    protected override void SetCompleteRoundDataImplementation(CompletedRoundDto data)
    {
        if (data != null && _badgeDataViewModel != null)
        {
            _badgeDataViewModel.SetBadgeData(data.GetBadgeData());
        }
    }
}
