/*
 * Also sets the touch icon sprite when an image is assigned.
 */
using System;
using BrisaRa.UI.Core;
using UnityEngine;
using UnityEngine.UI;

public class NavigationPromptButtonTouch : NavigationPromptButton
{
    [SerializeField]
    private Image _touchIcon;

    public override void Init(NavigationPromptData data, Action action)
    {
        base.Init(data, action);

        if (this._touchIcon != null)
        {
            this._touchIcon.sprite = data.TouchIcon;
        }
    }
}
