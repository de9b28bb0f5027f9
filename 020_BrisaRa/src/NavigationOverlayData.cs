using UnityEngine;

/// <summary>
/// The set of navigation prompts the overlay knows, one entry per NavPrompt.
/// </summary>
[CreateAssetMenu(menuName = "UI/Navigation Overlay Data")]
public class NavigationOverlayData : ScriptableObject
{
    public NavigationPromptData[] NavPromptsData;
}
