/*
 * Drives one prompt button. Init names the object, sets the localisation keys with per-platform
 * overrides, hands the input actions and callback to the button, and applies the platform
 * disabling. ResetData restores the button and the platform disabler before the object is used
 * again.
 */
using System;
using FG.Common;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NavigationPromptButton : ViewModel
{
    [SerializeField]
    protected UIButtonSolo _button;

    [SerializeField]
    private LocalisedStaticLabel _localisedStaticLabel;

    [SerializeField]
    private DisableOnMultiplePlatforms _disableOnMultiplePlatforms;

    private Action _navPromptFunction;

    public UIButtonSolo Button
    {
        get { return _button; }
    }

    public virtual void Init(NavigationPromptData data, Action action)
    {
        name = "NavPrompt_" + data.Name;

        this._navPromptFunction = action;

        if (_localisedStaticLabel != null)
        {
            _localisedStaticLabel.SetKeys(data.LocalisationKey, data.PS4KeyOverride, data.PS5KeyOverride, data.SwitchKeyOverride, data.XB1KeyOverride, data.XSXKeyOverride);
            _localisedStaticLabel.ChangeKey();
        }

        _button.SetData(data.InputActions, action);

        // None switches the disabler component off instead of calling Disable with an empty set.
        if (data.DisableOnPlatforms == DisableOnMultiplePlatforms.Platform.None)
        {
            _disableOnMultiplePlatforms.enabled = false;
        }
        else
        {
            _disableOnMultiplePlatforms.Disable(data.DisableOnPlatforms);
        }
    }

    public void ResetData()
    {
        _button.enabled = true;
        _button.Reset();

        _disableOnMultiplePlatforms.Disable(DisableOnMultiplePlatforms.Platform.None);
        _disableOnMultiplePlatforms.enabled = true;
    }

    public void OnButtonPressed()
    {
        this._navPromptFunction?.Invoke();
    }
}
