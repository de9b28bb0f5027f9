/*
 * Shows a winner's name, platform id and customisations by passing them straight to the referenced
 * name-tag view model.
 */
using UnityEngine;
using Rennelor.Tools;
using Rennelor.Tools.MVVM;
using FG.Common;
using BrisaRa;

public class WinnersMessageViewModel : ViewModel
{
    [SerializeField] private NameTagViewModel _nametagViewModel;

    public void Init(string playerName, string platformId, FG.Common.CustomisationSelections customisations)
    {
        _nametagViewModel.UpdateDisplay(playerName, platformId, customisations);
    }
}
