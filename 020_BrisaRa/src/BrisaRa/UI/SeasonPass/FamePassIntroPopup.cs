/*
 * A fame pass intro popup that reads the purchase hold duration and the season end text when given
 * data, then reports whether the player confirmed through the callback passed in.
 */
using System;
using BrisaRa.UI.Core;
using FG.Common.CMS;
using MIVAREX.Utility;
using CMS = FG.Common.CMS;
using UnityEngine;

namespace BrisaRa.UI.SeasonPass
{

/// <summary>
/// Carries the callback that receives true if the popup was confirmed.
/// </summary>
public class FamePassIntroPopupData
{
    public Action<bool> OnClosed;
}

public class FamePassIntroPopupViewModel : ScreenViewModel
{
    [SerializeField]
    [DefaultToFirstInstance(typeof(LocalisedStrings))]
    private LocalisedStrings _localisedStrings;

    private Action<bool> _onClosed;
    private bool _wasOk;

    public float HoldButtonDuration { get; private set; } = 3;
    public string SeasonEndDateString { get; private set; }

    /// <summary>
    /// The data must be a FamePassIntroPopupData, otherwise the cast throws. HoldButtonDuration
    /// stays at 3 unless the CMS settings store has a "singleton" entry, and the end text is empty
    /// when no season is current.
    /// </summary>
    public override void SetData(object data)
    {
        _onClosed = ((FamePassIntroPopupData)data).OnClosed;

        CMSSettingsStoreSchema fieldSettings;
        if (CMS.CMSLoader.Instance.CMSData.SettingsStore.TryGetValue("singleton", out fieldSettings))
        {
            HoldButtonDuration = fieldSettings.PurchaseHoldDuration;
        }

        if(Singleton<BrisaRa.SeasonPass>.Instance.CurrentSeason == null)
        {
            SeasonEndDateString = "";
        }
        else
        {
            SeasonEndDateString = Singleton<BrisaRa.SeasonPass>.Instance.CurrentSeason.GetEndSeasonString(_localisedStrings);
        }

        RaisePropertyChanged("SeasonEndDateString",null,false); 
    }

    public void OnCancelPressed()
    {
        _wasOk = false;
        HideScreen();
    }

    public void OnConfirmPressed()
    {
        _wasOk = true;
        HideScreen();
    }

    /// <summary>
    /// Reports _wasOk, which is false unless OnConfirmPressed set it, so a cancelled popup or one
    /// closed another way reports false.
    /// </summary>
    protected override void OnClosed()
    {
        base.OnClosed();

        _onClosed?.Invoke(_wasOk);
    }

}
}
