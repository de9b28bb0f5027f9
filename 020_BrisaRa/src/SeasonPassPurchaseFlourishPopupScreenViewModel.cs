/*
 * When given popup data, clears the navigation prompts and starts two timers. After 1.5 seconds
 * the main menu switches to the season screen, unless it is already there or no menu is found.
 * After 5 seconds the popup hides itself and broadcasts a rewards-sequence event. Losing focus
 * only records a faded-out flag.
 */
using FG.Common;
using BrisaRa;
using BrisaRa.UI.Core;
using Rennelor.Tools.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SeasonPassPurchaseFlourishPopupScreenViewModel : ScreenViewModel
{
    [SerializeField]
    private const float SecondsToClosePopup = 5.0f;
    private const float SecondsToLoadSeasonScreen = 1.5f;

    private SeasonPassPurchaseFlourishPopupData _seasonPassPurchaseFlourishPopupData;

    private bool _fadedOut;

    public override void SetData(object data)
    {
        base.SetData(data);

        if (data is SeasonPassPurchaseFlourishPopupData newData)
        {
            _seasonPassPurchaseFlourishPopupData = newData;
            Events.Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new Dictionary<NavPrompt, Action>()));
            StartCoroutine(CoroutineUtils.ExecuteAfterXSeconds(SecondsToLoadSeasonScreen, () =>
            {
                MainMenuManager mainMenu = ServiceLocator.Service<MainMenuManager>.Get();
                if (mainMenu && mainMenu.CurrentNavigationView != MainMenuViews.Seasons)
                {
                    mainMenu.SwitchToSeasonScreen();
                }
            }));
            // Both timers run on this component independently, and each SetData call with popup
            // data starts another pair.
            StartCoroutine(CoroutineUtils.ExecuteAfterXSeconds(SecondsToClosePopup, () =>
            {
                HideScreen();

                Events.Broadcaster.Instance.Broadcast(new OnRewardsSequence(true));
            }));
        }
    }

    private bool IsFadedOut()
    {
        return _fadedOut;
    }

    public override void OnLoseFocus()
    {
        base.OnLoseFocus();
        _fadedOut = true;
    }

    public class SeasonPassPurchaseFlourishPopupData { }
}
