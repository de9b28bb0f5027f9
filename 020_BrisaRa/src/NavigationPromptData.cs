using UnityEngine;

/// <summary>
/// One navigation prompt as authored: which prompt it is, where it shows, its label keys (with the
/// per-platform overrides), the input actions that press it and the glyph or icon it shows.
/// </summary>
[CreateAssetMenu(menuName = "UI/Navigation Prompt Data")]
public class NavigationPromptData : ScriptableObject
{
    public string Name;
    public NavPrompt NavPrompt;
    public NavPromptType NavPromptType;
    public bool OnlyShowIfUsingController;

    public string LocalisationKey;
    public string PS4KeyOverride;
    public string PS5KeyOverride;
    public string SwitchKeyOverride;
    public string XB1KeyOverride;
    public string XSXKeyOverride;

    public int[] InputActions;
    public DisableOnMultiplePlatforms.Platform DisableOnPlatforms;

    public Sprite TouchIcon;
    public string Glyph;
    public int IconAction;
    public int IconCategory;
    public bool PreferenceAxisGlyph;
}
