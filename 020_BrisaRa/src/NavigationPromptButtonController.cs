/*
 * Adds a sprite glyph before the label text, switches off the button when it has no input actions,
 * and sets the controller icon. The glyph is added after base.Init, so it is prepended to the
 * label text as it stands at that point.
 */
using System;
using BrisaRa.UI.Core;
using TMPro;
using UnityEngine;

public class NavigationPromptButtonController : NavigationPromptButton
{
    [SerializeField]
    private TMP_Text _tmpText;

    [SerializeField]
    private ActiveControllerUI _activeControllerUI;

    public override void Init(NavigationPromptData data, Action action)
    {
        base.Init(data, action);

        if (!string.IsNullOrEmpty(data.Glyph))
        {
            this._tmpText.text = $"<sprite={data.Glyph}> " + this._tmpText.text;
        }

        if (data.InputActions.IsNullOrEmpty())
        {
            this._button.enabled = false;
        }

        this._activeControllerUI.SetRewiredAction(data.IconAction, data.IconCategory, data.PreferenceAxisGlyph);
    }
}
