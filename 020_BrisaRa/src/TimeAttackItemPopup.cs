/*
 * One pooled popup that shows a collected time bonus as localised text, tints its label by
 * difficulty and moves through a TweenTranslate component. Init must run before SetText, because
 * SetText formats the value with the string Init loads; until then the format is empty and so is
 * the text. IsTweening lets a manager find a popup that is free to reuse.
 */
using System;
using DG.Tweening;
using Rennelor.Tools.MVVM;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(TweenTranslate))]
public class TimeAttackItemPopup : ViewModel
{
    public string ItemPopupText
    {
        get { return _itemPopupText; }
        set
        {
            _itemPopupText = value;
            // Sets the value and notifies on every assignment, even when the value is unchanged.
            RaisePropertyChanged("ItemPopupText", value);
        }
    }
    
    public int ItemPopupColorInt
    {
        get { return _itemPopupColorInt; }
        set
        {
            _itemPopupColorInt = value;
            RaisePropertyChanged("ItemPopupColorInt", value);
        }
    }
    
    private TextMeshProUGUI _popupText;
    private const int EasyValue = 0;
    private const int MediumValue = 1;
    private const int HardValue = 2;

    private Color _pickupEasyColour = new Color(1f, 0.4156f, 0f, 1f);
    private Color _pickupEasyOutlineColour = new Color(0.6666f, 0.2156f, 0f, 1f);
    private Color _pickupMediumColour = new Color(0.0862f, 0.7607f, 1f, 1f);
    private Color _pickupMediumOutlineColour = new Color(0.2196f, 0.3647f, 0.6f, 1f);
    private Color _pickupHardColour = new Color(1f, 0.7764f, 0f, 1f);
    private Color _pickupHardOutlineColour = new Color(0.8862f, 0.3568f, 0f, 1f);

    [SerializeField] private TweenTranslate _tweenTranslate;

    private string _itemPopupText;
    private int    _itemPopupColorInt;

    private string _localisedTimeFormat = "";

    private void Awake()
    {
        // Takes the first TextMeshProUGUI found on this object or its children, which SetText
        // later recolours.
        _popupText = GetComponentInChildren<TextMeshProUGUI>();
        if (_tweenTranslate == null)
        {
            _tweenTranslate = GetComponent<TweenTranslate>();
        }

        ItemPopupText = string.Empty;
    }

    public void Init(LocalisedStrings localisedStrings)
    {
        _localisedTimeFormat = localisedStrings.GetString("timeattack_collectable_text");
    }

    public void SetText(float value, LiveOps.TimeAttack.TimeAttackDifficulty difficulty = LiveOps.TimeAttack.TimeAttackDifficulty.Easy)
    {
        ItemPopupText = String.Format(_localisedTimeFormat, value);

        // The colours go onto fontMaterial, which in TextMeshPro gives this label its own material
        // instance, so other labels sharing the font keep their colours. Unlisted difficulties
        // keep the current colours and only set ItemPopupColorInt.
        switch (difficulty)
        {
            case LiveOps.TimeAttack.TimeAttackDifficulty.Easy:
                _popupText.fontMaterial.SetColor("_FaceColor", _pickupEasyColour);
                _popupText.fontMaterial.SetColor("_OutlineColor", _pickupEasyOutlineColour);
                break;
            case LiveOps.TimeAttack.TimeAttackDifficulty.Medium:
                _popupText.fontMaterial.SetColor("_FaceColor", _pickupMediumColour);
                _popupText.fontMaterial.SetColor("_OutlineColor", _pickupMediumOutlineColour);
                break;
            case LiveOps.TimeAttack.TimeAttackDifficulty.Hard:
                _popupText.fontMaterial.SetColor("_FaceColor", _pickupHardColour);
                _popupText.fontMaterial.SetColor("_OutlineColor", _pickupHardOutlineColour);
                break;
            default:
                ItemPopupColorInt = EasyValue;
                break;
        }
    }
    
    
    /// <summary>
    /// Does nothing when there is no TweenTranslate, so onComplete is then never called.
    /// </summary>
    public void BeginTween(bool reverse = false, Action onComplete = null)
    {
        if (_tweenTranslate != null)
        {
            _tweenTranslate.StartTranslate(reverse, onComplete);
        }
    }

    public bool IsTweening()
    {
        if (_tweenTranslate != null)
        {
            return _tweenTranslate.IsTweening;
        }

        return false;
    }
}
