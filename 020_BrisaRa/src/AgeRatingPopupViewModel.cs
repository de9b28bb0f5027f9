/*
 * Shows an age rating screen for a set time: SetData reads the duration from an
 * AgeRatingPopupData, then starts a coroutine that waits that many seconds and hides the screen.
 */
using BrisaRa;
using BrisaRa.UI.Core;
using Rennelor.Tools.Utils;
using Rewired;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;

public class AgeRatingPopupData
{
    public float _displayDuration;
    public AgeRatingPopupData(float displayDuration)
    {
        this._displayDuration = displayDuration;
    }
}

public class AgeRatingPopupViewModel : ScreenViewModel
{
    private float _displayDuration;

    public override void SetData(object data)
    {
        if (data is AgeRatingPopupData popupData)
        {
            _displayDuration = popupData._displayDuration;
        }
        // The coroutine starts even when data is not AgeRatingPopupData. The duration then keeps
        // its previous value, which is 0 on first use.
        StartCoroutine(DisplayDuration());
    }

    private IEnumerator DisplayDuration()
    {
        yield return CoroutineUtils.WaitForSeconds.Get(_displayDuration);
        this.HideScreen();
    }
}
