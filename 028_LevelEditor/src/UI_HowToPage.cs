using DG.Tweening;
using FG.Common;
using FG.Common.CMS;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Each page carries both a literal title and text and localisation keys for them, so a page can be
/// filled either way.
/// </summary>
[System.Serializable]
public struct UI_HowToPage
{
    public Sprite PageImage;
    public Sprite CharacterRender;
    public string PageTitle;
    public string PageTitleLocKey;
    public string PageText;
    public string LocKey;
    public string ButtonLocKey;
    public string ButtonKeyText;
}
